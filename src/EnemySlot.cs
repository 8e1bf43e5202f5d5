/*
 * Backs one enemy button in the selection list, and setUpReference must run before the other
 * methods. It stores the enemy number, game status and parent panel, binds the character builder
 * to the saved character, and fills the class, level and name labels in the current font. It also
 * hides the slot if that character is locked. startBattle hands the builder's object and effect
 * images to the panel's image loader before starting the fight, while hideSlot and unhideSlot
 * switch the labels between masked and filled.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemySlot : MonoBehaviour {

	private Transform panelObject;
	public int enemyNumber;
	public GameStatus gameStatus;
	public GameObject flag;
	public CharacterBuilder cb;
	public bool isBoss;
	public Text nameText;
	public Text classText;
	public Text levelText;
	public Text lockedText;
	public EnemyEffectsPanel effectPanel;
	private SavedCharacterDisplay savedCharacter;
	private EnemySlotPanel enemySlotPanel;
	private Enemy enemy;
	private bool isLocked = false;
	private int critterArrayIndex;
	
	public void setUpReference(int enemyNumber, GameStatus gameStatus, EnemySlotPanel enemySlotPanel){
		this.enemyNumber = enemyNumber;
		this.gameStatus = gameStatus;
		this.enemySlotPanel = enemySlotPanel;
		// When no builder is assigned, it is taken from the first child; both branches then bind
		// it the same way.
		if (cb==null) {
			savedCharacter = gameStatus.getSavedCharacter (enemyNumber);
			cb = this.gameObject.GetComponent<Transform>().GetChild(0).GetComponent<CharacterBuilder>();
			cb.setUpReference (gameStatus, savedCharacter, this);
		} else {
			savedCharacter = gameStatus.getSavedCharacter (enemyNumber);
			cb.setUpReference (gameStatus, savedCharacter, this);
		}
		enemy = gameStatus.getEnemy (enemyNumber);
		if (classText!=null) {
			classText.font = Translator.currentFont;
			classText.alignByGeometry = true;
			classText.text = string.Format ("{0}", gameStatus.translator.translate(enemy.enemyClass));
		}
		if (levelText!=null) {
			levelText.font = Translator.currentFont;
			levelText.alignByGeometry = true;
			levelText.text = string.Format ("Lv: {0}", enemy.level);
		}
		if (nameText!=null) {
			nameText.font = Translator.currentFont;
			nameText.alignByGeometry = true;
			nameText.text = savedCharacter.characterName;
		}
		if (lockedText!=null) {
			lockedText.font = Translator.currentFont;
			lockedText.alignByGeometry = true;
			lockedText.text = string.Empty;
		}
		// Only regular enemies and bosses, indices below enemyCount plus bossCount, can be locked
		// or get an effects panel.
		if (enemyNumber<GameStatus.enemyCount+GameStatus.bossCount && savedCharacter != null && savedCharacter.locked) {
			hideSlot();
			cb.hideEnemy();
			isLocked = true;
		}

		if (enemyNumber<GameStatus.enemyCount+GameStatus.bossCount && effectPanel != null) {
			effectPanel.setEnemy(enemy,gameStatus);
		}
	}

	public EnemySlotPanel getEnemySlotPanel(){
		return enemySlotPanel;
	}

	public void startBattle(){
		// A locked slot plays the error sound and stops there, except in test mode, where the
		// fight still starts.
		if (isLocked) {
			GameStatus.playError();
			if(!Option.testMode){
				return;
			}
		}
		// The effect images are passed as null when the slot has no effects panel.
		enemySlotPanel.imageLoader.instantiate (cb.gameObject, enemy, (effectPanel!=null)?effectPanel.getEffectImages () : null);
		gameStatus.startFightWith(enemyNumber);
		gameStatus.getPlayer ().playSound ("door");
	}

	public void setCritterIndex(int critterIndex){
		critterArrayIndex = critterIndex;
	}

	public void hideSlot(){
		if (flag!=null) {
			flag.SetActive (false);
		}
		if (classText!=null) {
			classText.text = string.Empty;
		}
		if (levelText!=null) {
			levelText.text = string.Empty;
		}
		if (nameText!=null) {
			nameText.text = string.Empty;
		}
		if (lockedText!=null) {
			// Boss slots show a roman numeral by their position among the first three bossID
			// entries. Any other boss number, and every regular enemy, shows "?".
			if(!isBoss)
				lockedText.text="?";
			else{
				if (enemyNumber==GameStatus.bossID[0]) {
					lockedText.text="- I -";
				} else if (enemyNumber==GameStatus.bossID[1]) {
					lockedText.text="- II -";
				} else if (enemyNumber==GameStatus.bossID[2]) {
					lockedText.text="- III -";
				}else {
					lockedText.text = "?";
				}
			}
		}
	}

	/// <summary>
	/// Restores the labels from the stored enemy and saved character, so setUpReference must have
	/// run first. It also clears the lock so startBattle proceeds.
	/// </summary>
	public void unhideSlot() {
		if (flag!=null) {
			flag.SetActive (true);
		}
		if (classText!=null) {
			classText.text = string.Format ("{0}", gameStatus.translator.translate(enemy.enemyClass));
		}
		if (levelText!=null) {
			levelText.text = string.Format ("Lv: {0}", enemy.level);
		}
		if (nameText!=null) {
			nameText.text = savedCharacter.characterName; 
		}
		if (lockedText!=null) {
			lockedText.text = string.Empty;
		}
		cb.unhideEnemy ();
		isLocked = false;
	}
}
