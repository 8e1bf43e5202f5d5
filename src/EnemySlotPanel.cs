/*
 * Builds and pages the grid of enemy slots, one chapter at a time. Awake sizes the grid cells for
 * the screen. createAllEnemies then creates one inactive child per enemy in index order, using a
 * separate prefab for dead enemies. showEnemyList works out the chapter's index range from
 * GameStatus.chapterCount, places and fills the boss slot, and shows the first page of up to 12
 * slots; goRight and goLeft shift the page by 12 and redraw.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemySlotPanel : MonoBehaviour {
	
	public ImageLoader imageLoader;
	public GameStatus gameStatus;
	private GridLayoutGroup gladiatorGrid;
	private GameObject enemySlotPrefab;
	private GameObject enemyDeadSlotPrefab;
	private GameObject critterSlotPrefab;
	public EnemySlot bossSlot;
	public Image bossImage;
	private Sprite[] bossFaceSprite;

	private List<Transform> enemySlotTransformList = new List<Transform>();
	
	private int displayNumber = 12;
	public int chapter;
	public Text chapterText;
	public Sprite[] critterSprites;
	public GameObject rightButton;
	public GameObject leftButton;

	public GameObject bossSlotObject;
	private const float yBoss0 = 16.5f;
	private const float yBoss1 = 250f;
	private float yBoss;

	private const float grid_ratio_high = 1.3333334f;
	private const float height_high = 120f;
	private const float grid_ratio_wide = 2.1653333f;
	private const float height_wide = 90f;
	
	private int start;
	private int finish;
	private int currentStart;
	private int currentFinish;
	
	/// <summary>
	/// Cell height follows the screen aspect: 120 at 4:3 or narrower, 90 at about 2.17:1 or wider,
	/// and linear in between. For example, a 16:9 screen gives ratio 1.778 and progress
	/// (1.778-1.333)/0.832 ≈ 0.534, so the height is about 120-30×0.534 ≈ 104.
	/// </summary>
	private void scaleGrid () {
		float ratio = (float)Camera.main.pixelWidth / (float)Camera.main.pixelHeight;
		float height = 0;
		Debug.Log ("RATIO  = "+ratio);
		if (ratio>=grid_ratio_wide) {
			height = height_wide;
		} else if (ratio<=grid_ratio_high) {
			height = height_high;
		} else {
			float progress = (ratio-grid_ratio_high)/(grid_ratio_wide-grid_ratio_high);
			float delta = height_high-height_wide;
			height = height_high - (delta*progress);
		}
		gladiatorGrid.cellSize = new Vector2 (gladiatorGrid.cellSize.x, height);

	}
	/// <summary>
	/// adjustCellSize changes only the cell width and scaleGrid only the height, so each keeps the
	/// other's result.
	/// </summary>
	private void Awake () {
		gladiatorGrid = transform.GetComponent<GridLayoutGroup> ();
		adjustCellSize ();
		scaleGrid ();
	}
	
	private void loadPrefabs(){
		enemySlotPrefab = Resources.Load<GameObject> ("Prefabs/Character/EnemySlot");
		enemyDeadSlotPrefab = Resources.Load<GameObject> ("Prefabs/Character/EnemyDeadSlot");
		critterSlotPrefab = Resources.Load<GameObject> ("Prefabs/Character/CritterSlot");
	}
	
	private void adjustCellSize () {
		float scalingFactor = Camera.main.GetComponent<Transform>().GetComponent<CameraController>().getScreenMultiplier();
		Vector2 temp = gladiatorGrid.cellSize;
		// The width is truncated to an int before dividing; for example, 150.7 with a multiplier
		// of 2 gives 75.
		gladiatorGrid.cellSize = new Vector2(((int)temp.x/scalingFactor), temp.y);
	}
	
	private void initiateButtons () {
		if (finish-start > displayNumber) {
			rightButton.SetActive(true);
			leftButton.SetActive(false);
		} else {
			rightButton.SetActive(false);
			leftButton.SetActive(false);
		}
	}
	
	public void goRight () {
		currentStart = currentStart+displayNumber;
		currentFinish = currentFinish+displayNumber;
		showAppropriateEnemies ();
		GameStatus.playClick ();
	}
	
	public void goLeft () {
		currentStart = currentStart-displayNumber;
		currentFinish = currentFinish-displayNumber;
		showAppropriateEnemies ();
		GameStatus.playClick ();
	}
	
	public void createAllEnemies () {
		loadPrefabs ();
		// Every enemy index gets exactly one child and one list entry, so
		// enemySlotTransformList[i] and child i both refer to enemy i, and showAppropriateEnemies
		// relies on that child order. Dead enemies get a slot on which setUpReference is not
		// called.
		for (int i = 0; i < GameStatus.enemyCount; i++) {
			GameObject enemySlotObject = null;
			Transform enemySlotTransform = null;
			if (gameStatus.getEnemy(i).isAlive) {
				enemySlotObject = Instantiate(enemySlotPrefab);
				enemySlotTransform = enemySlotObject.transform;
				enemySlotTransform.SetParent(this.transform);
				enemySlotTransform.localScale = this.transform.localScale;
				enemySlotTransform.GetComponent<EnemySlot>().setUpReference(i, gameStatus, this);
				enemySlotObject.SetActive(false);
			} else {
				enemySlotObject = Instantiate(enemyDeadSlotPrefab);
				enemySlotTransform = enemySlotObject.transform;
				enemySlotTransform.SetParent(this.transform);
				enemySlotTransform.localScale = this.transform.localScale;
				enemySlotObject.SetActive(false);
			}
			enemySlotTransformList.Add(enemySlotTransform);
		}
	}
	
	public EnemySlot getEnemySlot (int id) {
		return enemySlotTransformList[id].GetComponent<EnemySlot>();
	}
	
	public void hideEnemies () {
		for (int i = 0; i < transform.childCount; i ++) {
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}
	
	public void showEnemyList (int chapter) {
		gameStatus.getPlayer ().playSound ("door");
		this.chapter = chapter;
		// Chapter 0 places the boss slot at 16.5 and every other chapter at 250, both multiplied
		// by the camera scale factor.
		yBoss = yBoss1;
		switch (chapter){
		case 0:
			chapterText.text = string.Format("{0} I",gameStatus.translator.translate ("chapter"));
			// Each chapter's range starts after the sum of the earlier chapter counts. For
			// example, counts 10 and 12 give chapter 1 the range 10 to 22. A chapter outside 0 to
			// 4 keeps the previous range.
			start = 0;
			finish = start + GameStatus.chapterCount[0];
			yBoss=yBoss0;
			break;
		case 1:
			chapterText.text = string.Format("{0} II",gameStatus.translator.translate ("chapter"));
			start = GameStatus.chapterCount[0];
			finish = start + GameStatus.chapterCount[1];
			
			break;
		case 2:
			chapterText.text = string.Format("{0} III",gameStatus.translator.translate ("chapter"));
			start = GameStatus.chapterCount[0] + GameStatus.chapterCount[1];
			finish = start + GameStatus.chapterCount[2];
			break;
		case 3:
			chapterText.text = string.Format("{0} IV",gameStatus.translator.translate ("chapter"));
			start = GameStatus.chapterCount[0] + GameStatus.chapterCount[1] + GameStatus.chapterCount[2];
			finish = start + GameStatus.chapterCount[3];
			break;
		case 4:
			chapterText.text = string.Format("{0} V",gameStatus.translator.translate ("chapter"));
			start = GameStatus.chapterCount[0] + GameStatus.chapterCount[1] + GameStatus.chapterCount[2] + GameStatus.chapterCount[3];
			finish = start + GameStatus.chapterCount[4];
			break;
		}
		currentStart = start;
		currentFinish = start+displayNumber;
		Transform bossSlotTransform = bossSlotObject.GetComponent<Transform>();
		yBoss *= gameStatus.cameraController.getScaleFactor();
		bossSlotTransform.position = new Vector3(bossSlotTransform.position.x,yBoss);

		// The chapter's boss is enemy bossID[0] plus the chapter number, and its face sprite is
		// indexed by chapter; the sprites are loaded on first use only.
		int firstBoss = GameStatus.bossID [0];
		if (gameStatus.getEnemy (chapter + firstBoss).isAlive) {
			if (bossFaceSprite == null){
				bossFaceSprite = Resources.LoadAll<Sprite>("Sprites/character/boss_logo");
			} 
			for (int i = 0; i < bossSlot.transform.childCount; i ++) {
				bossSlot.transform.GetChild(i).gameObject.SetActive (true);
				bossSlot.transform.GetComponent<Button>().enabled = true;
			}
			bossSlot.setUpReference (chapter + firstBoss, gameStatus, this);
			bossSlot.enemyNumber = chapter + firstBoss;
			bossImage.sprite = bossFaceSprite[chapter];
		} else {
			Debug.Log ("Boss "+(chapter + firstBoss)+" is dead.");
			for (int i = 0; i < bossSlot.transform.childCount; i ++) {
				bossSlot.transform.GetChild(i).gameObject.SetActive (false);
				bossSlot.transform.GetComponent<Button>().enabled = false;
			}
		}
		showAppropriateEnemies ();
	}

	/// <summary>
	/// Starts a fight with the last slot created, which belongs to enemy enemyCount-1.
	/// </summary>
	public void startFightWithLastEnemy () {
		EnemySlot enemySlot = enemySlotTransformList[enemySlotTransformList.Count-1].GetComponent<EnemySlot>();
		enemySlot.startBattle();
	}

	/// <summary>
	/// Shows only the slots in the current page [currentStart, currentFinish) within the chapter.
	/// The boss appears only once the page reaches past the chapter's end, and left is offered only
	/// on that page when it is not the first. For example, a chapter from 10 to 32 shows 10–21 with
	/// right, then 22–31 with left and the boss. A chapter of exactly 12 needs one right step to an
	/// empty page before the boss shows.
	/// </summary>
	private void showAppropriateEnemies () {
		bool showRight = false;
		bool showLeft = false;
		bool showBoss = false;
		if (currentFinish > finish) {
			showBoss = true;
			if (start != currentStart) {
				showLeft = true;
			}
		} else {
			showRight = true;
		}

		for (int i = start; i < finish; i ++) {
			if (i>=currentStart && i<currentFinish) {
				transform.GetChild(i).gameObject.SetActive(true);
			} else {
				transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		rightButton.SetActive (showRight);
		leftButton.SetActive (showLeft);
		bossSlotObject.SetActive (showBoss);
	}
	
	private int getRandomValueFromArray (int[] array) {
		return array[Random.Range(0, array.Length)];
	}
}
