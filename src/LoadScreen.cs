/*
 * Shows a random translated quote, waits 0.25 s, then asks GameStatus to load the chosen scene
 * while it drives the loading slider. loadScene starts the timer and Update polls it, calling
 * gameStatus.LoadScene once. The game-over button shows this object's Menu, targets the Gladiators
 * scene and stores 0 under GameStatus.GAME_TO_RESET.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadScreen : MonoBehaviour {
    public GameStatus gameStatus;
    public Text quoteText;
    public Slider loadingSlider;
    public string sceneToLoad;

    private float timeStarted;
    private float timeToWait = 0.25f;
    private bool isStarted;
    private string[] quotes;

    public GameObject QuoteObject;
    public GameObject GladiatorSpecsObject;
    public bool isPalace;
    public bool isExiting;
    /// <summary>
    /// Static, so it keeps the time the last load began after this object is gone.
    /// </summary>
    public static float startTime;
    public static bool isResetGame = false;

    public void loadScene()
    {
        startTime = Time.time;
        isStarted = true;
        timeStarted = Time.time;
        quotes = gameStatus.translator.getGladiatorStringArray("quote");
        // The integer Random.Range excludes its upper bound, so any index is valid; an empty quote
        // array would throw.
        quoteText.text = quotes[Random.Range(0, quotes.Length)];

        quoteText.enabled = true; //Our screen with words/quote is shown
    }

    void Awake()
    {
        loadingSlider.value = 0;
    }

    public void setScene(string sceneName)
    {
        sceneToLoad = sceneName;
    }//set scene

    public void resetGame()
    {
        sceneToLoad = "Gladiators";
        loadScene();
    }

    public void switchToQuote()
    {
        if (GladiatorSpecsObject != null)
            GladiatorSpecsObject.SetActive(false);
        if (QuoteObject != null)
            QuoteObject.SetActive(true);
    }

    void Update()
    {
        if (isStarted)
        {
            float time = Time.time - timeStarted;
            if (time >= timeToWait)
            {
                // Cleared first so LoadScene is called only once per loadScene call.
                isStarted = false;
                gameStatus.LoadScene(sceneToLoad, loadingSlider);
            }
        }

    }

    public void gameOverButtonClicked(){
        Transform mainCanvas = GameObject.FindWithTag("MainCanvas").GetComponent<Transform>();
        MenuManager menuManager = mainCanvas.GetComponent<MenuManager>();
        // Both GetComponent calls act on this same GameObject.
        Menu menu = GetComponent<Transform>().GetComponent<Menu>();
        menuManager.ShowMenu(menu);
        resetGame();
        switchToQuote();
        PlayerPrefs.SetInt(GameStatus.GAME_TO_RESET, 0);
    }
}
