/*
 * Sets this object's active state once, at Awake, from global options. With both flags set,
 * Option.onGlobalItems decides, because it is applied last.
 */
using UnityEngine;

public class TestObject : MonoBehaviour {
    public bool globalItemObject;
    public bool testObject=true;
	// Use this for initialization
	void Awake () {
        if (testObject) {
            gameObject.SetActive(Option.testMode);
        }

        if (globalItemObject) {
            gameObject.SetActive(Option.onGlobalItems);
        }
	}
	
}
