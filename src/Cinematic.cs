/*
 * Plays scripted dialogue scenes read from the Resources JSON "Setup/Cinematics", where each scene
 * is a list of speakers with lines per language. The JSON is parsed once into cinematicList, which
 * hasCinematic and setCinematic search; setCinematic keeps the list position, and OnEnable plays
 * that entry, or entry 0 if none was chosen. Speaker prefabs are loaded from Resources, cloned
 * once into speakerBank, and moved onto the left or right stage on their turn. showNextDialog
 * prints a line, CinematicText calls showButton to reveal the next button, and when a speaker's
 * lines run out updateCinematic either sends that speaker off or ends the scene through
 * hideCinematic.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Cinematic : MonoBehaviour
{
    //system variables
    public GameStatus gameStatus;
    public Transform speakerBank;

    public GameObject speakerLeft;
    public GameObject speakerRight;
    public GameObject nextButton;
    public GameObject skipButton;
    public GameObject textPanelRight, textPanelLeft;
    public Text spokenTextRight, spokenTextLeft;

    private CurrentCinematic currentCinematic;
    private List<CurrentCinematic> cinematicList;
    private JsonData cinematicData;

    private Animator cinematicAnimator;
    private Animator speakerLeftAnimator, speakerRightAnimator;
    SpeakerObject leftSpeakerObject, rightSpeakerObject;

    private List<GameObject> instantiatedSpeakers = new List<GameObject>();
    private GameObject[] speakers;

    private Transform leftParent, rightParent;

    /// <summary>
    /// currentSpeakerID starts at -1 so that the first updateCinematic moves to speaker 0.
    /// currentDialogID indexes the next line of the current speaker.
    /// </summary>
    private int currentDialogID = 0;
    private int currentSpeakerID = -1;

    /// <summary>
    /// A position in cinematicList, not a cinematic's id field. -1 means nothing was chosen or the
    /// lookup failed.
    /// </summary>
    private int cinematicID = -1;

    private GameObject currentTextObject;
    private Text currentText;
    private GameObject currentSpeaker;
    private Animator currentSpeakerAnimator;
    private GameObject currentParent;
    private SpeakerObject currentSpeakerObject;

    public bool hasCinematic(string cinematicCODE)
    {
        createCinematicDatabase();
        return fetchCinematicByCode(cinematicCODE) != -1;
    }

    /// <summary>
    /// Returns false and leaves the index at -1 when no entry has this id. OnEnable then falls back
    /// to entry 0.
    /// </summary>
    public bool setCinematic(int id)
    {
        createCinematicDatabase();
        cinematicID = fetchCinematicById(id);
        return cinematicID != -1;
    }

    public bool setCinematic(string cinematicCODE)
    {
        createCinematicDatabase();
        cinematicID = fetchCinematicByCode(cinematicCODE);
        return cinematicID != -1;
    }

    void OnEnable()
    {
        if (speakerLeft != null)
        {
            speakerLeft.SetActive(false);
        }

        if (speakerRight != null)
        {
            speakerRight.SetActive(false);
        }
        // Must run before loadCinematic, because it resets the counters and caches the animators
        // and speaker objects that showSpeaker uses.
        initialize();

        if (cinematicID == -1)
        {
            cinematicID = 0;
        }

        gameStatus.startCinematic();
        loadCinematic(cinematicID);
    }

    void OnDisable()
    {
        gameStatus.closeCinematic();
    }

    void Awake()
    {
        gameStatus.setCinematic(this);
    }

    void initialize()
    {
        createCinematicDatabase();

        nextButton.SetActive(false);
        skipButton.SetActive(false);
        currentSpeakerID = -1;
        currentDialogID = 0;
        cinematicAnimator = transform.GetComponent<Animator>();
        speakerLeftAnimator = speakerLeft.GetComponent<Transform>().GetComponent<Animator>();
        speakerRightAnimator = speakerRight.GetComponent<Transform>().GetComponent<Animator>();
        leftSpeakerObject = speakerLeft.GetComponent<Transform>().GetComponent<SpeakerObject>();
        rightSpeakerObject = speakerRight.GetComponent<Transform>().GetComponent<SpeakerObject>();

        leftParent = speakerLeft.GetComponent<Transform>().GetChild(0);
        rightParent = speakerRight.GetComponent<Transform>().GetChild(0);
    }

    void instantiateSpeakers()
    {
        for (int i = 0; i < speakers.Length; i++)
        {
            if (DoesSpeakerExists(speakers[i].name))
            {
                continue;
            }

            GameObject temp = Instantiate(speakers[i], speakerBank);
            // Instantiate appends "(Clone)" to names, so the prefab name is restored to let
            // DoesSpeakerExists and findSpeaker match clones by prefab name.
            temp.name = speakers[i].name;
            Transform tempTransform = temp.GetComponent<Transform>();
            tempTransform.SetParent(speakerBank);
            tempTransform.position = speakerBank.position;
            tempTransform.localScale = new Vector3(1, 1, 1);
            temp.SetActive(false);
            instantiatedSpeakers.Add(temp);
        }
    }

    bool DoesSpeakerExists(string name)
    {
        for (int i = 0; i < instantiatedSpeakers.Count; i++)
        {
            if (instantiatedSpeakers[i].name == name)
            {
                return true;
            }
        }

        return false;
    }

    public void updateCinematic()
    { //based on the id, showSpeaker or removeSpeaker
        // Each call moves to the next speaker and restarts its lines. If a speaker is on stage it
        // is only sent off here, and bankSpeaker later brings on the next one. With two speakers,
        // successive calls move the ID to 0, then 1, then 2, and 2 ends the scene.
        currentSpeakerID += 1;
        currentDialogID = 0;
        if (currentSpeakerID < speakers.Length)
        {
            if (currentSpeaker != null)
            {
                removeSpeaker();
            }
            else
            {
                showNextSpeaker();
            }
        }
        else
        {
            hideCinematic();
        }
    }

    void showNextSpeaker()
    {
        GameStatus.playMiss();
        showSpeaker(currentCinematic.speakers[currentSpeakerID].position);
    }

    public void showButton()
    {
        nextButton.SetActive(true);

        if (!skipButton.activeSelf) //so it's not shown if it's already shown
        {
            skipButton.SetActive(true);
        }
    }

    public void showNextDialog()
    {
        nextButton.SetActive(false);
        currentTextObject.SetActive(false);

        string[] dialogArr = getDialogByLangugage();

        // A speaker with three lines shows indexes 0, 1 and 2 over three calls. The fourth call
        // finds 3 and advances to the next speaker.
        if (currentDialogID < dialogArr.Length)
        {
            currentText.text = checkString(dialogArr[currentDialogID]);
            currentTextObject.SetActive(true);
            GameStatus.playBubbleSound();
            currentDialogID++;
        }
        else
        {
            updateCinematic();
        }
    }

    string[] getDialogByLangugage()
    {
        string[] dialogArr = null;

        // Language codes from Translator pick a Speaker array. Unlisted codes, and translations
        // that are null or empty, use dialog.
        switch (Translator.getLanguage())
        {
            case "ru":
                dialogArr = currentCinematic.speakers[currentSpeakerID].dialog_ru;
                break;
            case "br":
                dialogArr = currentCinematic.speakers[currentSpeakerID].dialog_br;
                break;
            case "sp":
                dialogArr = currentCinematic.speakers[currentSpeakerID].dialog_sp;
                break;
            case "ja":
                dialogArr = currentCinematic.speakers[currentSpeakerID].dialog_ja;
                break;
            case "ko":
                dialogArr = currentCinematic.speakers[currentSpeakerID].dialog_ko;
                break;
            case "pol":
                dialogArr = currentCinematic.speakers[currentSpeakerID].dialog_pol;
                break;
            default:
                dialogArr = currentCinematic.speakers[currentSpeakerID].dialog;
                break;
        }

        if (dialogArr != null && dialogArr.Length > 0)
        {
            return dialogArr;
        }
        else
        {
            return currentCinematic.speakers[currentSpeakerID].dialog;
        }
    }


    string checkString(string str)
    {
        Debug.Log("CURRENT STRING IS:" + str);

        // A ":))" marker switches on boss music as a side effect. The marker is not removed from
        // the displayed text.
        if (str.Contains(":))"))
        {
            gameStatus.setBossMusic(true, 1);
        }

        str = str.Replace("##trainer_name##", "Morphus");
        str = str.Replace("##gladiator_name##", "" + GladiatorNamer.getName());
        str = str.Replace("##gladiator_title##", "" + GladiatorNamer.getTitle());
        // With a game count of 4, game_number reads 5, game_number_previous reads 4 and
        // game_number_next reads 6.
        str = str.Replace("##game_number##", "" + (Trophy.getGameCount() + 1));
        str = str.Replace("##game_number_previous##", "" + (Trophy.getGameCount()));
        str = str.Replace("##game_number_next##", "" + (Trophy.getGameCount() + 2));
        str = str.Replace("##last_gladiator##", gameStatus.getLastEnemyName());
        str = str.Replace("##gladiator_full_caps##", "" + GladiatorNamer.getFullName().ToUpper());
        str = str.Replace("##gladiator_full##", "" + GladiatorNamer.getFullName());

        return str;
    }

    void showSpeaker(string position)
    {
        // Any position other than "left" places the speaker on the right.
        if(position == "left")
        {
            currentSpeakerAnimator = speakerLeftAnimator;
            currentParent = speakerLeft;
            currentText = spokenTextLeft;
            currentTextObject = spokenTextLeft.GetComponent<Transform>().parent.gameObject;
            currentSpeakerObject = leftSpeakerObject;
        }
        else
        {
            currentSpeakerAnimator = speakerRightAnimator;
            currentParent = speakerRight;
            currentText = spokenTextRight;
            currentTextObject = spokenTextRight.GetComponent<Transform>().parent.gameObject;
            currentSpeakerObject = rightSpeakerObject;
        }

        // The clone is found by its prefab name, which loadSpeakers stored in speakerImage.
        currentSpeaker = findSpeaker(currentCinematic.speakers[currentSpeakerID].speakerImage.name);
        currentSpeakerObject.show = true;

        placeSpeaker(currentSpeaker.GetComponent<Transform>(), currentParent.GetComponent<Transform>().GetChild(0));
        currentParent.GetComponent<Transform>().GetComponent<SpeakerObject>().show = true;
        //show speaker

        currentParent.SetActive(true);
        currentSpeaker.SetActive(true);

        if (currentCinematic.speakers[currentSpeakerID].animatorState != null)
        {
            // The trigger goes to the Animator on the speaker's first child.
            currentSpeaker.GetComponent<Transform>().GetChild(0).GetComponent<Animator>().SetTrigger(currentCinematic.speakers[currentSpeakerID].animatorState);
        }
    }

    public void hideCinematic()
    {
        // Records the JSON id, not the list position, under the key "cinematic_<id>", which isSeen
        // and setSeen also use.
        saveSeenCinematic(currentCinematic.id);

        currentDialogID = 0;
        currentSpeakerID = -1;

        spokenTextLeft.GetComponent<Transform>().parent.gameObject.SetActive(false);
        spokenTextRight.GetComponent<Transform>().parent.gameObject.SetActive(false);
        speakerLeftAnimator.SetTrigger("off");
        leftSpeakerObject.show = false;
        speakerRightAnimator.SetTrigger("off");
        rightSpeakerObject.show = false;
        cinematicAnimator.SetTrigger("off");

        if(gameStatus.scene == "Palace")
        {
            gameStatus.animateTrophies();
        }
    }

    /// <summary>
    /// Deactivating runs OnDisable, which tells gameStatus the cinematic is closed before the menu
    /// manager is notified.
    /// </summary>
    public void DeactivateCinematic()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }

        gameStatus.Canvas.GetComponent<MenuManager>().exitCinematic();
    }

    void loadText()
    {
        if (cinematicData != null)
        {
            return;
        }

        // The file is read only once, because cinematicData is kept for the rest of the object's
        // life. Entries are read by position, so list order follows the JSON order.
        TextAsset textAsset = Resources.Load<TextAsset>("Setup/" + "Cinematics");
        cinematicData = JsonMapper.ToObject(textAsset.text);

        loadSeenCinematic();
    }

    void saveSeenCinematic(int id)
    {
        PlayerPrefs.SetInt("cinematic_" + id, 1);
    }

    void loadSeenCinematic()
    {
        for (int i = 0; i < cinematicData.Count; i++)
        {
            var t = PlayerPrefs.GetInt("cinematic_" + i, 0);
        }
    }

    bool isSeen(int id)
    {
        if (PlayerPrefs.GetInt("cinematic_" + id, 0) == 0)
        {
            return false;
        }

        return true;
    }

    void setSeen(int id)
    {
        PlayerPrefs.SetInt("cinematic_" + id, 1);
    }

    void removeSpeaker()
    {
        string currentSpeakerName = currentCinematic.speakers[currentSpeakerID].speakerImage.name;

        currentSpeakerAnimator.SetTrigger("off");
        currentSpeakerObject.show = false;
    }

    public void bankSpeaker()
    {
        if (currentSpeaker == null)
        {
            return;
        }

        // Parks the current speaker back in the bank. A next speaker is shown only while a scene
        // is running, because hideCinematic resets the ID to -1.
        currentSpeaker.SetActive(false);

        placeSpeaker(currentSpeaker.GetComponent<Transform>(), speakerBank);

        currentSpeaker = null;

        if (currentSpeakerID != -1)
        {
            showNextSpeaker();
        }
    }

    void placeSpeaker(Transform speakerTransform, Transform parent)
    {
        speakerTransform.SetParent(parent);
        speakerTransform.position = parent.position;
        // Copies the x scale of the parent's parent, so a negative x there flips the speaker. The
        // y and z scales are fixed at 1.
        speakerTransform.localScale = new Vector3(parent.parent.localScale.x, 1f, 1);
    }

    void loadCinematic(int cinematicID)
    {
        currentSpeakerID = -1;
        currentDialogID = 0;
        currentCinematic = cinematicList[cinematicID];

        loadSpeakers();
    }

    int fetchCinematicById(int id)
    {
        for (int i = 0; i < cinematicList.Count; i++)
        {
            if (cinematicList[i].id == id)
            {
                return i;
            }
        }

        return -1;
    }

    int fetchCinematicByCode(string code)
    {
        for (int i = 0; i < cinematicList.Count; i++)
        {
            if (cinematicList[i].code == code)
            {
                return i;
            }
        }

        return -1;
    }

    void createCinematicDatabase()
    {
        if (cinematicList != null)
        {
            return;
        }

        loadText();

        cinematicList = new List<CurrentCinematic>();

        for (int i = 0; i < cinematicData.Count; i++)
        {
            cinematicList.Add(CurrentCinematic.createFromJSON(cinematicData[i]));
        }
    }

    void loadSpeakers()
    {
        // One prefab is loaded per Speaker entry from "Cinematic/<name>". A name that appears
        // twice is cloned only once, because instantiateSpeakers skips names it already has.
        speakers = new GameObject[currentCinematic.speakers.Length];

        for (int i = 0; i < currentCinematic.speakers.Length; i++)
        {
            speakers[i] = Resources.Load("Cinematic/" + currentCinematic.speakers[i].name) as GameObject;
            currentCinematic.speakers[i].speakerImage = speakers[i];
        }

        instantiateSpeakers();
    }

    GameObject findSpeaker(string name)
    {
        for (int i = 0; i < instantiatedSpeakers.Count; i++)
        {
            if (instantiatedSpeakers[i].name == name)
            {
                return instantiatedSpeakers[i];
            }
        }

        Debug.Log("ERRROR SPEAKER NOT FOUND BY THE NAME:" + name);
        return null; //error
    }
}
