/*
 * Each frame, writes the gold value from the object named "GameStatus" into the Text on this
 * object's first child.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gold : MonoBehaviour {

	private GameObject gameStatusObj;
	private GameStatus gameStatus;
	private Transform gameStatusTransform;
	private Text goldText;

	// Use this for initialization
	void Start () {
		gameStatusObj = GameObject.Find ("GameStatus");
		gameStatusTransform = gameStatusObj.transform;
		gameStatus = gameStatusTransform.GetComponent<GameStatus> ();
		goldText = transform.GetChild (0).GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		goldText.text = gameStatus.getGold ().ToString ();
	}
}
