/*
 * Counts the soul gems from a GameOver up on a score label. setGameOver reads the total and
 * registers this panel with the label's ScoreAnimator. startAnimation either starts the count or,
 * with nothing to count, shows the back button straight away.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalPointsPanel : MonoBehaviour {

	private GameOver gameOver;
	[SerializeField] Animator pointAnimator;
	[SerializeField] Animator globalPanelAnimator;
	[SerializeField] Text score;
	private int pointsShown=0;
	private int points=10;
	private int pointsJump=1;

	public void Awake(){
		gameObject.SetActive (false);
	}

	public void setGameOver(GameOver gameOver){
		this.gameOver = gameOver;
		points = gameOver.getSoulGems ();

		if (points > 999) {
			pointsJump = points / 50;
		} else if (points > 99) {
			pointsJump = points / 30;
		} else if (points > 49) {
			pointsJump = 3; 
		} else if (points > 19) {
			pointsJump = 2;
		} else {
			pointsJump = 1;
		}

		// Counting takes about ten steps: 250 gems count up by 25, from 25 to 250. The next step
		// overshoots, so the value clamps to 250, the panel's destroy trigger fires and the back
		// button shows.
		if (points > 10) {
			pointsJump = points / 10;
		} else {
			pointsJump = 1;
		}



		score.GetComponent<Transform>().GetComponent<ScoreAnimator> ().setGlobalPointsPanel (this);
	}


	public void startAnimation(){
		if (points > 0) {
			showNextPoint ();
		} else {
			gameOver.showBackButton ();
		}
	}

	private void showNextPoint(){
		pointsShown+= pointsJump;
		if (pointsShown > points) {
			pointsShown = points;
			score.text = ""+pointsShown;
			globalPanelAnimator.SetTrigger ("destroy");
			gameOver.showBackButton ();
		} else {
			score.text = ""+pointsShown;
			pointAnimator.SetTrigger ("addPoint");
			GameStatus.playPoint ();
		}
	}
}
