/*
 * Places this object along its parent's width or height once at Start, using the parent's
 * RectTransform rect and a 0 to 1 fraction.
 */
using UnityEngine;

public class CenterWithParent : MonoBehaviour
{
    private Transform parentTransform;   
    public bool Veritical;
    [Range(0f, 1f)]
    public float PositionInParent = 1f;
    private float parentWidth, parentHeight;
    void Awake() {
        this.parentTransform = this.gameObject.GetComponent<Transform>().parent;
    }

    void Start()
    {
        this.parentWidth = this.parentTransform.GetComponent<RectTransform>().rect.width;
        this.parentHeight= this.parentTransform.GetComponent<RectTransform>().rect.height;
        float x = this.transform.localPosition.x;
        float y = this.transform.localPosition.y;

        if (Veritical) {
            y = - (parentHeight /2f) + (PositionInParent * parentHeight);
        } else {
            // The position runs from −size/2 to +size/2; for example, width 400 with
            // PositionInParent 0.25 gives −200 + 100 = −100.
            x = - (parentWidth /2f) + (PositionInParent * parentWidth);
        }
        this.transform.localPosition = new Vector2(x, y);
        
    }

}
