/*
 * Sets this UI element's size once, on Awake, to half the size of the canvas tagged MainCanvas,
 * keeping full width and 0.8 of the height.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleBubble : MonoBehaviour
{
    Canvas canvas;
    float ratioW = 1f;
    float ratioH = 0.8f;

    private void Awake() {
        canvas = GameObject.FindWithTag("MainCanvas").GetComponent<Transform>().GetComponent<Canvas>();
        
        float scale = canvas.scaleFactor;
        float width = canvas.transform.GetComponent<RectTransform>().sizeDelta.x/2f;
        float height = canvas.transform.GetComponent<RectTransform>().sizeDelta.y/2f;
        // For an 800x600 canvas, the halves are 400x300, so the bubble becomes 400x240.
        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(width*ratioW,height*ratioH);
    }
}
