/*
 * Hides its own object at start unless doNotHide is set, and again whenever hideObject is called.
 */
using UnityEngine;

public class HideObject : MonoBehaviour {

	[SerializeField] bool doNotHide;

	// Use this for initialization
	void Start () {
		if (doNotHide) {
			return;
		}
		gameObject.SetActive (false);
	}

	public void hideObject(){
		gameObject.SetActive (false);
	}
}
