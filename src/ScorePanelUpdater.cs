using UnityEngine;
using UnityEngine.UI;

/*
	Sets the text component of our ScorePanel to show the user's score. Must be
	in Update() to get score changes in real-time.
*/

public class ScorePanelUpdater : MonoBehaviour 
{
    GameObject gameStatusObject;
    void Start() {
        gameStatusObject = GameObject.Find ("GameStatus");
    }

    void Update() 
	{

		// Checked here because Start may find nothing; disabling stops the error repeating every
		// frame.
		if (gameStatusObject == null) {
			Debug.LogError ("Failed to find an object named 'GameStatus'");
			this.enabled = false;
			return;
		}
		GameStatus status = gameStatusObject.GetComponent<GameStatus> ();

		// Polled each frame so gold changes show without any event hookup.
		this.GetComponent<Text> ().text = "Gold: " + status.getGold ();

	}
}
