/*
 * Shows the day counter stored in PlayerPrefs under "daycount", treating a missing value as 1. It
 * refreshes on Start and on every enable, and day 1 shows the translated "it begins" banner
 * instead of a number. showMainMenu hides this display, silently opens the intro menu until
 * setFirstGame(false) is called and the main menu after that, then starts the palace scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayDisplay : MonoBehaviour
{
    public GameStatus gameStatus;
    public MenuManager menuManger;
    public Menu mainMenu;
    public Menu introMenu;
    public Text text;

    private bool isFirstGame = true;

    public void setFirstGame(bool val)
    {
        isFirstGame = val;
    }

    void Start()
    {
        setText(PlayerPrefs.GetInt("daycount", 1));
    }

    void OnEnable()
    {
        setText(PlayerPrefs.GetInt("daycount", 1));
    }

    void setText(int val)
    {
        Debug.Log("HERE");
        // The translated "day" text is a format string, and the day number replaces its {0}.
        string textVal = string.Format(gameStatus.translator.translate("day"), val);

        if (val == 1)
        {
            textVal = string.Format("- {0} -", gameStatus.translator.translate("it begins"));
        }

        text.text = textVal;
    }

    public void showMainMenu()
    {
        this.gameObject.SetActive(false);
        menuManger.setSilent();

        if (!isFirstGame)
        {
            menuManger.ShowMenu(mainMenu);
        }
        else
        {
            menuManger.ShowMenu(introMenu);
        }

        gameStatus.startPalaceScene();

        // When fetchCinematic reports a cinematic, trophies are not animated here;
        // Cinematic.hideCinematic animates them itself in the Palace scene.
        if (checkIfCinematic())
        {
        }
        else
        {
            gameStatus.animateTrophies();
        }
    }

    private bool checkIfCinematic()
    {
        return gameStatus.fetchCinematic();
    }
}
