/*
 * Shows or hides every object in objectsToHide together and logs each index.
 */
using UnityEngine;

public class RenderHide : MonoBehaviour {

	public GameObject[] objectsToHide;

	public void show() {
		Debug.Log ("SHOW");
		for (int i = 0; i < objectsToHide.Length; i++) {
			Debug.Log ("Show object: " + i);
			objectsToHide[i].SetActive(true);
		}
	}

	public void hide() {
		for (int i = 0; i < objectsToHide.Length; i++) {
			Debug.Log ("Hide object: " + i);
			objectsToHide[i].SetActive(false);
		}
	}
}
