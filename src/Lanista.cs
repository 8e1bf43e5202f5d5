/*
 * Once PlayerPrefs gameFinished is 1, hides the lanista and battle button and shows the roam
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lanista : MonoBehaviour {
    public GameObject battleButton;
    public GameObject roamButton;
    public GameObject lanista;
    void Awake()
    {
        if (PlayerPrefs.GetInt("gameFinished", 0) == 1)
        {

            lanista.SetActive(false);
            battleButton.SetActive(false);
            roamButton.SetActive(true);
        }
    }
}
