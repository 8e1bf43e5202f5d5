/*
 * Toggles other objects in step with this component. With hideOnEnable true, enabling hides them
 * and disabling shows them; false reverses both.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickHideShow : MonoBehaviour {

    [SerializeField] GameObject[] objectsToHideOrShow;
    [SerializeField] bool hideOnEnable = true;

    public void OnEnable()
    {
        // An unassigned array does nothing instead of throwing.
        if (objectsToHideOrShow == null)
        {
            return;
        }
        for(int i = 0; i < objectsToHideOrShow.Length; i ++)
        {
            objectsToHideOrShow[i].SetActive(!hideOnEnable);
        }
    }

    private void OnDisable()
    {
        if (objectsToHideOrShow == null)
        {
            return;
        }
        for (int i = 0; i < objectsToHideOrShow.Length; i++)
        {
            objectsToHideOrShow[i].SetActive(hideOnEnable);
        }
    }
}
