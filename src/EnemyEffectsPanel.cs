/*
 * Shows icons for an enemy's extra actions on the panel's child images. setEnemy collects the
 * child Image components and copies the sprite for each qualifying action into the next free
 * image. It then enables those images, and shows the panel only if the enemy's character is
 * unlocked and at least one icon was set.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyEffectsPanel : MonoBehaviour {

	private Image[] actionImages;
	private Transform transform;
	private GameStatus gameStatus;
	private Enemy enemy;
	private Sprite[] actionSprites;
	private int imageCount;
	private int[] enemyActions;
	
	private void initiate () {
		transform = gameObject.GetComponent<Transform> ();
		int count = gameObject.GetComponent<Transform> ().childCount;
		actionImages = new Image[count];
		for (int i = 0; i < count; i++) {
			actionImages[i] = transform.GetChild(i).GetComponent<Image>();
		}
	}
	
	public void setEnemy(Enemy enemy, GameStatus gameStatus){
		initiate ();
		this.enemy = enemy;
		this.gameStatus = gameStatus;
		actionSprites = gameStatus.getActionSpriteList ();
		enemyActions = enemy.availableAction;
		int numberOfActions = enemy.availableAction.Length;
		int enemyActionCount = 0;
		for (int i = 0; i < numberOfActions; i++) {
			int actionID = enemyActions[i];
			// The first four action slots and -1 entries are skipped. For example, actions
			// {2,3,5,6,-1,8,11} fill images 0 and 1 with sprites 8 and 11, giving imageCount 2.
			// The panel needs at least as many children as there are qualifying actions.
			if (actionID!=-1 && i>3) {
				actionImages[enemyActionCount].sprite = actionSprites[enemy.availableAction[i]];
				actionImages[enemyActionCount].enabled = true;
				enemyActionCount++;
				imageCount = enemyActionCount;
			}
		}
		activate ();
		if (!enemy.getCharacter().locked) {
			gameObject.SetActive (!(imageCount==0));
		} else {
			gameObject.SetActive (false);
		}	
	}

	public Image[] getEffectImages(){
		return actionImages;
	}

	private void activate(){
		for (int j = 0; j < imageCount; j++) {
			if (actionImages [j].sprite != null) {
				actionImages [j].enabled = true;
				actionImages [j].gameObject.SetActive (true);
			}
		}
	}
}
