/*
 * Awake shows this object only when the PlayerPrefs value under GameStatus.GAME_TO_RESET is 1, and
 * hides it otherwise, including when the key is missing.
 */
using UnityEngine;

public class CheckIfGameOver : MonoBehaviour
{

    void Awake()
    {
        if (PlayerPrefs.GetInt(GameStatus.GAME_TO_RESET, 0) == 1)
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
}
