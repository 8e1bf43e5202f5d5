using UnityEngine;

/// <summary>
/// On the Canvas: switches its menus so that one is shown at a time. The menus are set in the
/// inspector; currentMenu is the one visible when the scene starts.
/// </summary>
public class MenuManager : MonoBehaviour {

    public Menu currentMenu;
    public Menu mainMenu;
    public Menu winMenu;
    public Menu gameOverMenu;
    public Menu gameFinishedMenu;
    public Menu dialogMenu;
    public Menu cinematic;
    // Shown only when a saved run can be continued.
    public GameObject continueButton;

    private Menu menuBeforeCinematic;
    private bool isSilent = false;

    /// <summary>
    /// Shows menu and hides the one shown before, with a woosh unless setSilent was called just
    /// before.
    /// </summary>
    public void ShowMenu(Menu menu) {
        if (currentMenu != null && currentMenu != menu) {
            currentMenu.gameObject.SetActive(false);
        }
        currentMenu = menu;
        if (menu != null) {
            menu.gameObject.SetActive(true);
        }
        if (!isSilent) {
            GameStatus.playWoosh();
        }
        isSilent = false;
    }

    public void setSilent() {
        isSilent = true;
    }

    public void goToMainMenu() {
        ShowMenu(mainMenu);
    }

    public bool isMainMenu() {
        return currentMenu != null && currentMenu == mainMenu;
    }

    public void ShowWinMenu() {
        ShowMenu(winMenu);
    }

    public void ShowGameOverMenu() {
        ShowMenu(gameOverMenu);
    }

    public void ShowGameFinished() {
        ShowMenu(gameFinishedMenu);
    }

    public void showDialogScreen() {
        ShowMenu(dialogMenu);
    }

    /// <summary>
    /// Called when the cinematic starts (Cinematic.OnEnable): it covers the screen in place of the
    /// menu shown before, which exitCinematic brings back.
    /// </summary>
    public void showCinematic() {
        if (currentMenu == cinematic) {
            return;
        }
        menuBeforeCinematic = currentMenu;
        setSilent();
        ShowMenu(cinematic);
    }

    /// <summary>
    /// Called when the cinematic has closed. If another menu was shown meanwhile (the loot screen
    /// after a boss movie), that one stays.
    /// </summary>
    public void exitCinematic() {
        if (currentMenu != cinematic) {
            return;
        }
        setSilent();
        ShowMenu(menuBeforeCinematic);
    }

    /// <summary>
    /// runSaved is GameStatus.newGame, true once a run has been saved from the Palace; it is also set
    /// when a reset regenerates the world, so Continue needs a started run (GameStatus.isGameStarted) too.
    /// </summary>
    public void setNewGame(bool runSaved) {
        if (continueButton != null) {
            continueButton.SetActive(runSaved && GameStatus.isGameStarted);
        }
    }

    /// <summary>
    /// Would open the game's store page to rate it; there is no store here.
    /// </summary>
    public void goRate() {
        Debug.Log("Rate: no store page to open");
    }
}
