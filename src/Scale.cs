using UnityEngine;

public class Scale : MonoBehaviour {
	public GameObject current;
	// Use this for initialization
	void Start () {
		// Resets the target's scale to 1 once, at Start.
		current.transform.localScale = new Vector3 (1, 1, 1);
	}
}
