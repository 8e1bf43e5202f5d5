/*
 * Deactivates its own GameObject on the frame Escape is pressed.
 */
using UnityEngine;

public class CloseOnEscape : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.gameObject.SetActive(false);
        }
    }
}
