/*
 * Stores and logs the SpriteRenderer's colour once at Start; LateUpdate does nothing.
 */
using UnityEngine;
public class ChangeDetect : MonoBehaviour
{
    private SpriteRenderer SR;
    private Color color;
    void Start()
    {
        SR = transform.GetComponent<SpriteRenderer>();
        color = SR.color;
        Debug.Log("COLOR:"+color);
    }

    private void LateUpdate()
    {
    }
}
