/*
 * Shows purchase-in-progress and error panels. Start hides both and copies the inspector
 * references into static fields. The show and hide methods then act on the panels from the most
 * recent Start, whichever instance they are called on. The purchase panel is shown by activating
 * it and hidden through its animator's "hide" trigger.
 */
using UnityEngine;

public class PurchaseIndicatorScreen : MonoBehaviour {

	public GameObject ErrorScreen;
	public GameObject PurchaseScreen;
	public Animator ErrorScreenAnimator;
	public Animator PurchaseScreenAnimator;

	private static GameObject staticErrorScreen;
	private static GameObject staticPurchaseScreen;
	private static Animator staticErrorAnimator;
	private static Animator staticPurchaseScreenAnimator;

	// Use this for initialization
	void Start () {
		this.ErrorScreen.SetActive (false);
		this.PurchaseScreen.SetActive (false);
		staticErrorScreen = this.ErrorScreen;
		staticPurchaseScreen = this.PurchaseScreen;
		staticErrorAnimator = this.ErrorScreenAnimator;
		staticPurchaseScreenAnimator = this.PurchaseScreenAnimator;
		Debug.Log ("START Purchase animator: " + this.PurchaseScreenAnimator);
		Debug.Log ("START Error animator: " + this.ErrorScreenAnimator);
		hidePurchaseScreen ();
	}

	public void showErrorScreen() {
		Debug.Log ("Show errorSCreen");
		// The purchase panel is deactivated first, so only the error panel shows.
		if (staticPurchaseScreen.activeSelf) {
			staticPurchaseScreen.SetActive (false);
		}
		staticErrorScreen.SetActive (true);
	}

	public void showPurchaseScreen() {
		Debug.Log ("Show Purchase screen");
		staticPurchaseScreen.SetActive(true);
	}

	public void hideErrorScreen() {
	}

	/// <summary>
	/// Logs the instance and static references side by side, which shows whether they point to the
	/// same objects.
	/// </summary>
	public void check() {
		Debug.Log ("CHECK");
		Debug.Log ("Purchase : " + this.PurchaseScreen);
		Debug.Log ("Error : " + this.ErrorScreen);
		Debug.Log ("Purchase animator: " + this.PurchaseScreenAnimator);
		Debug.Log ("Error animator: " + this.ErrorScreenAnimator);
		Debug.Log ("STATIC Purchase animator: " + staticPurchaseScreenAnimator);
		Debug.Log ("STATIC Error animator: " + staticErrorAnimator);
	}

	public void hidePurchaseScreen() {
		Debug.Log ("HidePurchase screen");
		Debug.Log ("Purchase : " + this.PurchaseScreen);
		Debug.Log ("Error : " + this.ErrorScreen);
		// Hiding goes through the animator trigger rather than SetActive, so the animation
		// controls how the panel disappears.
		staticPurchaseScreenAnimator.SetTrigger ("hide");
	}
}
