/*
 * Relays calls between a child object and the Cinematic on its parent. Hiding banks the speaker
 * and deactivates this object, reactivating it once if show was set. showNextDialog forwards to
 * the parent.
 */
using UnityEngine;

public class SpeakerObject : MonoBehaviour {
    Cinematic cinematic;
    public bool show;
// Use this for initialization
void Awake () {
        cinematic = transform.parent.GetComponent<Cinematic>();
	
	}
	
	public void hideObject () {
        cinematic.bankSpeaker();

        gameObject.SetActive(false);
        if (show)
            gameObject.SetActive(true);
        show = false;


    }

    public void showNextDialog()
    {        
        cinematic.showNextDialog();
    }
}
