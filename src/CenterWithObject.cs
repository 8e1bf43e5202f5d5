/*
 * Aligns this object with targetTransform on one axis in world space at Start, copying the
 * target's x (or y when horizontalCenter is false) and keeping its own other coordinate; it does
 * nothing without a target.
 */
using UnityEngine;

public class CenterWithObject : MonoBehaviour
{
    public Transform targetTransform;
    public bool horizontalCenter = true;

    void Start()
    {
        if (targetTransform == null) return;
        
        Vector2 newPosition = targetTransform.position;

        if (horizontalCenter) {
            transform.position = new Vector2(newPosition.x, transform.position.y);
        } else {
            transform.position = new Vector2(transform.position.x, newPosition.y);
        }        
    }
}
