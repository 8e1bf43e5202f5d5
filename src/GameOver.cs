/*
 * Shows the reason of death and counts the final score up on screen, then moves on to a soul-gem
 * window or the back button. OnEnable reads the score, converts it to gems at 125 points each and
 * adds them. Update then animates the count after a one-second delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {

	public Text endGameText;
	public Text endGameScore;
	public GameObject backButton;
	public GameStatus gameStatus;
	public GameObject globalPointsWindow;
	public GameObject bestTag;

	private bool isAnimating = false;
	private float time = 0;
	private int endScore;
	private int currentScore = 0;
	private int soulGemsCount;
	private const int soul_gem_worth = 125;
	private int speed = 1000;
	private bool showGems = true;

	private void OnEnable () {
		bestTag.SetActive (false);
		if (endGameText != null) {
			endGameText.font = Translator.currentFont;
			endGameText.text = gameStatus.getReasonOfDeath ();
		}
		endScore = Trophy.getGameScore ();
		// Integer division: for example, 1000 gives 8 gems, and any score under 125 gives 0, which
		// skips the gem window later.
		soulGemsCount = endScore/soul_gem_worth;
		if (soulGemsCount == 0) {
			showGems = false;
		}
		Option.addGems (soulGemsCount);
		// The count-up aims at about 2 s. At 60 fps a score of 1000 rises by about 8 per frame,
		// and a small score by at least 1.
		speed = endScore/2;
		isAnimating = true;
		if (gameStatus != null) {
			gameStatus.setRestartGame ();
		}
	}

	private void Update () {
		if (isAnimating) {
			float delta = Time.deltaTime;
			if (time>1) {
				// At least one point is added per frame, so the count always ends, even when speed
				// is 0.
				currentScore += Mathf.Max(1, (int)(delta*speed));
				if (currentScore >= endScore) {
					currentScore = endScore;
					if(Trophy.getIsBest()){
						bestTag.SetActive(true);
					}
					isAnimating = false;
					// The gem window replaces the back button only when global items are on and at
					// least one gem was earned.
					if (Option.onGlobalItems && showGems) {
						startGlobalPointsAnimation();
					} else {
						showBackButton();
					}
				}
				// Runs on every frame of the count, so the click sound plays once per frame.
				updateScore();
			} else {
				time+=delta;
			}
		}
	}

	private void updateScore (){
		endGameScore.text = string.Empty + currentScore;
		GameStatus.playLightClick ();
	}

	public void showBackButton () {
		if (backButton != null) {
			backButton.SetActive(true);
			showAd ();
		}
	}

	public void startGlobalPointsAnimation (){
		globalPointsWindow.GetComponent<Transform> ().GetComponent<GlobalPointsPanel> ().setGameOver (this);
		globalPointsWindow.SetActive (true);
	}

	public void showAd (){
		Debug.Log ("SHOW AD");
		// The ad is shown only when a gameStatus was assigned, and that field is then replaced by
		// GameStatus.getGameStatus() before use.
		if (gameStatus != null) {
			gameStatus = GameStatus.getGameStatus();
			gameStatus.showAd ();
		}
	}

	public int getSoulGems (){
		return soulGemsCount;
	}
}
