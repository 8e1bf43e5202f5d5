/*
 * Shows child screens one at a time as a tutorial. Awake shows only the first screen, and goToNext
 * moves forward. After the last screen, goToNext invokes the back button's click and wraps to the
 * first. Disabling shrinks the object to zero scale, so goToNext deactivates it and restores full
 * scale before reactivating it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {

    GameObject[] childObject;
    int currentScreen;
    public Button backButton;
    private int childCount;

	// Use this for initialization
	void Awake () {
        this.childCount = this.gameObject.GetComponent<Transform>().childCount;
        this.childObject = new GameObject[this.childCount];
        for (int i = 0; i < this.childCount; i++) {
            childObject[i] = this.transform.GetChild(i).gameObject;
            this.childObject[i].SetActive(false);
        }
        // currentScreen starts at 0, so the first child is shown.
        this.childObject[this.currentScreen].SetActive(true);
        this.gameObject.SetActive(true);
    }

    public void goToNext() {
        // Deactivating triggers OnDisable's zero scale first, so scale must be restored to 1
        // afterwards.
        this.gameObject.SetActive(false);
        this.gameObject.transform.localScale = new Vector3(1f,1f,1f);
        this.childObject[currentScreen].SetActive(false);
        currentScreen++;
        // After the last child, the back button closes the tutorial and the next run starts at
        // screen 0.
        if (currentScreen == this.childCount) {

            this.backButton.onClick.Invoke();
            currentScreen = 0;
        }
        else
        {
            GameStatus.playBubbleSound();
            this.childObject[currentScreen].SetActive(true);
            this.gameObject.SetActive(true);

        }

    }

    public void reset() {
        for (int i = 0; i < this.childCount; i++)
        {
            childObject[i].SetActive(false);
        }
        currentScreen = 0;
        this.childObject[currentScreen].SetActive(true);
    }

    void OnDisable() {
        this.transform.localScale = new Vector3(0f, 0f, 0f);
    }
}
