/*
 * Shows an enemy's picture, name, stats and effect icons in a panel. instantiate clones the
 * prefab, swaps a SpriteRenderer for a UI Image so it draws on the canvas, and places it on the
 * parent transform. Awake stores and hides the effect panel's child images.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageLoader : MonoBehaviour {

	private GameObject imagePrefab;
	public Transform parentTransform;
	public GameObject panel;
	public Text nameText,specsText;
	public GameObject effectPanel;
	private Transform effectPanelTransform;
	private Transform transform;
	private Image[] images;

	void Awake(){
		effectPanelTransform = effectPanel.GetComponent<Transform> ();
		transform = GetComponent<Transform> ();
		images = new Image[effectPanelTransform.childCount];

		for (int i=0; i < effectPanelTransform.childCount; i+=1) {
			images [i] = effectPanelTransform.GetChild (i).GetComponent<Image> ();
			effectPanelTransform.GetChild (i).gameObject.SetActive (false);
		}
	}

	public void instantiate(GameObject imagePrefab,Enemy enemy,Image[] effectImages){
		this.imagePrefab = imagePrefab;
		GameObject obj = Instantiate (imagePrefab);

		SpriteRenderer spr = obj.transform.GetComponent<SpriteRenderer> ();

		if (spr != null) {
			Sprite s = spr.sprite;
			Destroy (spr);
			obj.AddComponent<Image> ().sprite = s;
			obj.GetComponent<Image> ().preserveAspect = true;
		}

		rePosition (obj.GetComponent<Transform> (), parentTransform);

		if (effectImages != null) {
			for (int i=0; i<effectImages.Length; i+=1) {
				// Icons are matched by index, so effectImages must not be longer than the effect
				// panel's child count; disabled icons are skipped.
				if (effectImages [i].enabled) {
					images [i].sprite = effectImages [i].sprite;
					images [i].gameObject.SetActive (true);
				}
			}
		}

		nameText.text = enemy.enemyName;
		specsText.text = enemy.ToString ();

		panel.SetActive (true);
	}

	public void pause() {
		// Pauses play mode in the editor.
		Debug.Break ();
	}

	private void rePosition(Transform child,Transform parent){
		child.SetParent (parent);
		child.position=parent.position;
		child.localScale=parent.localScale;
	}
}
