/*
 * Sets the warning message and shows it; hiding leaves the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarningScreen : MonoBehaviour {

    public Text warningText;
	
    public void showWarningWindow(string str) { 
        this.warningText.text = str;
        this.gameObject.SetActive(true);
    }

    public void hideWarningWindow()
    {
        this.gameObject.SetActive(false);
    }
}
