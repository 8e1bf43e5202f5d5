/*
 * Sizes and colors a bar image from the player's health each frame; Start records the bar's full
 * width and height.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour {

	public GameObject playerObject;
	private Transform playerTransform;
	private Player player;
	private RectTransform healthBar;
	private float width,height; 

	private Image barImage;
	private Color32 green, orange, red;

	// Use this for initialization
	void Start () {
		playerTransform = playerObject.transform;
		player = playerTransform.GetComponent<Player> ();
		healthBar = gameObject.GetComponent<RectTransform> ();
		width = healthBar.rect.width;
		height = healthBar.rect.height;

		green = new Color32 (0, 255, 0, 255);
		red = new Color32 (255, 0, 0, 255);
		orange = new Color32 (255, 140, 0, 255);

		barImage = gameObject.GetComponent<Image> ();
	}
	
	// Update is called once per frame
	void Update () {
		// getHealth is used as a fraction of full health: 0.45 on a bar 200 wide gives width 90
		// and orange, since green needs 0.6 and orange 0.2.
		float ratio = player.getHealth ();
		updateColor (ratio);
		healthBar.sizeDelta = new Vector2 (width * ratio, height);
	}

	void updateColor(float ratio){
		if (ratio >= 0.6f) {
			barImage.color = green;
		} else if (ratio >= 0.2f) {
			barImage.color = orange;
		} else {
			barImage.color = red;
		}
	}
}
