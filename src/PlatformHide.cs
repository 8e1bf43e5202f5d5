/*
 * Shows its object only on Android when isAndroidOnly is set, and only elsewhere when it is not.
 */
using UnityEngine;

public class PlatformHide : MonoBehaviour {


    public bool isAndroidOnly;

	// Use this for initialization
	void Awake () {
        bool isActive = false;

        if (isAndroidOnly == (Application.platform == RuntimePlatform.Android))
            isActive = true;

        gameObject.SetActive(isActive);
      
	}
	
}
