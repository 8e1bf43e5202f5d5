/*
 * A speech bubble that shows a random translated line. Shop, trainer and magic-shop bubbles take a
 * fresh line each time they are enabled. Battle bubbles must first go through initiate, which
 * caches the crowd, boo, boss and public string arrays and 11 horizontal slots. After that, show,
 * showScream and showBooScream place the bubble in a random slot with the matching kind of line
 * and activate it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBubble : MonoBehaviour
{
    public Text greetText;
    public bool isTrainer;
    public bool isMagic;
    public bool isBattle;

    [SerializeField]
    private GameStatus gameStatus;
    [SerializeField]
    private Sprite[] bubbleSprites;
    private int yAdder;

    private float[] possibleXPosition;
    /// <summary>
    /// Number of horizontal slots available to battle bubbles.
    /// </summary>
    private const int possibleBubbleCount = 11;
    private string[] crowdStrings;
    private string[] crowdBooStrings;
    private string[] publicDialogStrings;
    private string[] bossStrings;

    void Awake()
    {
        // Outside the Palace scene, font 0 gets size 22 and any other font gets 18.
        if (gameStatus != null && gameStatus.scene !="Palace" && greetText != null) {
            if (Translator.fontID == 0) {
                greetText.fontSize = 22;
            } else {
                greetText.fontSize = 18;
            }
        }
    }
    void Start() {
        // Applies the current translator font to the text, including a greetText assigned in the
        // inspector, which OnEnable does not restyle.
        greetText.font = Translator.currentFont;
        greetText.alignByGeometry=true;
    }

    /// <summary>
    /// dist indexes bubbleSprites directly. dist 2 also lifts the bubble 25 units, and each further
    /// call with 2 lifts it again.
    /// </summary>
    public void setDistance(int dist) {
        if (bubbleSprites == null)
            return;
        transform.GetChild(0).GetComponent<Image>().sprite = bubbleSprites[dist];
        if (dist == 2) {
            GetComponent<Transform>().localPosition = new Vector2(GetComponent<Transform>().localPosition.x, GetComponent<Transform>().localPosition.y + 25);

        }
    }

    /// <summary>
    /// Only battle bubbles act on this; other bubbles keep their inspector GameStatus.
    /// </summary>
    public void initiate(GameStatus gameStatus) {
        if (isBattle) {
            this.gameStatus = gameStatus;
            possibleXPosition = new float[possibleBubbleCount];

            float slotSpacing = 57.5f;            
            // Slots start at -367.5 and step by 57.5: -367.5, -310, -252.5, and so on up to 207.5
            // for the eleventh.
            possibleXPosition[0] = -310 - slotSpacing;
            for (int i = 1; i < possibleBubbleCount; i++) {
                possibleXPosition[i] = possibleXPosition[i - 1] + slotSpacing;
            }
            crowdStrings = gameStatus.translator.getGladiatorStringArray("crowd_dialog");            
            crowdBooStrings = gameStatus.translator.getGladiatorStringArray("crowd_boo");
            bossStrings = gameStatus.translator.getGladiatorStringArray("boss_dialog");
            publicDialogStrings = gameStatus.translator.getGladiatorStringArray("public_dialog");

        }
    }
    
    void OnEnable()
    {
        // Battle bubbles get their text from the show methods instead.
        if (isBattle) {
            return;
        }
        if (greetText == null) {
            // A missing greetText is taken from the first child of the first child and given the
            // current font.
            greetText = transform.GetChild(0).GetChild(0).GetComponent<Text>();
            greetText.font = Translator.currentFont;
            greetText.alignByGeometry = true;
        }
        greetText.text = getText();
    }

    public void playBubbleSound()
    {
        GameStatus.playBubbleSound();
    }

    public bool isActive() {
        return gameObject.activeSelf;
    }

    public void show() {
        if (isBattle) {
            // Integer Range(0, 11) picks any of the 11 slots, 0 to 10.
            float posX = possibleXPosition[Random.Range(0, possibleBubbleCount)];
            if (!gameStatus.getIsBoss()) {
                greetText.text = getText();
            } else {
                // In a boss fight, half the bubbles use a boss line.
                if (Random.Range(0, 2) == 0) {
                    greetText.text = getBossText();
                }else {
                    greetText.text = getText();
                }
            }                       
            GetComponent<Transform>().localPosition = new Vector2(posX, GetComponent<Transform>().localPosition.y);

        }
        gameObject.SetActive(true);
    }

    public void showScream() {
        if (isBattle) {
            float posX = possibleXPosition[Random.Range(0, possibleBubbleCount)];
            greetText.text = getCrowdText();
            GetComponent<Transform>().localPosition = new Vector2(posX, GetComponent<Transform>().localPosition.y);
        }
        gameObject.SetActive(true);
    }

    public void showBooScream() {
        if (isBattle) {
            float posX = possibleXPosition[Random.Range(0, possibleBubbleCount)];
            greetText.text = getCrowdBooText();
            GetComponent<Transform>().localPosition = new Vector2(posX, GetComponent<Transform>().localPosition.y);
        }
        gameObject.SetActive(true);
    }

    public void hide() {
        gameObject.SetActive(false);
    }

    string getBossText() {
        string[] strings = bossStrings;
        string theString = strings[Random.Range(0, strings.Length)];
        // Inserts the gladiator's full name in place of the placeholder in boss lines.
        theString = theString.Replace("##gladiator_name_full##", string.Empty + GladiatorNamer.getFullName());
        return theString;
    }

    string getCrowdText() {
        string[] strings = crowdStrings;
        return strings[Random.Range(0, strings.Length)];
    }
    string getCrowdBooText() {
        return crowdBooStrings[Random.Range(0, crowdBooStrings.Length)];
    }

    string getText() {
        // Falls back to the object tagged GameStatus when none was assigned.
        if(gameStatus==null){
            gameStatus =GameObject.FindWithTag("GameStatus").GetComponent<GameStatus>();
        }      
        string[] strings;
        // Battle bubbles read the array cached by initiate; the others fetch theirs from the
        // translator on each call. Trainer takes precedence over magic when both are set.
        if (isBattle) {
            strings = publicDialogStrings;
        } else if (isTrainer) {
            strings=gameStatus.translator.getGladiatorStringArray("trainer_dialog");
        } else if (isMagic) {
            strings = gameStatus.translator.getGladiatorStringArray("magic_shop_dialog");
        } else {
            strings = gameStatus.translator.getGladiatorStringArray("shop_dialog");
        }
        return strings[Random.Range(0, strings.Length)];
    }
}
