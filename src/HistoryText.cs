/*
 * A timed message log. update(str, color) puts a new line above the older text and shows the
 * panel. update(deltaTime) hides the panel once six seconds pass without a new message. Awake
 * stretches the panel between the left and right transforms when both are set.
 */
using UnityEngine;
using UnityEngine.UI;

public class HistoryText : MonoBehaviour {

	[SerializeField] Transform leftTransform, rightTransform;
	public Text text;
	private Animator animator;
	private float totalTime=0;
	private bool isOpen=false;
	private float lifeTime=6;

	// Use this for initialization
	void Awake () {
		animator = GetComponent<Animator> ();
		adjustHistoryText ();
	}
	
	/// <summary>
	/// The name is lowercase, so Unity does not call it itself; the timer only advances when this
	/// is called with elapsed time.
	/// </summary>
	public void update (float deltaTime) {
		if (!isOpen) {
			return;
		}
		totalTime += deltaTime;
		if (totalTime >= lifeTime) {
			totalTime = 0;
			hide ();
		}
	}

	void adjustHistoryText(){
		if (leftTransform == null || rightTransform == null) {
			return;
		}
		RectTransform historyRect = GetComponent<RectTransform> ();
		int left = (int)(leftTransform.GetComponent<RectTransform>().anchoredPosition.x + leftTransform.GetComponent<RectTransform>().sizeDelta.x);
		int right = (int)(-rightTransform.GetComponent<RectTransform>().anchoredPosition.x + rightTransform.GetComponent<RectTransform>().sizeDelta.x);
		int offset = Mathf.Abs((int)(text.GetComponent<RectTransform>().offsetMax.x*0.8f));
		Debug.Log ("offset = " + offset);

		// Left 100, right 120, canvas width 1000 and offset 20 give x = 80 and width 40 + 780 =
		// 820.
		int x = left - offset;
		int width = offset*2 + (int)(Camera.main.GetComponent<Transform>().GetComponent<CameraController> ().getCanvas ().GetComponent<RectTransform> ().sizeDelta.x - left - right);

		historyRect.anchoredPosition=new Vector2(x,historyRect.anchoredPosition.y);
		historyRect.sizeDelta = new Vector2 (width,historyRect.sizeDelta.y);
	}

	public void update(string str,string color){
		if (str == string.Empty || str == null) {
			return;
		}
		// "yellow" becomes a hex rich-text color; other values pass through as written.
		if (color == "yellow") {
			color="#FFE945FF";
		}
		if (color == null) {
			text.text=string.Format ("{0}\n{1}",str,text.text);
		} else {
			text.text=string.Format ("<color=\"{2}\">{0}</color>\n{1}",str,text.text,color);
		}
		show ();
	}

	public void show(){
		totalTime = 0;
		gameObject.SetActive (true);
		isOpen = true;
	}

	private void hide(){
		gameObject.SetActive (false);
		isOpen = false;
	}
}
