/*
 * Forwards showButton to the Cinematic on its parent. When disabled, it shrinks itself to zero
 * scale.
 */
using UnityEngine;

public class CinematicText : MonoBehaviour
{
    Cinematic cinematic;
    void Awake()
    {
        cinematic = GetComponent<Transform>().parent.GetComponent<Cinematic>();

    }

    void OnDisable()
    {
        gameObject.SetActive(false);
        GetComponent<Transform>().localScale = new Vector3(0f, 0f, 0f);
    }

    public void showButton()
    {
        cinematic.showButton();
    }


}
