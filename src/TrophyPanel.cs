/*
 * Fills a grid of trophy slots and shows lifetime stats. Each child of this object is a slot
 * carrying TrophySlot, Image and Button components. Awake caches the slots and the trophy sprites.
 * Every enable repaints the slots from GameStatus.trophyList and clears the cached stats template,
 * and Update redraws the stats and best score each frame. Clicking a slot shows that trophy's
 * title, icon and description.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrophyPanel : MonoBehaviour {
    public GameStatus gameStatus;

    public Sprite trophySprite;
    public Sprite emptyTrophy;

    public GameObject backButtonObject;
    public GameObject trophyDescriptionObject;

    public Text trophyTitle;
    public Image trophyIcon;
    public Text trophyDescription;
    public Text bestScore;

    private Sprite[] trophySprites;

    private Transform[] trophySlots;

    /// <summary>
    /// Hides Component.transform with a cached GetComponent result.
    /// </summary>
    private new Transform transform;

    public Text statsText;

    private int childCount;

    private string cachedStr;

	// Use this for initialization

	void Awake() {

        if (this.trophySprites == null) {
            this.trophySprites = gameStatus.getTrophySprites();
        }

        this.transform = this.GetComponent<Transform>();
        childCount = this.transform.childCount;

        Debug.Log("Panel childcound :" + childCount);
        this.trophySlots = new Transform[childCount];

        for (int i = 0; i < childCount; i++)
        {
            this.trophySlots[i] = transform.GetChild(i);
        }



    }

    void Start() {
        this.statsText.font = Translator.currentFont;
        this.statsText.alignByGeometry = true;
    }

    void OnEnable()
    {
        // Clearing the cache makes the next Update translate the template again in the current
        // language.
        cachedStr = null;
        populateTrophies();
    }

    void Update() {
        
        if (this.cachedStr == null) {
            // The translated template must contain the {0} to {2} placeholders that
            // Trophy.getGameStats fills.
            this.cachedStr = this.gameStatus.translator.translate("game_total_specs");
        }

        this.statsText.text = Trophy.getGameStats(this.cachedStr);

        this.bestScore.text = string.Empty + Trophy.getBestScore();

    }

    void populateTrophies()
    {
        for (int i = 0; i < this.childCount; i++)
        {
            Transform  current = this.trophySlots[i];
            // The slot index equals the child index, which showTrophyDescription uses as the
            // trophyList index.
            current.GetComponent<TrophySlot>().slotId = i;
            if (i < GameStatus.trophyList.Count)
            {
                if (GameStatus.trophyList[i].getIsUnlocked())
                {
                    current.GetComponent<Image>().sprite = this.trophySprites[GameStatus.trophyList[i].getSpriteId()]; 
                }
                else
                {
                    current.GetComponent<Image>().sprite = this.emptyTrophy;
                }
                    current.GetComponent<Button>().interactable = true;
            }
            else
            {
                // Slots beyond the trophy count show the empty sprite, and their Button is left
                // unchanged.
                current.GetComponent<Image>().sprite = this.emptyTrophy;
            }
        }
    }

    public void showTrophyDescription(TrophySlot trophySlot)
    {
        int id = trophySlot.slotId;

        this.trophyTitle.text = GameStatus.trophyList[id].getTitle();
        this.trophyIcon.sprite = trophySlot.GetComponent<Image>().sprite;
        this.trophyDescription.text = GameStatus.trophyList[id].getDescription();
        // The back button is hidden while the description is open and restored by
        // hideTrophyDescription.
        this.backButtonObject.SetActive(false);
        this.trophyDescriptionObject.SetActive(true);
        GameStatus.playClick();
    }

    public void hideTrophyDescription()
    {
        this.backButtonObject.SetActive(true);
        this.trophyDescriptionObject.SetActive(false);
        GameStatus.playClick();
    }
}
