/*
 * A full-screen overlay for the sleep and wake transitions. sleep and awaken record an action and
 * fire the animator's turnOn trigger. doNextAction then performs the recorded action. Sleep
 * switches to the night intro menu and camera. Awake returns to day at the initial camera
 * position, restarts the object and hides the overlay. Visibility is controlled through the
 * CanvasGroup, so the object stays active.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransitionScreen : MonoBehaviour {
    public Animator animator;
    public GameStatus gameStatus;
    public CanvasGroup canvasGroup;
    public MenuManager menuManager;
    public CameraController MainCameraController;
    public Menu introMenu;
    public Menu initialPositionMenu;
    public Menu emptyMenu;

    public GameObject dayDisplay;
    public Text text;
    
    public string action;
    // Use this for initialization
    void Awake() {        
        // Starts invisible and not blocking input, without deactivating the GameObject.
        hide();
    }

    public void setAction(string action) {
        this.action = action;        
    }

    public void doNextAction() {               
        // Any other action string, including an empty one, does nothing.
        switch (action) {
            case "sleep": {
                    menuManager.ShowMenu(introMenu);
                    introMenu.GetComponent<Transform>().GetComponent<IntroScreen>().setNight();
                    MainCameraController.makeNight();
                    MainCameraController.moveTo("intro");
                    animator.SetTrigger("turnOff");
                    break;
                }
            case "awake": {     
                    menuManager.ShowMenu(emptyMenu);
                    MainCameraController.makeDay();                    
                    MainCameraController.moveTo("initial");                                      
                    // Toggling the object off and on re-runs the disable and enable handlers of
                    // this object and its children.
                    resetObject();                    
                    dayDisplay.SetActive(true);
                    hide();
                    break;
                }        
        }
    }

    public void showDay() {
        gameObject.SetActive(true);
        // Also activates the object in case it was inactive, then sets the animator's isOn flag.
        animator.SetBool("isOn", true);

    }

    public void sleep() {
        reActivate();
        action = "sleep";        
        animator.SetTrigger("turnOn");
    }

    public void awaken() {
        reActivate();
        action = "awake";
        animator.SetTrigger("turnOn");
    }

    public void hide() {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }

    /// <summary>
    /// Shows the screen at once, fully opaque and blocking input, then starts the turnOff
    /// animation.
    /// </summary>
    public void show() {
        reActivate();
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        animator.SetTrigger("turnOff");                     
    }

    /// <summary>
    /// Disabling and re-enabling the Animator restarts it from its default state, so the following
    /// trigger plays from a known start.
    /// </summary>
    private void reActivate() {
        animator.enabled = false;
        animator.enabled = true;        
    }

    private void resetObject() {
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
}
