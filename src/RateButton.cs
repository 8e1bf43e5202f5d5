/*
 * Rate prompt button that stores its rated state in PlayerPrefs under "gameRated". Start checks
 * the flag once, and from 2 seconds onward Update checks it every frame. The button deactivates
 * itself once the flag is set.
 */
using UnityEngine;

public class RateButton : MonoBehaviour {

	public static bool gameRated = false;
	private float lifeTime;
	private bool isPressed;
	public MenuManager menuManager;
	// Use this for initialization
	void Start () {
		checkIfGameRated ();
	}

	private void checkIfGameRated() {
		gameRated = ((PlayerPrefs.GetInt ("gameRated", 0)) == 0) ? false : true;
		if (gameRated) {
			this.gameObject.SetActive (false);
		}
	}



	public void press() {
		// goRate runs on every press. The stored flag and the 25-gem reward happen only on this
		// instance's first press.
		menuManager.goRate ();
		if (isPressed)
			return;
		isPressed = true;
		PlayerPrefs.SetInt ("gameRated", 1);
		Option.addGems (25);
	}

	// Update is called once per frame
	void Update () {
		lifeTime += Time.deltaTime;
		// lifeTime keeps growing, so once 2 s has passed the check runs every frame.
		if (lifeTime >= 2) {
			checkIfGameRated ();
		}
	}


}
