/*
 * Cleanup methods for this GameObject. destroyObject clears an attached Text when one exists and
 * hands the object to ObjectPooler. kill hands it over directly, and hide only deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickAnimation : MonoBehaviour {
	public void destroyObject() {
		try {
			// With no Text component, GetComponent returns null and .text throws. The catch
			// swallows that, and finally still pools the object.
			base.gameObject.GetComponent<Transform>().GetComponent<Text> ().text = string.Empty;        
		} catch(System.Exception) {

		} finally {
			ObjectPooler.Destroy (base.gameObject);
		}
	}

    public void kill() {
        ObjectPooler.Destroy(base.gameObject);
    }

    public void hide() {
		Debug.Log ("HIDE OBJECT");
		base.gameObject.SetActive (false);
	}
}
