/*
 * Runs the intro text and the night between days. Awake fills the intro with a random age, the
 * gladiator's name and the translated class. setNight switches to the night text and starts a
 * two-second timer. When it ends, Update calls checkForCritters and sets recovering.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroScreen : MonoBehaviour {

	public ImageLoader imageLoader;
	public Text text;
	public GameObject skipButton;
	public GameStatus gameStatus;
	public GameObject transitionScreen;

	private float lifeTime=0;
	private bool isSleep;
	private float timeToLive=2;
	// Use this for initialization
	void Awake () {
		// Random.Range with ints excludes its upper bound, so the age falls between 31 and 65.
		int age = 65 - Random.Range (0, 35);
		text.text = string.Format (gameStatus.getString("intro_text"),age,GladiatorNamer.getName(),gameStatus.translator.translate(GameStatus.gladiatorClass));
	}

	void Update(){
		if (isSleep) {
			if ((lifeTime+=Time.deltaTime) >= timeToLive) {
				isSleep = false;
				checkForCritters ();
				GameStatus.setRecovering (true);
			}
		}
	}

	public void checkForCritters(){
		if (getChance (0)) {
			gameStatus.addDay ();
			transitionScreen.GetComponent<Transform> ().GetComponent<TransitionScreen> ().awaken ();
			return;
		}
		int ID = 0;
		GameObject obj = null;
		// Repeated entries weight the roll: in chapter 1, 0 appears four times out of eleven. Any
		// other chapter leaves the selector at 0.
		switch (gameStatus.getChapterId ()) {
		case 1:
			ID = getRandomValueFromArray (new int[]{0, 0, 6, 6, 6,4,4, 1, 1, 0, 0});
			break;
		case 2:
			ID = getRandomValueFromArray (new int[]{0, 6, 1, 1,2,3,4,4,  0, 6, 1, 1,2,3,5,4});
			break;
		case 3:
			ID = getRandomValueFromArray (new int[]{1,0,6,2,3,7,4,4,5});
			break;
		case 4:
			ID = getRandomValueFromArray (new int[]{1,6,2,3,7,4,4,5});
			break;
		case 5:
			ID = getRandomValueFromArray (new int[]{1,2,3,4,5,5,5,6,7,4,4});
			break;
		}

		// Selector 1 takes prefab 2 and selector 2 takes prefab 1, while the critter id follows
		// the selector. ID is then replaced by that critter id.
		switch (ID) {
		case 0:
			obj = gameStatus.critterPrefab [0];
			ID = GameStatus.critterID [0];
			break;
		case 1:
			obj = gameStatus.critterPrefab [2];
			ID = GameStatus.critterID [1];
			break;
		case 2:
			obj = gameStatus.critterPrefab [1];
			ID = GameStatus.critterID [2];
			break;
		case 3:
			obj = gameStatus.critterPrefab [3];
			ID = GameStatus.critterID [3];
			break;
		case 4:
			obj = gameStatus.critterPrefab [4];
			ID = GameStatus.critterID [4];
			break;
		case 5:
			obj = gameStatus.critterPrefab [5];
			ID = GameStatus.critterID [5];
			break;
		case 6:
			obj = gameStatus.critterPrefab [6];
			ID = GameStatus.critterID [6];
			break;
		case 7:
			obj = gameStatus.critterPrefab [7];
			ID = GameStatus.critterID [7];
			break;
		}

		Debug.Log ("id:" + ID);

		imageLoader.instantiate (obj.transform.GetChild (0).gameObject, gameStatus.getEnemy (ID), null);
		gameStatus.startFightWith (ID);
	}

	private void awaken(){
		transitionScreen.GetComponent<Transform> ().GetComponent<TransitionScreen> ().awaken ();
	}

	public void setNight(){
		text.text = gameStatus.translator.translate ("night_description");
		skipButton.SetActive (false);
		lifeTime = 0;
		isSleep = true;
	}

	private int getRandomValueFromArray(int[] array){
		return array [Random.Range (0, array.Length)];
	}

	/// <summary>
	/// A percent of 25 succeeds for rolls 0 to 24 out of the range 0 to 99.
	/// </summary>
	private bool getChance(int percent){
		if (Random.Range (0, 100) < percent) {
			return true;
		} else {
			return false;
		}
	}
}
