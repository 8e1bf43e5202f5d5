/*
 * Logs each frame in which the transform changed, then clears the flag so the next change is
 * caught.
 */
using UnityEngine;

public class ScriptDebugger : MonoBehaviour {
	void Update () {
		if (transform.hasChanged) {
			Debug.Log ("The transform has changed!");
			transform.hasChanged = false;
		}
	}
}
