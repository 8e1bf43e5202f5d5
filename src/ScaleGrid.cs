/*
 * Each time it is enabled, resizes this rect to wrap its active children in the GridLayoutGroup,
 * taking columns from the current width and rows from the active count.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleGrid : MonoBehaviour
{
    RectTransform rect;
    Transform transform;

    private void OnEnable() {
        rect = GetComponent<RectTransform> ();
        transform = GetComponent<Transform> ();
       
        //number of active elements
        int actcnt = 0;

        for(int i = 0; i < transform.childCount; i++) {
            
            if (transform.GetChild (i).gameObject.activeSelf) {
                actcnt++;
            }
        }
        

        float tw = rect.sizeDelta.x;
		float th = rect.sizeDelta.y;
		
		GridLayoutGroup g = GetComponent<GridLayoutGroup> ();
		float w = g.cellSize.x;
		float h = g.cellSize.y;
		// At least one column, so the row division below never divides by zero.
		int col = Mathf.Max(1, (int)(tw / w));
		int row = Mathf.CeilToInt(actcnt*1f / col);

        Debug.Log ("tw: " + tw + "th: " + th);
        Debug.Log ("w: " + w + "h: " + h);
        Debug.Log("col: " + col + "row: " + row);
		
		RectOffset p = g.padding;
		Vector2 s = g.spacing;
		float gw = 0;
		float gh = 0;
		if (actcnt < col) {
			col = actcnt;
		}
		// With width 500, cells 100, spacing 10 and 7 active children: col 5, row 2, width 540.
		// With no active children, col and row are 0, leaving just the padding.
		gw = col * w + s.x * Mathf.Max(0, col - 1) + p.left + p.right;
		gh = row * h + s.y * Mathf.Max(0, row - 1) + p.top + p.bottom;
		rect.sizeDelta = new Vector2 (gw, gh);
        Debug.Log("W: " + gw + "H: " + gh);
	}
}
