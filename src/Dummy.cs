/*
 * Runs a timed tapping session on a training dummy. bringPlayerToTrainer moves the player to the
 * training spot and swaps the visible objects when the inventory reports hasItem(141); otherwise
 * it fires the return button. The first tap starts the clock, and each tap plays both animations
 * and counts a hit. Update ends the session once the time runs out, and bringPlayerToInitial
 * undoes the move, hands the hit count to the inventory and resets the counters.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dummy : MonoBehaviour {

	public Transform playerObject;
	public Transform trainingTransform;
	public GameObject objectsToHide;
	public GameObject objectsToShow;
	public Button returnButton;
	private Vector3 initialPosition;
	private Vector3 trainingPosition;
	public Animator playerAnimator;
	public Animator dummyAnimator;
	private Player player;
	private float timeToLive = 5;
	private float lifeTime;
	private bool isStarted;
	public Text hitCountText;
	public Text timeText;
	private int hitCount;
	private Inventory inv;
	private PublicBubble []publicBubble;
	public GameObject textBubble;

	/// <summary>
	/// Resets the session and recomputes its length from the current level. It is called both when
	/// a session opens and after it ends, so the timer text shows the full time while idle.
	/// </summary>
	private void initiate(){
		isStarted = false;
		lifeTime = 0;
		hitCount = 0;
		// Each session lasts 5 s plus level/8 seconds. For example, level 16 adds 2 s, and level 4
		// adds 0.5 s because of the float divisor.
		timeToLive = 5 + GameObject.FindGameObjectWithTag("GameStatus").GetComponent<Transform>().GetComponent<GameStatus>().getLevel()/8f;
		timeText.text =  string.Format("{0:0.00}",timeToLive-lifeTime);
		hitCountText.text = string.Format("Tap");
	}

	public void showBubble(){
		// Turning the bubble off before on makes it pass through a disable and enable even when it
		// is already active, so its enable logic runs again.
		textBubble.SetActive(false);
		textBubble.SetActive(true);
	}

	/// <summary>
	/// Both positions are cached once here, so later moves of the training transform are not picked
	/// up; initialPosition is where the player is sent back to.
	/// </summary>
	private void Awake () {
		initialPosition = playerObject.GetComponent<Transform>().position;
		trainingPosition = trainingTransform.GetComponent<Transform>().position;
		player = playerObject.GetComponent<Player> ();
		inv = player.gameStatus.inventory.GetComponent <Inventory> ();
	}

	/// <summary>
	/// Only the first tap of a session sets isStarted, and the countdown in Update runs from then,
	/// so time before the first tap does not count.
	/// </summary>
	public void tap(){
		if (!isStarted) {
			isStarted = true;
		}
		player.getCurrentWeaponSound();
		playerAnimator.SetTrigger ("smack");
		dummyAnimator.SetTrigger ("smack");
		hitCount++;
		hitCountText.text = string.Format("{0}",hitCount);
	}

	private void Update () {
		if (isStarted) {
			lifeTime+=Time.deltaTime;
			// On timeout bringPlayerToInitial calls initiate, which clears isStarted, so this
			// branch fires once per session; the text below then shows the fresh full time.
			if (lifeTime >= timeToLive) {
				bringPlayerToInitial();
			}
			timeText.text = string.Format("{0:0.00}",timeToLive-lifeTime);
		}
	}

	public void bringPlayerToTrainer(){
		if (inv.hasItem(141)) {
			initiate ();
			player.moveShaddow (trainingPosition);
			playerAnimator.SetBool ("training", true);
			playerObject.position = trainingPosition;
			objectsToHide.SetActive (false);
			objectsToShow.SetActive (true);
			showBubble ();
		} else {
			returnButton.onClick.Invoke();
		}
	}

	public void bringPlayerToInitial(){
		player.moveShaddow ();
		playerAnimator.SetBool ("training",false);
		playerObject.position = initialPosition;
		objectsToHide.SetActive (true);
		objectsToShow.SetActive (false);
		returnButton.onClick.Invoke();
		// train must run before initiate, since initiate sets hitCount back to zero.
		inv.train (hitCount);
		initiate ();
	}

}
