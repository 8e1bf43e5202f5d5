/*
 * Holds and persists the state of a gladiator game: the player's class, attributes, experience,
 * gold, hunger and combat stats, a roster of 77 opponents (64 regular ones over six chapters, 5
 * bosses, 8 critters), the action slots and the trophies, all kept in PlayerPrefs keys. Awake
 * loads sprites and builds the action and trophy lists from JSON. Start sets defaults, lets load()
 * overwrite them, then sets itself up by scene name: BattleScene spawns the opponent or boss and
 * the action buttons, Palace shows attribute allocation, and any other scene builds or resets the
 * roster. Update and LateUpdate drive the per-frame work of the other objects, and OnDestroy
 * refunds pending points and saves. Other objects reach it through getGameStatus and share several
 * static fields that outlive scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

using LitJson;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

/// <summary>
/// One instance lives in each scene and is found by tag. Several fields are static so they survive
/// scene loads: the chapter sizes and ID tables, the trophy and queue lists, the click sound, the
/// base stat values and the death reason. The instance fields are rebuilt every time a scene
/// starts, by Start and load().
/// </summary>
public class GameStatus : MonoBehaviour
{
    //The number of each boss needed to find in chapter
    public static int bossCount = 5;
    /// <summary>
    /// Critters take the eight indices after the bosses; with the counts here that is 69 to 76.
    /// </summary>
    public static int critterCount = 8;
    /// <summary>
    /// Regular opponents per chapter, with the sixth chapter holding one. The running sums 9, 21,
    /// 33, 48, 63 and 64 give the first index of each following chapter. unlockNextOpponent,
    /// getOpponentID and getLevelCategory all walk these same sums.
    /// </summary>
    public static int[] chapterCount = {9,12,12,15,15,1};
    /// <summary>
    /// With the counts above this is 64, so regular opponents use indices 0 to 63 and bosses start
    /// at 64.
    /// </summary>
    public static int enemyCount = chapterCount[0] + chapterCount[1] + chapterCount[2] + chapterCount[3] + chapterCount[4] + chapterCount[5];
    /// <summary>
    /// 5 + 8 + 64 = 77. This is the length of enemyList and namesList; savedCharacterList has one
    /// extra slot because index 0 holds the player.
    /// </summary>
    public static int allCount = bossCount + critterCount + enemyCount;
    /// <summary>
    /// Awake fills these with consecutive indices from enemyCount, giving bosses 64 to 68 and
    /// critters 69 to 76. Before Awake runs, both arrays hold zeros.
    /// </summary>
    public static int[] bossID = new int[bossCount];
    public static int[] critterID = new int[critterCount];

    /// <summary>
    /// initiateStats clamps the computed maximum stamina to this value, whatever agility and gear
    /// add.
    /// </summary>
    public static int maxStamina = 60;
    //GAME STARTED
    public static bool isGameStarted = false;

    //RESTART Game with default values
    private static bool restartGame = false;

    //OBJECT IN QUEUE
    public static List<QueueObject> objectsInQueueList = new List<QueueObject>();

    //GOOGLE PLAY
    public static string LEADERBOARDS_ANDROID = "leaderboard_leaderboard";
    public static string GAME_TO_RESET = "game_must_reset";

    private static bool canPlayClick = false;

    //TROPHIES
    public static List<Trophy> trophyList = new List<Trophy>();

    //SETTINGS
    public Option options; 

    //Flash Prefabs - for messages
    public GameObject flashMessage;

    public MenuManager menuManager;
    
    //TRANSLATOR
    public Translator translator;

    //GAME INFO
    public TransitionScreen transitionScreen;
    public DayDisplay dayDisplay;
    public Text testingText;

    //NEW PRINT OF STATUS
    public Text playerLevelText;
    public Text opponentLevelText;

    //STATUS
    private String playerClass;
    /// <summary>
    /// Divisor in the experience curve. The total needed to leave level L is (L / 0.2)², which is
    /// 25·L²: 25 to leave level 1, 100 to leave level 2, 225 to leave level 3.
    /// </summary>
    private double EXPERIENCEREQUIRED = 0.2;

    //gold and experience
    private int gold = 150;
    /// <summary>
    /// A cumulative threshold recomputed in addExperience. experience is never reduced on level-up;
    /// it is only compared with this growing total.
    /// </summary>
    private int experienceRequired;
    private int experience = 0;
    /// <summary>
    /// Unspent attribute points: 3 at the start and 3 more per level gained. addPoint spends them
    /// one at a time, and resetAttributes gives back the ones not yet applied.
    /// </summary>
    private int pointsToAllocate;
    private int level = 1;


    //main Health and Mana
    public float health;
    /// <summary>
    /// Each current value sits beside its maximum. updateStats scales the current value by new
    /// maximum ÷ old maximum, so a stat change keeps the same fill fraction on the bar.
    /// </summary>
    public float currentHealth;
    /// <summary>
    /// The adder fields collect bonuses from gear and passive actions through updateItemStats.
    /// resetItemStats sets them back to zero before each rebuild.
    /// </summary>
    public float adderHealth = 0;

    public float mana;
    public float currentMana;
    public float adderMana = 0;

    public float stamina;
    public float currentStamina;
    public float adderStamina = 0;

    public float armor;
    public float adderArmor = 0;

    public float attack;
    public float adderAttack = 0;

    public float ability;
    public float adderAbility = 0;

    public float magicArmor;

    //attributes    
    public static float baseHealth;//50
    public static float perLevelHealth;//10

    public static float baseMana;//20
    public static float perLevelMana;

    public static float baseStamina;//20
    public static float perLevelStamina;//2

    public static float baseArmor;//0
    public static float perLevelArmor;

    public static float baseAttack;//10
    public static float perLevelAttack;

    public static float baseAbility;//1
    public static float perLevelAbility;

    /// <summary>
    /// Base attribute, including points already spent. The getters add the gear adder on top. The
    /// tempAdder fields count points added since the last apply or reset, so those points can be
    /// refunded.
    /// </summary>
    private int strength;
    private int adderStrength;//getting adders from gear
    private int tempAdderStrength;//armor points before applying

    private int agility;
    private int adderAgility;//getting adders from gear
    private int tempAdderAgility;//armor points before applying


    private int intellect;
    private int adderIntellect;
    private int tempAdderIntellect;


    private int luck;
    private int adderLuck;
    private int tempAdderLuck;


    /// <summary>
    /// updateItemStats fills this from each item's bounce value, and initiateStats adds it to
    /// intellect to form magicArmor.
    /// </summary>
    private int magicArmorAdder = 0;

    //resistance
    public int chanceToStun;
    public int chanceToEvade;
    public int chanceToMiss;
    public int chanceToCrit;
    public int chanceToBounce;
    public int chanceToBleed;
    public int chanceToLifeSteal;
    public int chanceToResist;


    //Enemy Bar
    public Image opponentBarHP;
    public Image opponentBarMP;
    public Image opponentBarSP;

    //My Bars
    public Image barHP;
    public Image barMP;
    public Image barSP;

    public Text txtLevel;
    public Text txtHP;
    public Text opponentTxtHP;
    public Text txtMana;
    public Text opponentTxtMana;
    public Text txtStamina;
    public Text opponentTxtStamina;

    public Text txtAttack;
    public Text txtArmor;
    public Text txtAbility;
    public Text txtClassName;

    public Text txtStr;
    public Text txtAgi;
    public Text txtInt;
    public Text txtLuck;

    public Text txtPointsToAllocate;

    public Text enemyName;

    //BUTTONS ENABLE/DISABLE
    public GameObject startButton;
    public GameObject resetButton;
    public GameObject applyButton;

    public GameObject strButton;
    public GameObject agiButton;
    public GameObject intButton;
    public GameObject luckButton;

    public GameObject strImg;
    public GameObject agiImg;
    public GameObject intImg;
    public GameObject luckImg;

    //SCENE OBJECT
    private GameObject ScenePrefab;
    public GameObject inventory;
    public GameObject Player;
    public GameObject Opponent;
    /// <summary>
    /// Player components taken in Start. player is set in BattleScene and Palace; opponent only in
    /// BattleScene. Methods that use them expect those scenes.
    /// </summary>
    Player player;
    Player opponent;
    public CharacterBuilder characterBuilderPlayer;
    public CharacterBuilder characterBuilderOpponent;

    public CharacterBuilder characterBuilderPlayerImage;
    public CharacterBuilder characterBuilderOpponentImage;

    //BOSS OBJECT
    Boss boss;
    //camera
    public CameraController cameraController;
    Inventory inv;


    //SPRITE OBJECTS
    Sprite[] beardSprite;
    Sprite[] hairSprite;
    Sprite[] bodySprite;
    Sprite eyeSprite;
    Sprite eyeBrowSprite;

    Sprite[] actionSpriteList;
    Sprite[] equipmentHelmetSprite;
    Sprite[] equipmentWeaponSprite;
    Sprite[] equipmentArmorSprite;
    Sprite[] equipmentShieldSprite;

    /// <summary>
    /// Index into enemyList of the opponent being fought or last fought: 0–63 regular, 64–68
    /// bosses, 69–76 critters. It is saved under opId, and a separate lastOpp key holds a copy that
    /// is -1 when no win is pending.
    /// </summary>
    int currentOpponentIndex = 0;

    //TEXT READ FROM FILE
    string text;

    //scene
    public string scene;

    //actions
    public Transform actionButtonPanel;
    public GameObject actionButtonPrefab;
    public Transform Canvas;

    public Menu loadScreen;
    public Enemy currentEnemy;
    public EnemySlotPanel enemySlotPanel;

    //new Game
    bool newGame;
    bool characterDisplayCreated;

    //CHAPTERS
    public Transform[] chapter;

    //END GAME
    public Text endGameText;

    //Shops
    public Shop lootShop;

    //BOSS SCREEN
    public BossScreen bossScreen;

    //ARROW STATS
    public GameObject arrowStats;

    //ABILITY PANEL
    public GameObject abilityPanelObj;

    bool gameWon;

    //AUDIO SOURCE
    public AudioSource crowdAudioSource;
    public AudioSource currentMusicSource;
    public AudioSource clickAudioSource;

    static AudioSource clickSource;

    //HISTORY TEXT
    public HistoryText historyText;

    //Background Scroller
    public scroll backgroundScroller;

    //Weapons
    string currentWeapon;
    string currentEnemyWeapon;

    //Ability panel
    AbilityPanel abilityPanel;

    /// <summary>
    /// Enchantment arrays copied from the last weapon and the last armor that passed through
    /// updateItemStats. resetEnchantments sets both to null before a rebuild, and refreshItemStats
    /// hands both to the player.
    /// </summary>
    int[] enchantmentWeapon;
    int[] enchantmentArmor;

    /// <summary>
    /// One-frame flag. Mana or stamina changes and button generation set it; Update passes it to
    /// every action button and then clears it at the end of that same frame.
    /// </summary>
    bool changeOccured = false;
    /// <summary>
    /// Counts wins carried back to the palace. loadLastWin shows an ad and resets this to 0 once it
    /// reaches 6. Being static, it survives scene changes but not an app restart.
    /// </summary>
    public static int adCount = 0;

    int dayCount = 1;

    /// <summary>
    /// Rises by 20 each day through addDay and falls by eating, never below 0. It is saved under
    /// the hunger key.
    /// </summary>
    int hunger = 0;

    //SOUND
    static AudioClip clickSound;

    //Quit
    public Button quitButton;
    bool pauseOpponent = false;

    //Magic Shop
    Shop magicShop;
    Shop shop;

    //BUBBLES
    private const int MAX_BUBBLE_COUNT = 3;

    //BOSS FIGHT
    bool isBossFight;

    //LOOT ANIMATOR
    public LootAnimator lootAnimator;
    /// <summary>
    /// Set by showLootMenu. While it is true, Update advances the loot animator every frame.
    /// </summary>
    private bool animateLoot;

    //END GAME
    bool isBattleOver;
    public bool gameIsFinished;

    //ADS
    InterstitialAd interstitial;
    RewardBasedVideoAd rewardBasedVideo;
    const string ADMOB_VIDEO = "YOUR_ADMOB_INTERSTITIAL_ID";
    const string ADMOB_REWARD = "YOUR_ADMOB_REWARDED_ID";
    const string UNITY_VIDEO_AD = "video";
    const string UNITY_REWARD_AD = "rewardedVideo";

    string GAME_ID = "YOUR_UNITY_ADS_GAME_ID";

    public GameObject bossPrefab1;
    public GameObject bossPrefab2;
    public GameObject bossPrefab3;
    public GameObject bossPrefab3A;
    public GameObject bossPrefab4;
    public GameObject bossPrefab5A;
    public GameObject bossPrefab5;
    public GameObject[] critterPrefab;

    int critterArrayIndex = 0;
    /// <summary>
    /// Portrait index chosen in createBoss for the boss or critter, then passed to
    /// opponent.updatePicture. getBossFace and setBossFace expose it.
    /// </summary>
    int faceID;

    bool isCritter = false;

    /// <summary>
    /// Incremented by addCrowdCheer during a fight. prepareLoot turns each cheer into 3 points of
    /// crowd score, except against critters.
    /// </summary>
    int crowdCheer;

    //TRophies
    TrophyAnimation trophyAnimation;

    /// <summary>
    /// Static so that the message set during battle can still be read through getReasonOfDeath
    /// after the scene changes.
    /// </summary>
    static string deathReason;
    Cinematic cinematic;

    /// <summary>
    /// Results of getOpponentID: the 1-based position inside a chapter and the chapter number, or
    /// -1 for both when the index belongs to a boss or critter.
    /// </summary>
    int lastOpponentID;
    int lastOpponentChapter;

    /// <summary>
    /// Saved under newLevel by levelUP. When it is set, startPalaceScene plays the camera shake and
    /// the level-up effect.
    /// </summary>
    bool newLevel;

    static public string gladiatorClass;

    bool hasFocus = true;

    #region COLORS
    /// <summary>
    /// RRGGBBAA hex strings that getColor turns into the hairColors and eyeColors tables during
    /// Start.
    /// </summary>
    string black = "3A3A3AFF";
    string red = "FF0000FF";
    string blue = "008FFFFF";
    string green = "00FF00FF";
    string brown = "BA5200FF";
    string blonde = "FFE100FF";
    string white = "FFFFFFFF";
    string pink = "F660ABFF";

    /// <summary>
    /// Built in Start before generateCharacterDisplays, which passes the arrays to every
    /// SavedCharacterDisplay. The order of entries here is the order those objects see.
    /// </summary>
    Color[] hairColors;

    string eyesBlue = "3984FFFF";
    string eyesGreen = "23B600FF";
    string eyesBrown = "583D07FF";

    Color[] eyeColors;
    #endregion

    private Slider slider;

    JsonData actionData;
    JsonData trophyData;
    Sprite[] trophySprites;

    /// <summary>
    /// Bars still animating. The updateBar methods add a bar only if it is not already listed, and
    /// Update removes it once its update returns false.
    /// </summary>
    private List<TrailingBar> trailingBar = new List<TrailingBar>();

    //enemy status
    private SavedCharacterDisplay[] savedCharacterList = new SavedCharacterDisplay[1 + allCount];
    /// <summary>
    /// One Enemy per roster index. It is rebuilt by generateEnemies for a new roster or by
    /// loadEnemies from saved keys.
    /// </summary>
    private Enemy[] enemyList = new Enemy[allCount];
    /// <summary>
    /// 1-based chapter number. setChapter stores the panel index plus one, loadBackground picks the
    /// arena prefab by it, and unlockNextChapter indexes unlockedChapters with it.
    /// </summary>
    private int currentChapterId = 1;
    string[] namesList = new string[allCount];

    //player status
    bool isAlive = true;

    //actions status
    List<Action> actionList = new List<Action>();
    /// <summary>
    /// 21 action slots. Slots 0 to 3 always hold actions 0 to 3, which doAction maps to attack,
    /// block, shout and sleep; the other slots start empty with action ID -1.
    /// </summary>
    SavedAction[] savedActionList = new SavedAction[21];

    /// <summary>
    /// State per chapter: 0 locked, 1 open, 2 finished. In the palace, load() shows 2 through
    /// finishChapter and 1 through unlockChapter, and always forces chapter 0 open.
    /// </summary>
    int[] unlockedChapters = { 1, 0, 0, 0, 0 };
    /// <summary>
    /// Crowd bubbles in registration order. addPublicBubble numbers them from 1, and Update
    /// advances them only while the opponent is not paused.
    /// </summary>
    List<PublicBubble> publicBubbles= new List<PublicBubble>();

    OpponentController opponentController;

    /// <summary>
    /// The button that started the last action, remembered by doAction so that lockAction can lock
    /// it.
    /// </summary>
    PointerListener currentActionButton;

    //check if user can move to action
    bool isAbleToMove = true;

    string currentEnemyName = String.Empty;
    /// <summary>
    /// Action buttons in the order generateActionButtons created them. Position in this list, not
    /// action ID, decides which buttons refreshActionButtons locks.
    /// </summary>
    List<PointerListener> pointerListenerList = new List<PointerListener>();

    /// <summary>
    /// True only after setBossMusic was called with value true. createBoss does that for the five
    /// bosses, but not for critters or for the two second-form index codes.
    /// </summary>
    public bool getIsBoss()
    {
        return isBossFight;
    }

    /// <summary>
    /// IDs start at 1: the count is read after Add, so the first bubble gets 1, the second 2, and
    /// so on.
    /// </summary>
    public void addPublicBubble(PublicBubble publicBubble)
    {
        publicBubbles.Add(publicBubble);
        publicBubble.setID(publicBubbles.Count);
    }

    public void updateHistoryText(String str, String color)
    {
        historyText.update(str, color);
    }

    public void setShop(Shop shop, bool isMagic)
    {
        if(isMagic)
            magicShop = shop;
        else
            this.shop = shop;
    }
    /// <summary>
    /// Each of the three saves runs on its own. A missing inventory or shop only logs, so the
    /// others are still written. save() calls this last.
    /// </summary>
    public void saveInventory()
    {

        if (inv != null)
        {
            inv.saveInventory();
        }
        else
        {
            Debug.Log("ERROR ERROR ERROR SAVING ERROR");
        }
        if (shop != null)
        {
            shop.save();
        }
        else
        {
            Debug.Log("ERROR ERROR ERROR SAVING ERROR");
        }
        if (magicShop != null)
        {
            magicShop.save();
        }
        else
        {
            Debug.Log("ERROR ERROR ERROR SAVING ERROR");
        }

    }
    /// <summary>
    /// Records the boss flag and swaps the music track. With value false, music ID 0 plays
    /// MusicGladiators and any other ID plays MusicBoss0; with value true, ID 0 plays MusicBoss0
    /// and any other ID plays MusicBoss1.
    /// </summary>
    public void setBossMusic(Boolean value,int musicID)
    {
        this.isBossFight = value;

        // Returns only after the boss flag is stored, so turning music off never changes which
        // fight counts as a boss fight.
        if (!Option.musicOn) return;

        if (currentMusicSource != null && currentMusicSource.isPlaying)
            currentMusicSource.Stop();


        if (!value)
        {
            if (musicID == 0)
                currentMusicSource.clip = Resources.Load<AudioClip>("Audio/MusicGladiators");
            else
            {
                currentMusicSource.clip = Resources.Load<AudioClip>("Audio/MusicBoss0");

            }
                
        }
        else
        {
            if (musicID == 0)
                currentMusicSource.clip = Resources.Load<AudioClip>("Audio/MusicBoss0");
            else
                currentMusicSource.clip = Resources.Load<AudioClip>("Audio/MusicBoss1");

        }

        // The source is enabled before Play because Unity will not play a disabled AudioSource.
        currentMusicSource.enabled = true;
        currentMusicSource.Play();
    }


    /// <summary>
    /// Looks up the object tagged GameStatus on every call, so callers that need it often should
    /// keep the result. If no such object exists, FindWithTag returns null and the GetComponent
    /// call throws.
    /// </summary>
    public static GameStatus getGameStatus()
    {
        return GameObject.FindWithTag("GameStatus").GetComponent<GameStatus>();
    }



    /// <summary>
    /// Subscribes this instance to the shared rewarded-video singleton and starts the first
    /// request. OnDestroy removes exactly these handlers.
    /// </summary>
    private void loadAdMobReward()
    {
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;


        // Called when an ad request has successfully loaded.
        this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;

        this.RequestRewardedVideo();
    }

    /// <summary>
    /// Requests the rewarded video under the AdMob rewarded unit constant. The result arrives
    /// through the loaded or failed handlers.
    /// </summary>
    private void RequestRewardedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        this.rewardBasedVideo.LoadAd(request, ADMOB_REWARD);
    }

    /// <summary>
    /// Creates a new interstitial, wires its handlers and starts loading. It runs once at Start and
    /// again after each close, because an interstitial object can be shown only once.
    /// </summary>
    private void loadAdMobVid()
    {
        interstitial = new InterstitialAd(ADMOB_VIDEO);

        // Called when an ad request has successfully loaded.
        this.interstitial.OnAdLoaded += HandleOnAdLoaded;
        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        // Called when an ad is shown.
        this.interstitial.OnAdOpening += HandleOnAdOpened;
        // Called when the ad is closed.
        this.interstitial.OnAdClosed += HandleOnAdClosed;

        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);
    }
    private void HandleOnAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleAdLoaded event received");
    }

    private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    private void HandleOnAdOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleAdOpened event received");
    }


    /// <summary>
    /// Destroys the used interstitial and starts loading the next one, so a later showAd can find
    /// one ready.
    /// </summary>
    private void HandleOnAdClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleAdClosed event received");
        interstitial.Destroy();
        loadAdMobVid();
    }

    /// <summary>
    /// Same replacement as on close: the old interstitial is destroyed and a fresh one is
    /// requested.
    /// </summary>
    private void HandleOnAdLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("HandleAdLeftApplication event received");
        interstitial.Destroy();
        loadAdMobVid();
    }

    private void  destroyAdMobVid()
    {
        interstitial.Destroy();
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoClosed event received");
    }

    /// <summary>
    /// Only this reward event grants the prize. The amount and type sent by the ad are logged, but
    /// rewardPlayer alone decides what is given.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;

        Debug.Log("HandleRewardBasedVideoRewarded event received for "
            + amount.ToString() + " " + type);
        rewardPlayer();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoLeftApplication event received");
    }

    /// <summary>
    /// Shows nothing while ads are off or before the first finished game counted by Trophy.
    /// Otherwise it prefers a loaded AdMob interstitial and falls back to the Unity video
    /// placement.
    /// </summary>
    public void showAd()
    {
        Debug.Log("Show ad " + Option.adsOn);
        if (!Option.adsOn || Trophy.getGameCount()< 1)
            return;
        if (interstitial.IsLoaded())
             interstitial.Show();
        else
            showUnityAd();

    }

    /// <summary>
    /// Always leads to a reward path. With ads off the prize is given directly; otherwise a loaded
    /// AdMob video is shown, or else the Unity rewarded video, which itself rewards directly when
    /// not ready.
    /// </summary>
    public void showReward()
    {
        Debug.Log("Show Reward " + Option.adsOn);
        if (!Option.adsOn)
        {
            rewardPlayer();
            return;
        }

        if (rewardBasedVideo.IsLoaded())
            rewardBasedVideo.Show();
        else
            showUnityRewardAd();

    }

    /// <summary>
    /// Static so it needs no instance. When the placement is not ready it only logs, and nothing is
    /// shown.
    /// </summary>
    public static void showUnityAd()
    {
        if (Advertisement.IsReady(UNITY_VIDEO_AD))
        {
            Advertisement.Show(UNITY_VIDEO_AD);
        }
        else
        {
            Debug.Log("Ad is NOT ready");
        }
    }

    public void forceShowAd()
    {
        
    }

    /// <summary>
    /// Routes the result through AdCallbackhandler. A placement that is not ready rewards at once
    /// instead of failing.
    /// </summary>
    public void showUnityRewardAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;

        if (Advertisement.IsReady(UNITY_REWARD_AD))
        {
            Advertisement.Show(UNITY_REWARD_AD,options);
        }
        else
        {
            rewardPlayer();
        }
    }

    /// <summary>
    /// Only a finished view rewards. Skipped and failed views write a red history line and play the
    /// error sound.
    /// </summary>
    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Finished. Rewarding player...");
                rewardPlayer();
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad Skipped");
                updateHistoryText(getString("could_not_open"), "red");
                playSound("error_sound");
                break;
            case ShowResult.Failed:
                Debug.Log("Ad failed");
                updateHistoryText(getString("ad_failed"), "red");
                playSound("error_sound");
                break;
        }
    }

    /// <summary>
    /// Every user-facing text goes through the translator by code. A null translator throws here.
    /// </summary>
    public String getString(string code)
    {
        return translator.translate(code);
    }

    /// <summary>
    /// Grants one random chest prize: gold or one of several items from the inventory database. It
    /// ends with the woosh sound.
    /// </summary>
    void rewardPlayer()
    {
        Debug.Log("Rewarding player");
        // Rewards apply only on the palace screen, so a reward event arriving in any other scene
        // grants nothing, not even the sound.
        if (scene != "Palace")
            return;


        // The array has 37 entries: value 9 appears 9 times, 0 six times, 1 five times, 2, 4, 5
        // and 8 three times each, 6 and 7 twice, and 3 once. Repeats make a case more likely if
        // the helper picks entries evenly.
        switch (RandomValue.getRandomValueFromArray(new[] { 0,0,0,0, 0,0, 4, 4, 4, 5, 5, 5, 1, 1, 1, 1, 1, 2, 2, 2, 3, 6, 6,7,7,8,8,8,9,9,9,9,9,9,9,9,9 }))
        {
            case 0:
                // The gold prize grows with total luck: luck 2 gives 300 + 20 = 320 gold.
                int value = 300+ getLuck() * 10;
                AddGold(value);
                updateHistoryText(String.Format(getString("chest_gold"), value), "lime");
                playSound("coin");
                break;
            case 1:
                addItemToInventory(133);
                break;

            case 2:
                addItemToInventory(134);
                break;

            case 3:
                addItemToInventory(136);
                break;

            case 4:
                addItemToInventory(96);
                break;

            case 5:
                addItemToInventory(84);
                addItemToInventory(83);
                break;
            case 6:
                addItemToInventory(126);
                addItemToInventory(100);

                break;
            case 7:
                addItemToInventory(163);

                break; 
            case 8:
                addItemToInventory(109);

                break;
            case 9:
                addItemToInventory(162);
                break;

        }


        playSound("woosh");
    }

    /// <summary>
    /// Only the first MAX_BUBBLE_COUNT bubbles cheer. With 5 registered, indices 0 to 2 shout; with
    /// 2 registered, both do.
    /// </summary>
    public void makeBubbles()
    {

        int maxNumber = 0;
        int numberOfBubbles = publicBubbles.Count;
        if (numberOfBubbles > MAX_BUBBLE_COUNT)
            maxNumber = MAX_BUBBLE_COUNT;
        else
            maxNumber = numberOfBubbles;

        for (int i = 0; i < maxNumber; i++)
        {
            publicBubbles[i].showCrowdScream();
        }
    }

    /// <summary>
    /// Same limit as makeBubbles, using the game-over scream.
    /// </summary>
    public void makeBooBubbles()
    {

        int maxNumber = 0;
        int numberOfBubbles = publicBubbles.Count;
        if (numberOfBubbles > MAX_BUBBLE_COUNT)
            maxNumber = MAX_BUBBLE_COUNT;
        else
            maxNumber = numberOfBubbles;

        for (int i = 0; i < maxNumber; i++)
        {
            publicBubbles[i].showGameOverScream();
        }
    }

    /// <summary>
    /// Announces the item by its database name, adds one copy, then marks the item in the returned
    /// slot as discovered. This depends on addItemToInventory returning a valid slot index.
    /// </summary>
    private void addItemToInventory(int id)
    {
        updateHistoryText(string.Format(getString("chest_contained"), inv.fetchItemByID(id).name), "lime");
        int value = inv.addItemToInventory(id,1);
        inv.getInventorySlot(value).GetChild(0).GetComponent<ItemData>().setDiscovered(true);
    }

    public void addCrowdCheer()
    {
        crowdCheer++;
    }

    //LOOT ANIMATOR
    public void prepareLoot()
    {
        isBattleOver = true;
        int goldReward = currentEnemy.getEnemyGold();
        int expReward = currentEnemy.getEnemyExperience();
        // Fewer turns give a higher score: 4 turns gives 100 + 100·√(1/4) = 150, and 1 turn gives
        // 200.
        int trophyScore = (int)(100+100* Mathf.Sqrt(1f/player.getTurnCount()));
        // Critters earn no crowd score. Otherwise each cheer is worth 3 and each turn 1: 5 cheers
        // over 4 turns give 19.
        int crowdScore = isCritter ? 0 : 3*crowdCheer + player.getTurnCount();

        Debug.Log("INITIATE LOOT ANIMATOR!");
        
        lootAnimator.initiate(currentEnemyName, goldReward, crowdScore, expReward);
        Trophy.addToScore(trophyScore+ crowdScore);
        addExperience(expReward);
        // Crowd score is paid out as gold too, and AddGold adds that same amount to the trophy
        // score as well.
        AddGold(goldReward + crowdScore );

    }

    /// <summary>
    /// Writes both the instance maxima and the static bases. Because the statics are shared, this
    /// resets them for every reader. The current values start full, and 3 points are ready to
    /// allocate.
    /// </summary>
    public void setInitialValues()
    {
        //set pointto add at beggining
        pointsToAllocate = 3;
        level = 1;

        health = baseHealth = 50;
        currentHealth = health;

        mana = baseMana = 20;
        currentMana = mana;

        stamina = baseStamina = 20;
        currentStamina = stamina;

        baseAttack = 10;
        baseArmor = 0;
        baseAbility = 1;

        perLevelHealth = 10;
        perLevelMana = 3;
        perLevelStamina = 2;
        perLevelAttack = 0.34f;
        perLevelArmor = 0.25f;
        perLevelAbility = 0.34f;

    }

    public Player getPlayer()
    {
        return player;
    }

    public Player getOpp()
    {
        return opponent;
    }


    /// <summary>
    /// Returns the live array, not a copy, so changes made by the caller reach this object and the
    /// next save.
    /// </summary>
    public int[] getChapters()
    {
        return unlockedChapters;
    }

    /// <summary>
    /// Opens a chapter button: it becomes clickable, gets full white color, and the cover held in
    /// the second child is hidden.
    /// </summary>
    void unlockChapter(int i)
    {

        chapter[i].GetChild(0).GetComponent<Button>().interactable = true;
        chapter[i].GetChild(0).GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f);
        chapter[i].GetChild(1).gameObject.SetActive(false);
    }

    /// <summary>
    /// Marks a chapter done: the button stops responding and the cover is shown together with its
    /// second child.
    /// </summary>
    void finishChapter(int i)
    {
        chapter[i].GetChild(0).GetComponent<Button>().interactable = false;
        chapter[i].GetChild(1).gameObject.SetActive(true);
        chapter[i].GetChild(1).GetChild(1).gameObject.SetActive(true);
    }

    /// <summary>
    /// Closes the current chapter (state 2) and opens the next one (state 1). It does nothing once
    /// currentChapterId reaches 5, the last entry. Example: chapter 2 sets index 1 to 2 and index 2
    /// to 1.
    /// </summary>
    void unlockNextChapter()
    {
        if (currentChapterId == unlockedChapters.Length) return;
        unlockedChapters[currentChapterId - 1] = 2;
        unlockedChapters[currentChapterId] = 1;
    }

    void unlockAllChapters()
    {
        for (int i = 0; i < chapter.Length; i++)
        {
            unlockChapter(i);
        }
    }

    /// <summary>
    /// Takes the 0-based panel index. The list panel uses it as given, while currentChapterId
    /// stores it as 1-based.
    /// </summary>
    public void setChapter(int i)
    {
        enemySlotPanel.showEnemyList(i);
        currentChapterId = i + 1;
    }

    /// <summary>
    /// Starting attributes by class. The default branch covers Mage and any other string, including
    /// a class that has not been set yet.
    /// </summary>
    void initiateAttributes()
    {
        switch (playerClass)
        {
            case "Warrior":
                //add 5 STR 3 AGI 1 INT 1 LUCK.
                strength = 5;
                agility = 3;
                intellect = 1;
                luck = 1;
                break;
            case "Rogue":
                //add 2 STR 5 AGI 2 INT 1 LUCK.
                strength = 2;
                agility = 5;
                intellect = 2;
                luck = 1;
                break;
            default:
                //1 STR, 2 AGI, 5 INT, 2 LUCK.
                strength = 1;
                agility = 2;
                intellect = 5;
                luck = 2;
                break;
        }
    }

    /// <summary>
    /// Clears every bonus and seeds the chance stats at luck / 2. It then re-adds the bonuses of
    /// enabled action buttons through getActionStats, so passive actions count like gear.
    /// </summary>
    public void resetItemStats()
    {
        resetEnchantments();
        adderHealth = adderMana = adderStamina = adderArmor = adderAttack = adderAbility = 0;
        magicArmorAdder = adderStrength = adderAgility = adderIntellect = adderLuck = 0;
        chanceToLifeSteal = chanceToMiss = 0;
        chanceToResist = chanceToBounce = chanceToEvade = chanceToStun = chanceToCrit = chanceToBleed = luck / 2;

        getActionStats();
    }

    /// <summary>
    /// Adds one item's bonuses to the running adders. A null item is ignored, so callers can pass
    /// empty slots.
    /// </summary>
    public void updateItemStats(ItemStats itemStats)
    {
        if (itemStats == null) return;
        adderHealth += itemStats.hp;
        adderMana += itemStats.mp;
        adderStamina += itemStats.sp;

        adderArmor += itemStats.def;
        adderAttack += itemStats.dmg;
        adderAbility += itemStats.ability;

        adderStrength += itemStats.strength;
        adderAgility += itemStats.agility;
        adderIntellect += itemStats.intellect;
        adderLuck += itemStats.luck;

 
        chanceToMiss += itemStats.miss;
        chanceToCrit += itemStats.crit;

        chanceToBleed += itemStats.bleed;
        chanceToStun += itemStats.stun;

        magicArmorAdder += itemStats.bounce;

        chanceToEvade += itemStats.evade;
        chanceToLifeSteal += itemStats.lifesteal;
        chanceToResist += itemStats.resistance;


        // The caps are applied after every item, so a total over the cap stays at the cap even
        // when a later item adds less.
        chanceToCrit = setToCap(chanceToCrit,75);
        chanceToEvade = setToCap(chanceToEvade, 75);
        chanceToStun = setToCap(chanceToStun, 50);

        // Only the last weapon and the last armor passed in keep their enchantment; earlier ones
        // are overwritten.
        if (itemStats.isWeapon)
            enchantmentWeapon = itemStats.enchantment;
        else if (itemStats.isArmor)
            enchantmentArmor = itemStats.enchantment;
    }

    /// <summary>
    /// Limits only from above: (80, 75) gives 75 and (-5, 75) gives -5.
    /// </summary>
    public static int setToCap(int value, int cap)
    {
        if (value > cap)
            value = cap;
        return value;
    }

    /// <summary>
    /// Marks the current opponent as just defeated. loadLastWin reads this once when the palace
    /// loads.
    /// </summary>
    public void saveWin()
    {
        PlayerPrefs.SetInt("lastOpp", currentOpponentIndex);
    }

    /// <summary>
    /// Handles a win brought back from battle: it counts toward the ad rhythm, and beating a boss
    /// index also shows an ad. The default of -1 means there is nothing to handle.
    /// </summary>
    void loadLastWin()
    {
        currentOpponentIndex = PlayerPrefs.GetInt("lastOpp", -1);
        if (currentOpponentIndex != -1) {
            Debug.Log("You just defeated " + currentOpponentIndex + " " + enemyList[currentOpponentIndex].enemyName);
            adCount++;
            for (int i = 0; i < bossID.Length; i++)
            {
                if (currentOpponentIndex == bossID[i])
                {
                    showAd();
                    break;
                }
            }
            if (adCount >= 6)
            {
                showAd();
                adCount = 0;
            }
            // Cleared so that the same win is counted only once, even if the palace loads again.
            PlayerPrefs.SetInt("lastOpp", -1);
        }
    }

    /// <summary>
    /// With no opponent recorded (-1) it returns a fixed phrase instead of indexing the list.
    /// </summary>
    public string getLastEnemyName()
    {
        if (currentOpponentIndex == -1)
            return "a strong gladiator";
        else
            return enemyList[currentOpponentIndex].enemyName;
    }

    public int getCurrentOpponentIndex()
    {
        return currentOpponentIndex;
    }

    public void resetEnchantments()
    {
        enchantmentWeapon = null;
        enchantmentArmor = null;
    }

    /// <summary>
    /// Order matters: enchantments go to the player first, armor enchantments are applied, then
    /// stats are rebuilt and redrawn from the updated adders.
    /// </summary>
    public void refreshItemStats()
    {
        player.setEnchantments(enchantmentWeapon, enchantmentArmor);
        player.applyEnchantmentArmor();
        updateStats();
        updateTextStats();
    }

    /// <summary>
    /// Loads every prefab in the folder in the order Resources returns them. createBoss picks
    /// critters by position in this array.
    /// </summary>
    void getCritterPrefabs()
    {
        critterPrefab =  Resources.LoadAll<GameObject>("Sprites/critters/critterPrefab");


    }

    /// <summary>
    /// Each class branch returns the same static per-level value, cast to int. With the defaults
    /// set in setInitialValues (10, 3, 2) nothing is lost to truncation. Any key other than health
    /// or mana gives stamina.
    /// </summary>
    public static int getPerLevelAdder(string healthOrmanaOrstamina, String yourClass)
    {
        switch (yourClass)
        {
            case "Warrior":

                switch (healthOrmanaOrstamina)
                {
                    case "health":
                        return (int)perLevelHealth;
                    case "mana":
                        return (int)perLevelMana;
                    default:
                        return (int)perLevelStamina;
                }

            case "Rogue":

                switch (healthOrmanaOrstamina)
                {
                    case "health":
                        return (int)perLevelHealth;
                    case "mana":
                        return (int)perLevelMana;
                    default:
                        return (int)perLevelStamina;
                }

            default:

                switch (healthOrmanaOrstamina)
                {
                    case "health":
                        return (int)perLevelHealth;
                    case "mana":
                        return (int)perLevelMana;
                    default:
                        return (int)perLevelStamina;
                }
        }
    }

    void initiateStats()
    {
        // These locals hide the static fields of the same names inside this method. For a level-1
        // Warrior (STR 5), health = 50 + 5·10 + 10·1 = 110 before gear.
        int perLevelHealth = getPerLevelAdder("health", playerClass);
        int perLevelMana = getPerLevelAdder("mana", playerClass);
        int perLevelStamina = getPerLevelAdder("stamina", playerClass);

        //initialize stats
        health = baseHealth + getStrength() * perLevelHealth + perLevelHealth * level + adderHealth;

        // Mana and stamina use intellect and agility with no level term: a Warrior with INT 1 gets
        // 20 + 3 = 23 mana, and with AGI 3 gets 20 + 6 = 26 stamina.
        mana = baseMana + getIntellect() * perLevelMana + adderMana;
        stamina = baseStamina + getAgility() * perLevelStamina + adderStamina;

        if (stamina > maxStamina)
            stamina = maxStamina;

        // Attack and armor use the static float per-level values: STR 5 gives 10 + 1.7 = 11.7
        // attack, and AGI 3 gives 0.75 armor.
        attack = baseAttack + getStrength() * perLevelAttack + adderAttack;
        armor = baseArmor + getAgility() * perLevelArmor + adderArmor;
        magicArmor = getIntellect() + magicArmorAdder;

        // Ability is a tier from intellect plus ability gear: totals up to 3 give 1, 4–9 give 2,
        // 10–18 give 3, 19–24 give 4, and above 24 give 5. A Mage starting with INT 5 gets 2.
        int tempAbility = (int)(getIntellect() + adderAbility);
        if (tempAbility > 24)
            ability = 5;
        else if (tempAbility > 18)
            ability = 4;
        else if (tempAbility > 9)
            ability = 3;
        else if (tempAbility > 3)
            ability = 2;
        else
            ability = 1;

    }

    /// <summary>
    /// Rolls between two thirds of attack and full attack, since the int Range excludes its
    /// maximum: attack 11.7 gives Range(7, 12), so 7 to 11.
    /// </summary>
    public int getDamage()
    {
        return (UnityEngine.Random.Range((int)((attack* 2/ 3)), (int)attack + 1));
    }


    public int getArmor()
    {
        return (int)armor;
    }


    /// <summary>
    /// Total values include gear. The getBase methods below return the allocated value alone.
    /// </summary>
    public int getStrength()
    {
        return strength + adderStrength;
    }


    public int getAgility()
    {
        return agility + adderAgility;
    }


    public int getIntellect()
    {
        return intellect + adderIntellect;
    }


    public int getLuck()
    {
        return luck + adderLuck;
    }


    public int getBaseStrength()
    {
        return strength;
    }


    public int getBaseAgility()
    {
        return agility;
    }


    public int getBaseIntellect()
    {
        return intellect;
    }

    /// <summary>
    /// Same two-thirds-to-full rule as getDamage, using the current opponent's attack truncated to
    /// int first.
    /// </summary>
    public int getOpponentDamage()
    {

        int attack = (int)enemyList[currentOpponentIndex].attack;
        return UnityEngine.Random.Range(attack * 2 / 3, attack + 1);
    }

    public int getOpponentArmor()
    {
        return (int) enemyList[currentOpponentIndex].armor;
    }

    public bool getIsFrozen()
    {
        return player.getIsFrozen();
    }

    /// <summary>
    /// Kills the current enemy and opens whatever follows it. Last regular opponents open their
    /// chapter's boss, bosses open the next chapter's first opponent, the last boss ends the game,
    /// and critters open nothing.
    /// </summary>
    public void unlockNextOpponent()
    {
        
        currentEnemy.kill();

        // The last regular opponent of chapters 1 to 5 (indices 8, 20, 32, 47, 62) opens that
        // chapter's boss, indices 64 to 68.
        if ((currentOpponentIndex) == (chapterCount[0] - 1))
        {
            enemyList[bossID[0]].unlock();
        }
        else if ((currentOpponentIndex) == (chapterCount[0] + chapterCount[1] - 1))
        {
            enemyList[bossID[1]].unlock();
        }
        else if ((currentOpponentIndex) == (chapterCount[0] + chapterCount[1] + chapterCount[2] - 1))
        {
            enemyList[bossID[2]].unlock();
        }
        else if ((currentOpponentIndex) == (chapterCount[0] + chapterCount[1] + chapterCount[2] + chapterCount[3] - 1))
        {
            enemyList[bossID[3]].unlock();
        }
        else if ((currentOpponentIndex) == (chapterCount[0] + chapterCount[1] + chapterCount[2] + chapterCount[3] + chapterCount[4] - 1))
        {
            enemyList[bossID[4]].unlock();
        }
        else if ((currentOpponentIndex) == bossID[0])
        {
            // Beating boss 64 opens index 9, the first opponent of chapter 2, and marks the
            // chapter finished. Bosses 65 to 67 do the same for indices 21, 33 and 48.
            enemyList[chapterCount[0]].unlock();
            unlockNextChapter();
        }
        else if ((currentOpponentIndex) == bossID[1])
        {
            enemyList[chapterCount[0] + chapterCount[1]].unlock();
            unlockNextChapter();
        }

        else if ((currentOpponentIndex) == bossID[2])
        {
            enemyList[chapterCount[0] + chapterCount[1] + chapterCount[2]].unlock();
            unlockNextChapter();
        }
        else if ((currentOpponentIndex) == bossID[3])
        {
            enemyList[chapterCount[0] + chapterCount[1] + chapterCount[2] + chapterCount[3]].unlock();
            unlockNextChapter();
        }
        else if ((currentOpponentIndex) == bossID[4])
        {
            // The fifth boss finishes the game. It opens nothing further and shows the finished
            // screen.
            Debug.Log("-----------------------------------------GAME WON!!!-----------------------------------------");
            gameIsFinished = true;
            setGameFinishedScreen();
        }
        else if ((currentOpponentIndex) >= critterID[0] &&( currentOpponentIndex) <= critterID[critterID.Length-1])
        {//Don't do anything
        }
        else
        {
            // Any other regular opponent opens the next index: beating index 3 unlocks index 4.
            Debug.Log("Unlock Opponent:" + (currentOpponentIndex + 1));

            enemyList[currentOpponentIndex + 1].unlock();
        }

    }

    /// <summary>
    /// The class's main attribute, weighted by class: a Rogue with AGI 10 gives 9 and a Mage with
    /// INT 10 gives 8. An unknown class gives 0.
    /// </summary>
    private float getMainAttribute()
    {
        switch (playerClass)
        {
            case "Warrior":
                return getStrength();
            case "Rogue":
                return getAgility() *0.9f;
            case "Mage":
                return getIntellect() * 0.8f;
                

        }

        return 0;
    }


    //updates ALL status
    private void updateStats()
    {


        // The old maxima are kept so the current values can be scaled. If health goes from 110 to
        // 120, a current value of 55 becomes 60 and the bar stays half full.
        float healthBefore = health;
        float manaBefore = mana;
        float staminaBefore = stamina;



        initiateStats();
        if(scene=="Palace")
            abilityPanel.unlearnLast();
        currentHealth *= health / healthBefore;
        currentMana *= mana / manaBefore;
        currentStamina *=  stamina/ staminaBefore;


    }

    //update status from action
    void getActionStats()
    {
        // Only enabled buttons count. Each button's action ID indexes actionList, and its stats go
        // through the same updateItemStats path as gear, so the same caps apply.
        for (int i=0;i<pointerListenerList.Count;i++)
        {
            if (pointerListenerList[i].enabled)
                updateItemStats(actionList[pointerListenerList[i].id].getActionStats());
        }
    }

    /// <summary>
    /// Saves the class, progress, base attributes, maxima and current values. Gear adders are not
    /// saved; they are rebuilt from equipment.
    /// </summary>
    void saveStats()
    {
        PlayerPrefs.SetString("strClass", playerClass);

        PlayerPrefs.SetInt("level", level);
        PlayerPrefs.SetInt("exp", experience);
        PlayerPrefs.SetInt("pts", pointsToAllocate);

        PlayerPrefs.SetInt("str", strength);
        PlayerPrefs.SetInt("agi", agility);
        PlayerPrefs.SetInt("int", intellect);
        PlayerPrefs.SetInt("luck", luck);

        PlayerPrefs.SetFloat("tHP", health);
        PlayerPrefs.SetFloat("tMP", mana);
        PlayerPrefs.SetFloat("tSP", stamina);

        PlayerPrefs.SetFloat("cHP", currentHealth);
        PlayerPrefs.SetFloat("cMP", currentMana);
        PlayerPrefs.SetFloat("cSP", currentStamina);
    }

    /// <summary>
    /// Runs after loadActions inside load(), so this class fix to slot 2 overrides whatever was
    /// saved there. Mage gets action 30, Rogue gets 29, and others keep action 2 as set by
    /// loadActions.
    /// </summary>
    void loadStats()
    {
        playerClass = PlayerPrefs.GetString("strClass");

        switch (playerClass)
        {
            case "Mage":
                savedActionList[2].initiate(2, 0, 30);
                break;

            case "Rogue":
                savedActionList[2].initiate(2, 0, 29);
                break;
        }

        // Defaults apply only when a key is missing: level 1 and 3 points. Attributes and
        // experience fall back to 0.
        level = PlayerPrefs.GetInt("level", 1);
        experience = PlayerPrefs.GetInt("exp");
        pointsToAllocate = PlayerPrefs.GetInt("pts", 3);


        strength = PlayerPrefs.GetInt("str");
        agility = PlayerPrefs.GetInt("agi");
        intellect = PlayerPrefs.GetInt("int");
        luck = PlayerPrefs.GetInt("luck");

        // Maxima and current values come back as saved rather than recomputed, so they stay as
        // they were until something calls updateStats.
        health = PlayerPrefs.GetFloat("tHP");
        mana = PlayerPrefs.GetFloat("tMP");
        stamina = PlayerPrefs.GetFloat("tSP");

        currentHealth = PlayerPrefs.GetFloat("cHP");
        currentMana = PlayerPrefs.GetFloat("cMP");
        currentStamina = PlayerPrefs.GetFloat("cSP");
    }

    void OnDestroy()
    {
        // The rewarded video is one shared instance: this scene's handlers leave with it.
        RewardBasedVideoAd.Instance.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
        RewardBasedVideoAd.Instance.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
        RewardBasedVideoAd.Instance.OnAdOpening -= this.HandleRewardBasedVideoOpened;
        RewardBasedVideoAd.Instance.OnAdStarted -= this.HandleRewardBasedVideoStarted;
        RewardBasedVideoAd.Instance.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
        RewardBasedVideoAd.Instance.OnAdClosed -= this.HandleRewardBasedVideoClosed;
        RewardBasedVideoAd.Instance.OnAdLeavingApplication -= this.HandleRewardBasedVideoLeftApplication;
        // These static lists outlive the scene. Clearing them drops references to objects that are
        // destroyed along with it.
        SplashEffect.splashEffectList.Clear();
        Missile.missileList.Clear();
        objectsInQueueList.Clear();
        // Unapplied points are refunded before save(), so the saved attributes never include a
        // pending allocation.
        resetAttributesOnDestroy();
        save();
        // Cleared only after saving, because the next scene's Awake appends one trophy per data
        // entry. Without this, the static list would collect duplicates.
        trophyList.Clear();
        // Writes all keys set above to disk instead of waiting for the application to quit.
        PlayerPrefs.Save();
    }




    void Awake()
    {
        // The static click source lets the static playClick work from anywhere without an
        // instance.
        clickSource = clickAudioSource;
        canPlayClick = false;
        Option.loadOptions();
        if (options != null)
            options.signIn();
        // Stops the device from dimming or sleeping while a scene with this object is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
        Debug.Log("VERSION:"+Application.version);

        getLevelCategory(0);
        // Bosses take the indices right after the regular opponents: 64, 65, 66, 67, 68.
        for (int i = 0; i < bossCount; i++)
        {
            bossID[i] = enemyCount + i;
        }


        // Critters follow the bosses: 69 to 76.
        for (int i = 0; i < critterCount; i++)
        {
            critterID[i] = enemyCount + bossCount + i;
        }

        getCritterPrefabs();

        Debug.Log("AWAKE GAMESTATUS");

        // Loaded in Awake because Start's initiateSavedActionList builds SavedAction objects from
        // this sprite sheet.
        actionSpriteList = Resources.LoadAll<Sprite>("Sprites/action_icons");
        trophySprites = Resources.LoadAll<Sprite>("Sprites/trophies");
        if (inventory != null)
        {
            inv = inventory.GetComponent<Transform>().GetComponent<Inventory>();
        }

        clickSound = (AudioClip)Resources.Load("Audio/click");
        // Entering battle clears the last-win marker, so loadLastWin in the palace sees only a win
        // saved during this battle through saveWin.
        if (scene == "BattleScene")
            PlayerPrefs.SetInt("lastOpp", -1);

        
        // Appends to the static trophyList every time a scene wakes. OnDestroy clears the list to
        // keep one set.
        generateActionsAndTrophies();


    }

    void enableCrowdSound()
    {
        // Crowd noise plays only with sound on. The source is enabled before playing, for the same
        // reason as the music.
        if (Option.soundOn)
        {
            crowdAudioSource.enabled = true;
            crowdAudioSource.Play();
        }
    }

    /// <summary>
    /// Battle always switches to the gladiator track. Other scenes resume whatever clip the source
    /// already has.
    /// </summary>
    void setUpSound()
    {
        if (scene == "BattleScene")
        {
            
            if (Option.musicOn)
            {
                currentMusicSource.clip = Resources.Load<AudioClip>("Audio/MusicGladiators");

                currentMusicSource.enabled = true;
                currentMusicSource.Play();
                

            }

        }
        else
        {
            if (Option.musicOn)
            {
                currentMusicSource.enabled = true;
                currentMusicSource.Play();
            }
        }
    }

    /// <summary>
    /// Builds a default Play Games configuration, makes it the active social platform, then signs
    /// in. The Option instance receives the result.
    /// </summary>
    public void setupGooglePlay(Option option)
    {
        // Activate the Google Play Games platform
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
            .Build();
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        GooglePlayGames.PlayGamesPlatform.Activate();
        SignIn(option);
    }


    /// <summary>
    /// Starts user sign-in process.
    /// </summary>
    void SignIn(Option option)
    {
        // The callback passes success or failure to the options screen together with a short
        // status word.
        Social.localUser.Authenticate((success) =>
        {
            if (success)
            {
                Debug.Log("Authentication successful");
                option.setSignIn(true,"pass");
            }
            else
            {
                Debug.Log("Authentication failed");
                option.setSignIn(false, "failed");
            }
        });

    }

    /// <summary>
    /// Signs out from Google Play Games platform.
    /// </summary>
    public void SignOut()
    {
        ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
            
    }

    /// <summary>
    /// Does nothing unless the player is signed in. It matches the name against the public field
    /// names of GPGSIds and reports 100% progress with that field's value as the code.
    /// </summary>
    public void UnlockAchievement(string achievementName)
    {

        Debug.Log("Try unlock: "+achievementName);
        if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated()) return; 
        string code = string.Empty;

        System.Reflection.FieldInfo[] fields = typeof(GPGSIds).GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            if (fields[i].Name == achievementName)
            {
                code = fields[i].GetValue(null).ToString();
                break;
            }
        }
        if (code == string.Empty)
        {
            Debug.Log("COULD NOT FIND :" + achievementName);
        }
        Social.ReportProgress(code, 100.0f, (bool sucess) =>
        {
        });

    }

    /// <summary>
    /// Reports directly with the name used as the achievement ID and logs the outcome. There is no
    /// sign-in check.
    /// </summary>
    public void UnlockAchievementGameCenter(string achievementName)
    {
        Social.ReportProgress(achievementName, 100.0f, (bool result) => {
            Debug.Log(result ? "Reported achievement" : "Failed to report achievement");
        });
    }

    /// <summary>
    /// Ignored when not signed in. The platform adds the given steps to an incremental achievement.
    /// </summary>
    public void IncrementAchievement(string id, int stepsToIncrement)
    {
        if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated()) return;

        GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(id, stepsToIncrement, (bool success) =>
        {
        });
    }


    public void ShowAchievementsUI()
    {
        playClick();
        Social.ShowAchievementsUI();
    }



    /// <summary>
    /// -1 when not signed in, otherwise 0. No score is fetched here.
    /// </summary>
    public int getLeaderboardScore()
    {
        if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
            return -1;

        return 0;
    }

    /// <summary>
    /// Skipped in test mode and when not signed in. The leaderboard code is found by reflection,
    /// the same way as in UnlockAchievement.
    /// </summary>
    public void AddScoreToLeaderboard(long score)
    {
        if (Option.testMode) return;

        if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
        {
            return;
        }

        string code = string.Empty;

        System.Reflection.FieldInfo[] fields = typeof(GPGSIds).GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            if (fields[i].Name == LEADERBOARDS_ANDROID)
            {
                code = fields[i].GetValue(null).ToString();
                break;
            }
        }
        if (code == string.Empty)
        {
            Debug.Log("COULD NOT FIND :" + LEADERBOARDS_ANDROID);
        }
        Social.ReportScore(score, code, (bool success) =>
        {
        });
    }

    public void ShowLeaderboardUI()
    {
        playClick();
        if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
        {
            return;
        }
        Social.ShowLeaderboardUI();
    }

    // Use this for initialization
    void Start()
    {
        // Order matters here. Sprites and colors must exist before generateCharacterDisplays.
        // Defaults run before load() so that saved values overwrite them. load() must finish
        // before the scene branch reads currentOpponentIndex, currentChapterId and
        // pointsToAllocate.
        Application.targetFrameRate =  60;
        loadAdMobVid();
        loadAdMobReward();
        Input.multiTouchEnabled = false;
        Advertisement.Initialize(GAME_ID);

        // Test mode opens every chapter button, whatever the saved states are.
        if (Option.testMode)
            unlockAllChapters();

        // Each color string is parsed by getColor. The table order defines the color IDs that the
        // character displays use.
        hairColors = new Color[] { getColor(black), getColor(red), getColor(blue), getColor(green), getColor(brown), getColor(blonde), getColor(white), getColor(pink) };

        eyeColors = new Color[] { getColor(black), getColor(eyesBlue), getColor(eyesGreen), getColor(eyesBrown), getColor(red), getColor(white) };
        loadEquipmentSprites();
        initiateSavedActionList();
        setInitialValues();
        initiateAttributes();
        initiateStats();
        updateTextStats();
        loadSprites();
        generateCharacterDisplays();
        loadCharacterDisplay();

        // Overwrites the defaults above with saved data, including the opponent index and chapter
        // used just below.
        load();
        if (scene == "BattleScene")
        {
            #region MasterScene
            // The arena prefab depends on the chapter loaded above, and it provides the camera
            // controller used for the rest of the battle.
            loadBackground();

            if (Player != null)
            {
                player = Player.GetComponent<Transform>().GetComponent<Player>();
            }

            // Passive effects are applied before either fighter or the action buttons are set up.
            player.applyPassive();
            
            if (Opponent != null)
            {
                opponent = Opponent.GetComponent<Transform>().GetComponent<Player>();
                // The opponent is given this object directly instead of looking it up by tag.
                opponent.gameStatus = this;
            }

            characterBuilderPlayer.setUpReference(savedCharacterList[0]);

            // Regular opponents (below 64) use their saved look from display slot index + 1.
            // Bosses and critters skip this and use a prefab instead.
            if (currentOpponentIndex < enemyCount)
            {
                characterBuilderOpponent.setUpReference(savedCharacterList[currentOpponentIndex + 1]);
                setEnemy(currentOpponentIndex);
                characterBuilderOpponent.updateSize();

                // Chapters 4 to 6 (index 33 and above) ask for music ID 1 and earlier chapters for
                // ID 0, which setBossMusic turns into MusicBoss0 or MusicGladiators.
                if (currentOpponentIndex >= chapterCount[0] + chapterCount[1] + chapterCount[2])
                    setBossMusic(false, 1);
                else
                    setBossMusic(false, 0);

                enableCrowdSound();

            }
            else
            {
                // Bosses and critters start the scene's own music first; createBoss may then
                // replace it with boss music.
                setUpSound();
                setEnemy(currentOpponentIndex);
                //BOSS FIGHT. ONLY ONE CHARACTER
                createBoss(currentOpponentIndex);
            }

            // The buttons are created after the opponent is configured, and both sides' bars are
            // then filled from the loaded values.
            generateActionButtons();


            updateBarHP(0);
            updateBarMP(0);
            updateBarSP(0);

            updateBarHP(1);
            updateBarMP(1);
            updateBarSP(1);

            #endregion
            characterBuilderPlayer.updateSize();
        }
        else if (scene == "Palace")
        {
            
            setUpSound();

            player = Player.GetComponent<Transform>().GetComponent<Player>();
            characterBuilderPlayer.setUpReference(savedCharacterList[0]);

            // With no points left, the allocation buttons start hidden.
            if (pointsToAllocate == 0)
            {
                setAttributesActive(false);
            }

            checkArrow();

            updateBarHP(0);
            updateBarMP(0);
            updateBarSP(0);
            // Turned on and then off in the same frame, so the panel ends hidden but has gone
            // through its activation once.
            abilityPanelObj.SetActive(true);
            abilityPanelObj.SetActive(false);

            characterBuilderPlayer.updateSize();


            // A large positive amount refills stamina, since updateStamina clamps it at the
            // maximum.
            updateStamina(1000);
        }
        else
        {
            setUpSound();

            // Any other scene builds a fresh roster and names only when no character displays were
            // ever saved.
            if (!characterDisplayCreated)
            {
                Debug.Log("---------------------------- GENERATE OPPONENTS ----------------------------");
                generateEnemies();
                readFile();

            }

            // A pending restart wipes the save and rebuilds everything here, before names and
            // sprites are refreshed.
            bool wasReset = checkGameReset();

            // Without a restart, names are drawn again from the names file. Both builders are
            // marked not initialised so that updateSprites below rebuilds them.
            if (!wasReset)
            {
                if(characterBuilderPlayer != null)
                    characterBuilderPlayer.isInitiated = false;
                if (characterBuilderPlayerImage != null)
                    characterBuilderPlayerImage.isInitiated = false;
                readFile();
            }
            if(characterBuilderPlayer != null)
				characterBuilderPlayer.updateSprites();
            
            if(characterBuilderPlayerImage != null)
                characterBuilderPlayerImage.updateSprites();
        }
    }

    public void startFight()
    {
        if (scene == "BattleScene")
        {
            player.setEnemy();
        }
    }

    /// <summary>
    /// Hunger never goes below zero: 30 minus a meal of 50 gives 0. The player then rechecks its
    /// hunger state.
    /// </summary>
    public void eat(int val)
    {
        hunger -= val;
        if (hunger < 0) hunger = 0;
        player.checkForHunger(true);
    }

    public int getHunger()
    {
        return hunger;
    }

    public void setHunger(int val)
    {
        hunger = val;
    }

    public void updateHunger(int val)
    {
        hunger += val;
    }

    /// <summary>
    /// getRecovering reads and clears its flag, so the full heal happens once per flagged return to
    /// the palace.
    /// </summary>
    public void startPalaceScene()
    {
        if(player!=null)
            player.checkForHunger(true);



        if(getRecovering())
        {
            updateHealth(1000);
            updateMana(1000);
        }

        if(newLevel)
        {
            shakeCameraVertical();
            player.createLevelUpEffect();
        }
    }

    public void updateWeapon()
    {
        inv.updateWeapon();
    }

    public void updateArmor()
    {
        inv.updateArmor();
    }

    public SavedAction[] getSavedActionList()
    {
        return savedActionList;
    }

    public void setAbilityPanel(AbilityPanel ab)
    {
        abilityPanel = ab;
    }

    public int getCritterId()
    {
        return critterArrayIndex;
    }

    public void setCritterIndex(int critterArrayIndex)
    {
        this.critterArrayIndex = critterArrayIndex;
    }

    /// <summary>
    /// Chance is 70 plus luck and agility: luck 1 and agility 3 give 74%, and at 30 combined it
    /// always succeeds. A failed attempt costs the player's turn.
    /// </summary>
    public bool tryToEscape()
    {
        int escapeChance = 70 + getLuck() + getAgility();
        bool escaped = UnityEngine.Random.Range(0, 100) < escapeChance;
        if (escaped)
        {
            updateHistoryText(getString("run_away"), "yellow");
        }
        else
        {
            updateHistoryText(getString("run_away_fail"), "red");
            player.finishTurn();
        }
        return escaped;
    }

    /// <summary>
    /// Replaces the normal opponent sprite with the boss or critter prefab for this index. It sets
    /// the portrait, music, crowd and lighting, then ties the prefab to the opponent Player.
    /// </summary>
    public Boss createBoss(int currentOpponentIndex)
    {
        GameObject basePrefab = null;
        Debug.Log("CREATING BOSS:" + currentOpponentIndex);

        // The normal opponent sprite is detached and hidden so the boss prefab can take its place
        // as the first child.
        Transform enemyTransform = this.Opponent.GetComponent<Transform>().GetChild(0);
        opponent.removeEffects();
        enemyTransform.parent = null;
        enemyTransform.gameObject.SetActive(false);
        if (currentOpponentIndex == bossID[0])
        {
            basePrefab = Instantiate(bossPrefab1);
            faceID = 0;
            setBossMusic(true,0);
            enableCrowdSound();
        }
        else if ((currentOpponentIndex) == (bossID[1]))
        {
            basePrefab = Instantiate(bossPrefab2);
            faceID = 1;
            setBossMusic(true, 0);
            enableCrowdSound();
        }
        else if ((currentOpponentIndex) == (bossID[2]))
        {
            basePrefab = Instantiate(bossPrefab3A);
            faceID = 2;
            setBossMusic(true, 0);
            enableCrowdSound();
        }

        else if ((currentOpponentIndex) == (bossID[2]*10+1))
        {
           // Index bossID[2] × 10 + 1 (661 with these counts) is a separate code for this boss's
           // second prefab. It changes no music, so the current track keeps playing.
           basePrefab = Instantiate(bossPrefab3);
            faceID = 3;
        }

        else if ((currentOpponentIndex) == (bossID[3]))
        {
            basePrefab = Instantiate(bossPrefab4);
            faceID = 10;
            setBossMusic(true, 0);
            enableCrowdSound();
        }

        else if ((currentOpponentIndex) == (bossID[4]))
        {
            // The final boss hides and silences the crowd, then refreshes the enemy, before its
            // second form arrives.
            basePrefab = Instantiate(bossPrefab5A);
            faceID = 11;
            setBossMusic(true, 1);
            enableCrowdSound();
            cameraController.hideCrowd();
            crowdAudioSource.enabled = false;
            currentEnemy.refresh();
        }
        else if ((currentOpponentIndex) == (bossID[4] * 10 + 1))
        {
            // Code bossID[4] × 10 + 1 (681) is the final boss's second form. The enemy transforms,
            // and a large heal brings it to its capped maximum.
            basePrefab = Instantiate(bossPrefab5);
            faceID = 14;
            currentEnemy.transformDemonus();
            currentEnemy.updateHealth(1000);
        }

        //Critters Bosses
        else if ((currentOpponentIndex) == (critterID[0]))
        {
            // Critter fights happen at night and set isCritter, which zeroes the crowd score in
            // prepareLoot. The first three critter IDs use prefabs 0, 2 and 1, and the remaining
            // ones match their position.
            basePrefab = Instantiate(critterPrefab[0]);
            faceID = 7;
            cameraController.makeNight();
            crowdAudioSource.enabled = false;
            currentEnemy.refresh();
            setBossMusic(false, 0);
            isCritter = true;
        }
        else if ((currentOpponentIndex) == (critterID[1]))
        {
            basePrefab = Instantiate(critterPrefab[2]);
            faceID = 6;
            cameraController.makeNight();
            crowdAudioSource.enabled = false;
            currentEnemy.refresh();
            setBossMusic(false, 0);
            isCritter = true;
        }
        else if ((currentOpponentIndex) == (critterID[2]))
        {
            basePrefab = Instantiate(critterPrefab[1]);
            faceID = 5;
            cameraController.makeNight();
            crowdAudioSource.enabled = false;
            currentEnemy.refresh();
            setBossMusic(false, 0);
            isCritter = true;
        }
        else if ((currentOpponentIndex) == (critterID[3]))
        {
            // Critters 3 and 4 leave the crowd audio as it is, unlike the other critters.
            basePrefab = Instantiate(critterPrefab[3]);
            faceID = 8;
            cameraController.makeNight();
            currentEnemy.refresh();
            setBossMusic(false, 0);
            isCritter = true;
        }
        else if ((currentOpponentIndex) == (critterID[4]))
        {
            basePrefab = Instantiate(critterPrefab[4]);
            faceID = 9;
            cameraController.makeNight();
            currentEnemy.refresh();
            setBossMusic(false, 0);
            isCritter = true;
        }
        else if ((currentOpponentIndex) == (critterID[5]))
        {
            basePrefab = Instantiate(critterPrefab[5]);
            faceID = 15;
            cameraController.makeNight();
            crowdAudioSource.enabled = false;
            currentEnemy.refresh();
            setBossMusic(false, 0);
            isCritter = true;
        }
        else if ((currentOpponentIndex) == (critterID[6]))
        {
            basePrefab = Instantiate(critterPrefab[6]);
            faceID = 16;
            cameraController.makeNight();
            crowdAudioSource.enabled = false;
            currentEnemy.refresh();
            setBossMusic(false, 0);
            isCritter = true;
        }
        else if ((currentOpponentIndex) == (critterID[7]))
        {
            basePrefab = Instantiate(critterPrefab[7]);
            faceID = 17;
            cameraController.makeNight();
            crowdAudioSource.enabled = false;
            currentEnemy.refresh();
            setBossMusic(false, 0);
            isCritter = true;
        }
        
        // An index that matches no branch leaves basePrefab null, and this line then throws.
        Transform bossTransform = basePrefab.GetComponent<Transform>();
        this.boss = bossTransform.GetComponent<Boss>();
        boss.initiate(currentOpponentIndex);

        #region Configure New Opponent
        // The boss drives the opponent Player. It takes the opponent's scale and position, becomes
        // its first child, and becomes the sprite transform Player animates.
        boss.setPlayer(opponent);
        opponent.setBoss(currentOpponentIndex);
        opponent.updatePicture(faceID);

        Transform opponentTransform = this.Opponent.GetComponent<Transform>();
        bossTransform.SetParent(opponentTransform);
        bossTransform.localScale = opponentTransform.localScale;
        bossTransform.position = opponentTransform.position;


        bossTransform.SetAsFirstSibling();
        bossTransform.parent.GetComponent<Player>().spriteTransform = bossTransform;

        #endregion

        return boss;
    }


    public int getBossFace()
    {
        return faceID;
    }

    public void setBossFace(int val)
    {
        faceID = val;
    }

    void loadSprites()
    {
        beardSprite = Resources.LoadAll<Sprite>("Sprites/Unit/beard");
        hairSprite = Resources.LoadAll<Sprite>("Sprites/Unit/hair");
        bodySprite = Resources.LoadAll<Sprite>("Sprites/Unit/character");
        eyeSprite = Resources.Load("Sprites/Unit/eye_color", typeof(Sprite)) as Sprite;
        eyeBrowSprite = Resources.Load("Sprites/Unit/eye_brow", typeof(Sprite)) as Sprite;
    }
    /// <summary>
    /// The arena prefab is chosen by chapter number, so chapter 3 loads SceneCamera3. Its first
    /// child carries the camera controller, and that child's first child carries the scroller
    /// unless one was assigned already.
    /// </summary>
    void loadBackground()
    {

        GameObject basePrefab = null;
        ScenePrefab = Resources.Load<GameObject>("Sprites/Arena/Scenes/SceneCamera" + currentChapterId);
        basePrefab = Instantiate(ScenePrefab);
        Transform parent = basePrefab.GetComponent<Transform>().GetChild(0);
        cameraController = parent.GetComponent<CameraController>();

        if (backgroundScroller == null)
            backgroundScroller = parent.GetChild(0).GetComponent<scroll>();


        cameraController.setPlayer(this.Player);
    }

    /// <summary>
    /// Leaving the palace sets the newGame flag and saves it at once.
    /// </summary>
    public void exitFromPalace()
    {
        newGame = true;
        PlayerPrefs.SetInt("newGame", newGame ? 1 : 0);
    }

    /// <summary>
    /// Pauses rather than stops, so turning music back on resumes from the same point.
    /// </summary>
    public void setMusic(bool val)
    {
        playSound("click");
        if (val)
        {
            currentMusicSource.Play();
        }
        else if (currentMusicSource.isPlaying)
        {
            currentMusicSource.Pause();
        }
    }

    /// <summary>
    /// Sends the current game score to the leaderboard, where allowed, before the trophy scores are
    /// saved.
    /// </summary>
    public void saveScore()
    {
        AddScoreToLeaderboard(Trophy.getGameScore());
        Trophy.saveScores();

        Debug.Log("SAVING SCORE:" + Trophy.getGameScore() + "(" + Trophy.getBestScore() + ")");
    }

    /// <summary>
    /// Saves everything. Enemies and character displays decide for themselves whether to skip
    /// during an unfinished battle. In the palace it also sets newGame. Camera and inventory go
    /// last and are skipped when missing.
    /// </summary>
    public void save()
    {
        saveScore();
        for (int i = 0; i < unlockedChapters.Length; i++)
        {
            PlayerPrefs.SetInt("unlockedChap" + i, unlockedChapters[i]);
        }

        PlayerPrefs.SetInt("gold", gold);
        PlayerPrefs.SetInt("newGame", newGame ? 1 : 0);

        PlayerPrefs.SetInt("chapter", currentChapterId);
        PlayerPrefs.SetInt("opId", currentOpponentIndex);

        saveCharacterDisplay();
        saveStats();
        saveActions();
        saveEnemies();
        if (scene == "Palace")
            exitFromPalace();

        Option.saveOptions();
        PlayerPrefs.SetInt("hunger", hunger);
        saveTrophies();
        if (cameraController!=null)
            cameraController.save();
        saveInventory();
    }

    public int getChapterId()
    {
        return currentChapterId;
    }

    /// <summary>
    /// Each slot's fields are saved under a key ending in the slot index, and the static
    /// learned-slot table is saved separately.
    /// </summary>
    public void saveActions()
    {
        for (int i = 0; i < savedActionList.Length; i++)
        {
            SavedAction savedAction = savedActionList[i];
            PlayerPrefs.SetInt("savedActionactionId" + i, savedAction.getActionID());
            PlayerPrefs.SetInt("savedActionactionLevel" + i, savedAction.getLevel());
            PlayerPrefs.SetInt("savedActionslotID" + i, savedAction.slotID);
            PlayerPrefs.SetInt("savedActionlearnedSlotId" + i, savedAction.learnedSlotID);
            PlayerPrefs.SetInt("savedActionisLearned" + i, savedAction.isLearned ? 1 : 0);


        }

        for (int i = 0; i < SavedAction.learnedSlot.Length; i++)
        {
            int value = SavedAction.learnedSlot[i];
            PlayerPrefs.SetInt("savedActionStatic" + i, value);

        }
    }

    /// <summary>
    /// Restores every slot from its keys, then forces slots 0 to 3 back to actions 0 to 3 and
    /// learned, so the basic actions survive any save.
    /// </summary>
    void loadActions()
    {
        for (int i = 0; i < savedActionList.Length; i++)
        {
            SavedAction savedAction = savedActionList[i];
            savedAction.setActionID(PlayerPrefs.GetInt("savedActionactionId" + i));
            savedAction.setLevel(PlayerPrefs.GetInt("savedActionactionLevel" + i));
            savedAction.slotID = PlayerPrefs.GetInt("savedActionslotID" + i);
            savedAction.learnedSlotID = PlayerPrefs.GetInt("savedActionlearnedSlotId" + i);
            savedAction.isLearned = (PlayerPrefs.GetInt("savedActionisLearned" + i) == 0) ? false : true;

            if (i < 4)
            {
                savedAction.setActionID(i);
                savedAction.learnAction(i);
                savedAction.slotID = i;
            }
        }

        for (int i = 0; i < SavedAction.learnedSlot.Length; i++)
        {
            SavedAction.learnedSlot[i] = PlayerPrefs.GetInt("savedActionStatic" + i);
        }
    }

    /// <summary>
    /// Starting gold is 300 + 50 × luck: a Warrior with luck 1 gets 350, and test mode adds 10000.
    /// It also marks the game as started.
    /// </summary>
    public void instantiateGold()
    {
        gold = 0;
        gold += Option.testMode ? 10000 : 0;
        AddInitialGold(300+luck*50);
        isGameStarted = true;
        PlayerPrefs.SetInt("gameStarted", isGameStarted ? 1 : 0);
    }

    /// <summary>
    /// Reads the started and restart flags, chapter states, gold, actions, stats, opponent index,
    /// enemies, day, hunger and trophies. The palace also handles a pending win.
    /// </summary>
    void load()
    {
        //GAME STARTED
        isGameStarted = (PlayerPrefs.GetInt("gameStarted", 0) == 0) ? false : true;

        //RESTART
        restartGame = (PlayerPrefs.GetInt("restartGame", 0) == 0) ? false : true;

        for (int i = 0; i < unlockedChapters.Length; i++)
        {
            unlockedChapters[i] = PlayerPrefs.GetInt("unlockedChap" + i, 0);

            if (scene == "Palace")
            {
                if (unlockedChapters[i] == 2)
                {
                    finishChapter(i);
                }
                else if (unlockedChapters[i] == 1 || i == 0)
                {
                    // Chapter 0 is always open, even with no saved state.
                    if( i== 0) unlockedChapters[i] = 1;
                    unlockChapter(i);
                }

            }
        }
        gold = PlayerPrefs.GetInt("gold", 0);
        newGame = (PlayerPrefs.GetInt("newGame", 0) == 0) ? false : true;
        Canvas.GetComponent<MenuManager>().setNewGame(newGame);
        loadActions();
        loadStats();

        currentChapterId = PlayerPrefs.GetInt("chapter", 1);
        // With no saved key, the opponent index falls back to 0, the first regular opponent.
        currentOpponentIndex = PlayerPrefs.GetInt("opId");

        loadEnemies();


        newLevel = (PlayerPrefs.GetInt("newLevel", 0) == 0) ? false : true;

        dayCount = PlayerPrefs.GetInt("daycount", 1);
        hunger = PlayerPrefs.GetInt("hunger", 0);


        loadTrophies();
        if (scene == "Palace")
            loadLastWin();
    }

    /// <summary>
    /// Indexes trophyList by the length of Trophy.trophiesUnlocked, so the list built in Awake must
    /// have at least that many entries.
    /// </summary>
    private void loadTrophies()
    {
        Trophy.initiateTrophies();
        Trophy.loadStatics();
        Trophy.loadScores();

        for (int i = 0; i < Trophy.trophiesUnlocked.Length; i++)
        {
            trophyList[i].load();
        }

        if(trophyAnimation != null)
            this.trophyAnimation.prepareTrophiesToAnimate();
    }

    /// <summary>
    /// Uses the same length rule as loadTrophies when writing each trophy.
    /// </summary>
    private void saveTrophies()
    {
        Trophy.saveStatics();
        for (int i = 0; i < Trophy.trophiesUnlocked.Length; i++)
        {
            trophyList[i].save();
        }
    }

    public void setTrophyAnimation(TrophyAnimation trophyAnimation)
    {
        this.trophyAnimation = trophyAnimation;
    }

    public void animateTrophies()
    {
        if (trophyAnimation != null)
            this.trophyAnimation.animateTrophies();
    }

    public int getLevel()
    {
        return level;
    }
    /// <summary>
    /// Only sets the flag. The wipe itself runs the next time a scene other than battle or palace
    /// starts and calls checkGameReset.
    /// </summary>
    public void setRestartGame()
    {
        restartGame = true;
        PlayerPrefs.SetInt("restartGame", restartGame ? 1 : 0);
    }

    /// <summary>
    /// Consumes the flag: after one reset the key is cleared, so the next start does not reset
    /// again.
    /// </summary>
    bool checkGameReset()
    {
        if (restartGame)
        {
            resetAllAttributes();
            PlayerPrefs.SetInt("restartGame", 0);
            return true;
        }
        return false;
    }

    /// <summary>
    /// In battle, Escape works only during the player's own turn while alive. Anywhere, it works
    /// only from the main menu, where it presses the quit button.
    /// </summary>
    void pressQuitButton()
    {
        if (scene == "BattleScene" && (!player.isTurn() || !player.isPlayerAlive()))
        {
            return;
        }
        if (getMenuManager().isMainMenu())
            quitButton.onClick.Invoke();
    }

    public void setFocus(bool val)
    {
        hasFocus = val;
        Debug.Log("Focus is " + val);

    }

    // Update is called once per frame
    void Update()
    {
        // Order each frame: history text and loot, then the fighters, controller and bubbles
        // unless paused, then background, missiles, queued objects, buttons and bars, and finally
        // input, trophies and play time.
        float deltaTime = Time.deltaTime;
        //READ FROM HISTORY TEXT
        if (historyText != null)
        {
            historyText.update(deltaTime);
        }

        if (animateLoot)
        {
            lootAnimator.update(deltaTime);
        }

        // A pause stops the fighters, controller and bubbles. Background, missiles, queued
        // objects, buttons and bars keep running.
        if (!pauseOpponent)
        {
            if (Player != null)
            {
                player.update(deltaTime);
            }


            if (Opponent != null)
            {
                opponent.update(deltaTime);
            }

            if (opponentController != null)
            {
                opponentController.update(deltaTime);
            }
            for (int i = 0; i < publicBubbles.Count; i++)
            {
                publicBubbles[i].update(deltaTime);
            }


        }
        backgroundScroller.update(deltaTime);
        // Walked from the end so that an entry leaving the list during its update does not shift
        // the ones still to visit.
        for (int i = Missile.missileList.Count-1; i >= 0 ; i--)
        {
            Missile.missileList[i].update(deltaTime);
            
        }

        // Queued objects report false when they are done. Removing them from the back keeps the
        // remaining indices valid.
        for (int i = objectsInQueueList.Count - 1; i >= 0; i--)
        {
            if (!objectsInQueueList[i].update(deltaTime))
            {
                objectsInQueueList.RemoveAt(i);
            }
        }

        for (int i = 0; i < pointerListenerList.Count; i++)
        {
            pointerListenerList[i].update(deltaTime,changeOccured);
        }

        for (int i = trailingBar.Count - 1; i >= 0; i--)
        {
            if(!trailingBar[i].update(deltaTime))
                trailingBar.RemoveAt(i);
        }

        // Cleared after every button has seen it, so a change is signalled for exactly one frame.
        changeOccured = false;

        checkKeyBoardPressed();

        if (trophyAnimation != null)
            trophyAnimation.update();

        Trophy.addTimePlayed(deltaTime);
    }

    void LateUpdate()
    {
        float deltaTime = Time.deltaTime;
        if (!pauseOpponent)
        {
            if (cameraController != null)
            {
                cameraController.update(deltaTime);
            }
        }

        if (SplashEffect.splashEffectList != null)
        {
            for (int i = SplashEffect.splashEffectList.Count - 1; i >= 0; i--)
            {
                // Exceptions from a single splash effect are swallowed, so one failing effect does
                // not stop the others or the frame.
                try
                {
                    SplashEffect.splashEffectList[i].update(deltaTime);
                }
                catch (Exception)
                {
                }
            }
        }


        if (Player != null)
        {
            player.lateUpdate(deltaTime);
        }


        if (Opponent != null)
        {
            opponent.lateUpdate(deltaTime);
        }



    }

    //Attributes
    void updateAttribute(String attribute, int value)
    {
        // Raises the base attribute and the pending counter together so resetAttributes can take
        // back exactly what was added. Luck has no panel animation. An unknown name changes
        // nothing but still refreshes the stats.
        switch (attribute)
        {
            case "strength":
                tempAdderStrength += value;
                strength += value;
                createPointAnimation(txtHP.GetComponent<Transform>());
                createPointAnimation(txtAttack.GetComponent<Transform>());
                break;

            case "agility":
                tempAdderAgility += value;
                agility += value;
                createPointAnimation(txtStamina.GetComponent<Transform>());
                createPointAnimation(txtArmor.GetComponent<Transform>());
                break;

            case "intellect":
                tempAdderIntellect += value;
                intellect += value;
                createPointAnimation(txtMana.GetComponent<Transform>());
                createPointAnimation(txtAbility.GetComponent<Transform>());
                break;

            case "luck":
                tempAdderLuck += value;
                luck += value;
                break;
        }

        updateStats();
        updateTextStatsBeforeApplying();
    }

    /// <summary>
    /// Each allocation button and its icon are toggled only if assigned, so scenes without them are
    /// not affected.
    /// </summary>
    void setAttributesActive(bool value)
    {
        if (strButton != null) strButton.SetActive(value);
        if (agiButton != null) agiButton.SetActive(value);
        if (intButton != null) intButton.SetActive(value);
        if (luckButton != null) luckButton.SetActive(value);

        if (strImg != null) strImg.SetActive(value);
        if (agiImg != null) agiImg.SetActive(value);
        if (intImg != null) intImg.SetActive(value);
        if (luckImg != null) luckImg.SetActive(value);
    }

    /// <summary>
    /// Refunds every pending point. With 3 points and two added to STR (5→7), reset gives back 3
    /// points and STR 5, then the buttons reopen.
    /// </summary>
    public void resetAttributes()
    {
        playSound("click");
        pointsToAllocate += tempAdderStrength + tempAdderAgility + tempAdderIntellect + tempAdderLuck;
        strength -= tempAdderStrength;
        tempAdderStrength = 0;

        agility -= tempAdderAgility;
        tempAdderAgility = 0;

        intellect -= tempAdderIntellect;
        tempAdderIntellect = 0;

        luck -= tempAdderLuck;
        tempAdderLuck = 0;

        applyButton.SetActive(false);
        resetButton.SetActive(false);
        setAttributesActive(true);

        updateStats();
        updateTextStats();
        characterBuilderPlayer.updateSize();

    }

    /// <summary>
    /// The same refund as resetAttributes, without sound or UI, for use while the scene is being
    /// torn down.
    /// </summary>
    void resetAttributesOnDestroy()
    {
        pointsToAllocate += tempAdderStrength + tempAdderAgility + tempAdderIntellect + tempAdderLuck;
        strength -= tempAdderStrength;
        tempAdderStrength = 0;

        agility -= tempAdderAgility;
        tempAdderAgility = 0;

        intellect -= tempAdderIntellect;
        tempAdderIntellect = 0;

        luck -= tempAdderLuck;
        tempAdderLuck = 0;

    }

    /// <summary>
    /// Commits the pending points by forgetting the counters, so they can no longer be refunded. It
    /// also clears the level-up flag so the palace does not replay the effect.
    /// </summary>
    public void applyAttribute()
    {
        playSound("click");
        tempAdderStrength = tempAdderAgility = tempAdderIntellect = tempAdderLuck = 0;
        applyButton.SetActive(false);
        resetButton.SetActive(false);

        if (startButton != null)
            startButton.SetActive(true);

        setAttributesActive(false);

        updateTextStats();

        levelUP(false);
    }

    public String getReasonOfDeath()
    {
        return deathReason;
    }

    /// <summary>
    /// English maps each cause to a fixed sentence, and some causes unlock a death trophy. Other
    /// languages tell apart only hunger and a generic death, and unlock no trophies.
    /// </summary>
    public void reasonOfDeath(string val)
    {

        string reason = string.Empty;

        if (Translator.getLanguage() == "en")
        {
            switch (val)
            {
                case "hunger":
                    reason = "You died from hunger...";
                    break;
                case "fire":
                    reason = "You died from fire...";
                    Trophy.unlockTrophy("die_fire");
                    break;
                case "poison":
                    reason = "You died from poison...";
                    Trophy.unlockTrophy("die_poison");
                    break;
                case "wildfire":
                    reason = "You died from wildfire...";
                    Trophy.unlockTrophy("die_wildfire");
                    break;
                case "bleed":
                    reason = "You bled to death...";
                    Trophy.unlockTrophy("die_bleed");
                    break;
                default:
                    reason = val;
                    break;
            }
            // Unknown causes in English are shown as passed in.
            deathReason = reason;
        }
        else
        {

            if (val == "hunger")
                deathReason = translator.translate("you_dead_hunger");
            else
                deathReason = translator.translate("you_dead");
        }

    }

    public void setCinematic(Cinematic cinematic)
    {
        this.cinematic = cinematic;
    }

    /// <summary>
    /// Shows the cinematic object. In battle it also pauses the opponent until unpauseOpponent
    /// runs.
    /// </summary>
    public void enableCinematic()
    {
        cinematic.gameObject.SetActive(true);
        if (scene == "BattleScene")
        {
            opponent.setPauseOpponent(true);
            
        }  
    }

    /// <summary>
    /// Once the battle is over, closing the cinematic leads to the loot menu.
    /// </summary>
    public void unpauseOpponent()
    {
        if (scene == "BattleScene"  )
        {
            opponent.setPauseOpponent( false );

            if(isBattleOver)
            {
                showLootMenu();
            }
        }
    }

    public void showLootMenu()
    {
        getCameraController().gameWon();
        getMenuManager().ShowWinMenu();
        animateLoot = true;
    }

    /// <summary>
    /// In the palace the pause is lifted at once and the camera moves to its master point instead.
    /// </summary>
    public void startCinematic()
    {
        pauseOpponent = true;
        Canvas.GetComponent<MenuManager>().showCinematic();

        if (scene == "Palace")
        {
            pauseOpponent = false;
            cameraController.moveTo("master");
        }
    }

    /// <summary>
    /// The cinematic component is fetched from the menu manager on first use and kept.
    /// </summary>
    public bool hasCinematic(string cinematicString)
    {
        if (cinematic == null)
        {
            cinematic = Canvas.GetComponent<MenuManager>().cinematic.GetComponent<Transform>().GetComponent<Cinematic>();
        }

        return cinematic.hasCinematic(cinematicString);
    }

    public bool showCinematic(int cinematicID)
    {
        if (cinematic == null)
        {
            cinematic = Canvas.GetComponent<MenuManager>().cinematic.GetComponent<Transform>().GetComponent<Cinematic>();
        }
        if (cinematic.setCinematic(cinematicID))
        {
            enableCinematic();
            return true;
        }

        return false;
    }

    public bool showCinematic(string cinematicCode)
    {
        if (cinematic == null)
        {
            cinematic = Canvas.GetComponent<MenuManager>().cinematic.GetComponent<Transform>().GetComponent<Cinematic>();
        }
        if (cinematic.setCinematic(cinematicCode))
        {
            enableCinematic();
            return true;
        }


        return false;
    }

    /// <summary>
    /// Builds the cinematic key from scene and opponent. Index 25 in battle gives
    /// battle_chapter_3_5, and boss index 65 gives battle_boss_2.
    /// </summary>
    public bool fetchCinematic()
    {
        string scenestring = scene == "Palace" ? "palace" : "battle";

        getOpponentID();
        string cinematicString;
        if (lastOpponentChapter != -1)
            cinematicString = string.Format("{0}_chapter_{1}_{2}", scenestring, lastOpponentChapter, lastOpponentID);
        else
        {
            lastOpponentID = currentOpponentIndex-enemyCount+1;
            cinematicString = string.Format("{0}_boss_{1}", scenestring, lastOpponentID);
        }


        return showCinematic(cinematicString);
    }

    /// <summary>
    /// Finds the chapter by testing the running sums from the largest down: 63, 48, 33, 21, 9, then
    /// 0. Index 25 fails 63, 48 and 33 but is at least 21, so it is chapter 3, position 25 − 21 + 1
    /// = 5.
    /// </summary>
    private void getOpponentID()
    {
        if(currentOpponentIndex< enemyCount)
        {
            lastOpponentChapter = 1;
            lastOpponentID = currentOpponentIndex;

            int value = 0;
            int j = 0;
            int k = chapterCount.Length - 1;
            while (j < chapterCount.Length)
            {
                value = 0;
                for (int i = chapterCount.Length - 2 - j; i >= 0; i--)
                {
                    value += chapterCount[i];
                }

                if (lastOpponentID >= value)
                {
                    //th chapter
                    lastOpponentChapter = k + 1;
                    lastOpponentID = currentOpponentIndex - value + 1;
                    return;
                }
                j++;
                k--;
            }
            
        }
        else
        {
            lastOpponentChapter = -1;
            lastOpponentID = -1;
        }

    }

    /// <summary>
    /// Returns the 0-based chapter of a roster index using the running sums 9, 21, 33, 48, 63, 64:
    /// index 25 gives 2, and 64 or more gives 6.
    /// </summary>
    public static int getLevelCategory(int level)
    {
        int[] sumList = new int[chapterCount.Length];
        for (int i = 0; i < sumList.Length; i++)
        {
            sumList[i] = 0;
            for (int j = 0; j <= i; j++)
            {
                sumList[i]+= chapterCount[j];
            }
            if(level<sumList[i])
                return i;
        }
        return sumList.Length;
    }

    /// <summary>
    /// Boss index 64 gives boss_1_finish, and 68 gives boss_5_finish.
    /// </summary>
    public bool showBossMovie()
    {
        int bossIndex = (currentOpponentIndex - enemyCount);
        string cinematicString = string.Format("boss_{0}_{1}", bossIndex+1,"finish");
        Debug.Log("Showing movie " + cinematicString);
        return showCinematic(cinematicString);
    }

    public void closeCinematic()
    {
        pauseOpponent = false;
    }

    /// <summary>
    /// Wipes the save and rebuilds a fresh game: stats, roster, looks and action slots. The
    /// tutorial, rating and name keys are kept across the wipe.
    /// </summary>
    public void resetAllAttributes()
    {
        isGameStarted = false;
        PlayerPrefs.SetInt("gameStarted", isGameStarted ? 1 : 0);
        PlayerPrefs.SetInt("gameFinished", 0);
        PlayerPrefs.SetInt("lastEnemyID", 0);
        isGameStarted = false;
        this.newGame = false;
        characterDisplayCreated = false;
       
        experience = 0;
        Canvas.GetComponent<MenuManager>().setNewGame(newGame);


        // These three values are read before DeleteAll and written back after it, so they survive
        // the reset.
        int gameRate = PlayerPrefs.GetInt("gameRated");
        int tutorial = PlayerPrefs.GetInt("isTutorial",1);
        string gladiatorName = PlayerPrefs.GetString("gname", "Gladiator");
        PlayerPrefs.DeleteAll();
        // Options are written again right after the wipe, so settings are kept too.
        Option.saveOptions();
        Trophy.resetScore();
        PlayerPrefs.SetInt("isTutorial", tutorial);
        PlayerPrefs.SetInt("gameRated", gameRate);
        PlayerPrefs.SetString("gname", gladiatorName);
        

        dayCount = 1;
        hunger = 0;

        unlockedChapters = new int[] { 1, 0, 0, 0, 0 };

        Inventory.resetDatabase();


        // The rebuild order mirrors Start: action slots, values, attributes, then character
        // displays and enemies before stats are recomputed.
        initiateSavedActionList();
        setInitialValues();
        initiateAttributes();
        reGenerateCharacterDisplays();
        generateEnemies();
        updateStats();
        updateTextStats();

        if (applyButton != null)
            applyButton.SetActive(false);
        if (resetButton != null)
            resetButton.SetActive(false);

        if (startButton != null)
            startButton.SetActive(false);

        setAttributesActive(true);

        // Clears the player's equipment and flags, then writes the remembered look back into the
        // player's keys.
        initiatePlayerSavedCharacter();
        loadPlayerCharacterPreference();

        restartGame = false;

        if( characterBuilderPlayer != null)
            characterBuilderPlayer.isInitiated = false;

        if (characterBuilderPlayerImage != null)
            characterBuilderPlayerImage.isInitiated = false;

        if (characterBuilderPlayer != null)
            characterBuilderPlayer.updateSprites();

        if (characterBuilderPlayerImage != null)
            characterBuilderPlayerImage.updateSprites();

        gold = -1;
        saveTrophies();
        Missile.missileList.Clear();
        objectsInQueueList.Clear();
    }

    /// <summary>
    /// Read straight from PlayerPrefs, so it works without an instance. The default is 0.
    /// </summary>
    public static int getLastEnemyID()
    {
        return PlayerPrefs.GetInt("lastEnemyID", 0);
    }
    /// <summary>
    /// Rebuilds only the last regular opponent's display, then regenerates every enemy and draws
    /// new names.
    /// </summary>
    public void regeneratEnemies()
    {

        generateLastCharacterDisplay();
        generateEnemies();
        readFile();
    }


    /// <summary>
    /// Adds one point directly, with no cost and no pending counter, so resetAttributes cannot take
    /// it back.
    /// </summary>
    public void addPermanentPoint(string attribute)
    {
        string code = null;
        switch (attribute)
        {
            case "strength":
                strength++;
                code = "str";
                break;

            case "agility":
                code = "agi";
                agility++;
                break;

            case "intellect":
                intellect++;
                code = "int";
                break;

            case "luck":
                luck++;
                code = "luc";
                break;
        }


        updateStats();
        updateTextStats();

        if (player != null)
        {
            player.createVisualEffect(code);
        }
    }

    /// <summary>
    /// Plays the heal clip at half volume.
    /// </summary>
    public static void playWoosh()
    {
        if (!Option.soundOn) return;

        AudioClip clip = (AudioClip)Resources.Load("Audio/heal");
        AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0), 0.5f);
    }

    public static void playMiss()
    {
        if (!Option.soundOn) return;
        AudioClip clip = (AudioClip)Resources.Load("Audio/miss");
        AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0), 1f);
    }

    public static void playPoint()
    {
        if (!Option.soundOn) return;
        AudioClip clip = (AudioClip)Resources.Load("Audio/point");
        AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0), 1f);
    }


    public static void playLightClick()
    {
        if (!Option.soundOn) return;
        AudioClip clickSound = (AudioClip)Resources.Load("Audio/light_click");
        AudioSource.PlayClipAtPoint(clickSound, new Vector3(0, 0, 0), 0.1f);
    }

    public static void playError()
    {
        if (!Option.soundOn) return;
        AudioClip clip = (AudioClip)Resources.Load("Audio/error_sound");
        AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0), 1f);
    }

    public static void playSoundByName(String str)
    {
        if (!Option.soundOn) return;
        AudioClip clip = (AudioClip)Resources.Load("Audio/"+str);
        AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0), 1f);
    }

    /// <summary>
    /// Uses the source captured in Awake. If none was set, it only logs.
    /// </summary>
    public static void playClick()
    {
        if (!Option.soundOn)
            return;

        if (clickSource!=null)
        {
            clickSource.Play();
        }
        else
        {
            Debug.Log("clickSource NULL");
        }
    }

    public static void playCoin()
    {
        if (!Option.soundOn) return;
        AudioClip clip = (AudioClip)Resources.Load("Audio/coin");
        AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0), 0.5f);
    }


    /// <summary>
    /// Plays at the camera position and is skipped when there is no camera.
    /// </summary>
    public static void playBubbleSound()
    {
        if(CameraController.getCamera() ==null) return;
        if (!Option.soundOn) return;
        AudioClip clip = (AudioClip)Resources.Load("Audio/bubble_sound");
        AudioSource.PlayClipAtPoint(clip,CameraController.getCamera().GetComponent<Transform>().position, 0.1f);
    }

    public static void playPublicBubbleSound()
    {
        if (CameraController.getCamera() == null) return;
        if (!Option.soundOn) return;
        AudioClip clip = (AudioClip)Resources.Load("Audio/bubble_sound");
        AudioSource.PlayClipAtPoint(clip, CameraController.getCamera().GetComponent<Transform>().position, 0.04f);
    }

    /// <summary>
    /// The click clip is cached after its first load. Other clips are loaded each call, and the try
    /// only guards the cast. A missing resource gives null, which passes the cast.
    /// </summary>
    public void playSound(string soundName)
    {
        if (!Option.soundOn) return;

        if (soundName == "click")
        {
            if (clickSound == null)
                clickSound = (AudioClip)Resources.Load("Audio/click");


            AudioSource.PlayClipAtPoint(clickSound, new Vector3(0, 0, 0), 0.4f);
        }
        else
        {
            AudioClip clip = null;
            try
            {
                 clip = (AudioClip)Resources.Load("Audio/" + soundName);
            }
            catch (Exception)
            {
                return;
            }
            AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0), 0.4f);
        }

    }

    void playSound(string soundName, float vol)
    {
        if (!Option.soundOn) return;
        AudioClip clip = (AudioClip)Resources.Load("Audio/" + soundName);
        AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0), vol);
    }



    /// <summary>
    /// Spends one point when one is left. The reset button appears after the first spend, and the
    /// apply button once none are left. With no points, the allocation buttons hide and an error
    /// sounds.
    /// </summary>
    public void addPoint(string attribute)
    {
        if (pointsToAllocate > 0)
        {
            playSound("click");
            pointsToAllocate--;
            updateAttribute(attribute, 1);
            if (characterBuilderPlayer != null) characterBuilderPlayer.updateSize();
            if (!resetButton.activeSelf) resetButton.SetActive(true);
            if (pointsToAllocate == 0) applyButton.SetActive(true);
            checkArrow();

            // The short code picks the visual effect on the player. Without a player, a quiet cure
            // sound plays instead.
            string code = null;
            switch (attribute)
            {
                case "strength":
                    code = "str";
                    break;

                case "agility":
                    code = "agi";
                    break;

                case "intellect":
                    code = "int";
                    break;

                case "luck":
                    code = "luc";
                    break;
            }

            if (player != null)
            {
				player.createVisualEffect(code);
            }
            else
            {
                playSound("cure",0.08f);
            }

            if (pointsToAllocate == 0)
            {
                setAttributesActive(false);
            }
        }
		else
		{
			setAttributesActive(false);
            playSound("error_sound", 0.1f);
        }
    }

    /// <summary>
    /// Shows the arrow and reopens the allocation buttons while points remain. It does nothing when
    /// no arrow exists in the scene.
    /// </summary>
    public void checkArrow()
    {

        if (arrowStats == null) return;
        if (pointsToAllocate > 0 )
        {
            arrowStats.SetActive(true);
            setAttributesActive(true);

        }
        else
        {
            arrowStats.SetActive(false);
        }
    }

    //Can Play - PALACE
    public bool isPlayerOutOfStamina()
    {
        if (currentStamina <= 0f)
            return true;
        return false;
    }

    /// <summary>
    /// Needs an Animator on the target's parent, which gets the glow trigger. The spawned animation
    /// is destroyed after one second.
    /// </summary>
    void createPointAnimation(Transform parentTransform)
    {
        #region Create Point Animation
        GameObject pointAnimation = Instantiate(Resources.Load("Misc/PointAddedAnimation")) as GameObject;
        Transform pointTransform = pointAnimation.GetComponent<Transform>();
        pointTransform.SetParent(parentTransform);
        pointTransform.localScale = parentTransform.localScale;
        pointTransform.position = parentTransform.position;
        parentTransform.parent.GetComponent<Animator>().SetTrigger("glow");
        Destroy(pointAnimation, 1f);

        #endregion
    }

    //Update text stats when an attribute point is added
    public void updateTextStatsBeforeApplying()
    {
        // Shows maxima only and highlights in blue any attribute that has pending points.
        txtHP.text = "" + (int)health;
        txtMana.text = "" + (int)mana;
        txtStamina.text = "" + (int)stamina;


        // Shows the damage range, plus the gear bonus when there is one: attack 11.7 displays as
        // 7-11.
        txtAttack.text = ((adderAttack!=0)?String.Format("<color=lime> (+ {0}) </color>", adderAttack):string.Empty) + (int)(attack * 2 / 3) + "-" + (int)attack;
        // Armor reduction percentage: 100 × 0.06a / (1 + 0.06a), so armor 10 shows 37%.
        float armorDiscount = (100 * (armor * 0.06f) / (1 + 0.06f * armor));
        txtArmor.text = String.Format("<color=lime> (-{0}%) </color>", (int)armorDiscount) + (int)armor;
        txtAbility.text = "" + (int)ability;


        txtStr.text = (tempAdderStrength == 0) ? "" + getStrength() : string.Format("<color=#00A5FFFF>{0}</color>", getStrength());

        txtAgi.text = (tempAdderAgility == 0) ? "" + getAgility() : string.Format("<color=#00A5FFFF>{0}</color>", getAgility());
        txtInt.text = (tempAdderIntellect == 0) ? "" + getIntellect() : string.Format("<color=#00A5FFFF>{0}</color>", getIntellect());
        txtLuck.text = (tempAdderLuck == 0) ? "" + getLuck() : string.Format("<color=#00A5FFFF>{0}</color>", getLuck());

        txtPointsToAllocate.text = pointsToAllocate + "";
    }

    //Update text stats when attribute added was applied
    public void updateTextStats()
    {
        // In battle only the level label is updated, because the stat panel texts are not used
        // there.
        updateLevelText();

        if (scene == "BattleScene")
        {
            return;
        }
        txtLevel.text = "Level " + (level);
        txtClassName.text = getClassString();

        if (scene == "Palace")
        {
            // The palace shows current/maximum values, while other scenes show maxima only.
            txtHP.text = "" + (int)currentHealth + "/" + (int)health;
            txtMana.text = "" + (int)currentMana + "/" + (int)mana;
            txtStamina.text = "" + (int)currentStamina + "/" + (int)stamina;

        }
        else
        {
            txtHP.text = "" + (int)health;
            txtMana.text = "" + (int)mana;
            txtStamina.text = "" + (int)stamina;
        }


        txtAttack.text = ((adderAttack != 0) ? String.Format("<color=lime> (+ {0}) </color>", adderAttack) : string.Empty) + (int)(attack * 2 / 3) + "-" + (int)attack;
        float armorDiscount = (100 * (armor * 0.06f) / (1 + 0.06f * armor));
        txtArmor.text = String.Format("<color=lime> (-{0}%) </color>", (int)armorDiscount) + (int)armor;
        txtAbility.text = "" + (int)ability;


        // Attributes boosted by gear are shown in lime with the total; the others show the base
        // value.
        txtStr.text = (adderStrength == 0) ? "" + (strength) : string.Format("<color=lime>{0}</color>", getStrength());
        txtAgi.text = (adderAgility == 0) ? "" + (agility) : string.Format("<color=lime>{0}</color>", getAgility());
        txtInt.text = (adderIntellect == 0) ? "" + (intellect) : string.Format("<color=lime>{0}</color>", getIntellect());
        txtLuck.text = (adderLuck == 0) ? "" + (luck) : string.Format("<color=lime>{0}</color>", getLuck());

        txtPointsToAllocate.text = pointsToAllocate + "";
    }

    public int getPointsToAllocate()
    {
        return pointsToAllocate;
    }

    /// <summary>
    /// Returns the base value without gear: STR for Warrior, AGI for Rogue, INT for any other
    /// class.
    /// </summary>
    public int getGoverningAttribute()
    {
        if (playerClass == "Warrior")
        {
            return strength;
        }
        else if (playerClass == "Rogue")
        {
            return agility;
        }
        return intellect;
    }


    /// <summary>
    /// Progress inside the current level: at level 2 with 60 experience, (60 − 25) / (100 − 25) ≈
    /// 0.47.
    /// </summary>
    public float getExpRatio()
    {
        float currentExperienceRequired = (float)(((level - 1) / EXPERIENCEREQUIRED) * ((level - 1) / EXPERIENCEREQUIRED));
        float nextLevelExperienceRequired = (float)((level / EXPERIENCEREQUIRED) * (level / EXPERIENCEREQUIRED));
        return (experience - currentExperienceRequired) / (nextLevelExperienceRequired - currentExperienceRequired);
    }


    /// <summary>
    /// Can gain several levels at once: at level 1 with 0 experience, gaining 120 passes 25 and
    /// 100, so the result is level 3 with 6 new points.
    /// </summary>
    public void addExperience(int value)
    {
        experienceRequired = (int)((level / EXPERIENCEREQUIRED) * (level / EXPERIENCEREQUIRED));
        experience += value;
        Trophy.addToScore(value);

        while (experience >= experienceRequired)
        {
            level++;
            pointsToAllocate += 3;
            levelUP(true);
            // Each level gained heals 10 health and 10 mana, limited by the current maxima.
            updateHealth(10);
            updateMana(10);
            experienceRequired = (int)((level / EXPERIENCEREQUIRED) * (level / EXPERIENCEREQUIRED));
            player.createLevelUpEffect();
            if(scene=="Palace")
                checkArrow();
        }

        updateLevelText();
    }

    private void updateLevelText()
    {
        if (playerLevelText != null)
        {
            playerLevelText.text = "Lv:" + level;
        }
    }

    public int getGold()
    {
        return gold;
    }

    /// <summary>
    /// The amount also counts toward the trophy score. Gold is clamped at zero and saved at once.
    /// </summary>
    public void AddGold(int amount)
    {
        gold += amount;
        Trophy.addToScore(amount);
        
        if (gold < 0)
        {
            gold = 0;
        }
        PlayerPrefs.SetInt("gold", gold);
    }

    /// <summary>
    /// Same as AddGold, but the amount does not count toward the trophy score.
    /// </summary>
    private void AddInitialGold(int amount)
    {
        gold += amount;

        if (gold < 0)
        {
            gold = 0;
        }
        PlayerPrefs.SetInt("gold", gold);
    }

    private void levelUP(bool val)
    {
        newLevel = val;
        PlayerPrefs.SetInt("newLevel", newLevel ? 1 : 0);
    }

    public String getClassString()
    {
        return translator.translate(playerClass, -1);
    }

    /// <summary>
    /// Picking a class starts a full new game through resetAllAttributes and sets the gladiator
    /// title.
    /// </summary>
    public void setClass(String playerClass)
    {

        this.playerClass = playerClass;
        gladiatorClass = playerClass.ToLower();
        playSound("charge");
        resetAllAttributes();
        GladiatorNamer.setTitle("the "+playerClass);
    }

    /// <summary>
    /// Stores the slider for the coroutine to update, then starts the load.
    /// </summary>
    public void LoadScene(string sceneName, Slider slider)
    {
        this.slider = slider;
        StartCoroutine(LoadAsynchronously(sceneName));
        
    }

    IEnumerator LoadAsynchronously(string sceneName)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);

        while (!operation.isDone)
        {
            // Unity reports up to 0.9 before activation, so dividing by 0.9 maps that to a full
            // bar: 0.45 shows 0.5.
            float progress = Mathf.Clamp01(operation.progress / .9f);

            slider.value = progress;

            yield return null;
        }
    }

    public int getDayCount()
    {
        return dayCount;
    }

    /// <summary>
    /// Each day adds 20 hunger before the player checks its hunger state, and the day count is
    /// saved at once.
    /// </summary>
    public void addDay()
    {
        dayCount++;
        updateHunger(20);
        player.checkForHunger(false);
        PlayerPrefs.SetInt("daycount", dayCount);
    }

    public static void setRecovering(bool val)
    {
        PlayerPrefs.SetInt("isrecovering", val?1:0);
    }

    /// <summary>
    /// Reads and clears the flag in one call. A missing key counts as recovering, so the first read
    /// returns true.
    /// </summary>
    public static bool getRecovering()
    {
        bool value = PlayerPrefs.GetInt("isrecovering", 1) == 1;
        setRecovering(false);
        return value;
    }

    /// <summary>
    /// Records the chosen opponent, starts loading the battle behind the load screen, and counts a
    /// day.
    /// </summary>
    public void startFightWith(int enemyId)
    {

        currentOpponentIndex = enemyId;
        LoadScreen ls = loadScreen.transform.GetComponent<LoadScreen>();
        ls.setScene("BattleScene");
        ls.loadScene();

        Canvas.GetComponent<MenuManager>().ShowMenu(loadScreen);

        addDay();
    }

    public MenuManager getMenuManager()
    {
        return Canvas.GetComponent<MenuManager>();
    }

    public string getClass()
    {
        return playerClass;
    }

    /// <summary>
    /// Creates one new Enemy per roster index, 0 to 76. The one at getChapterSum() − 1 (index 63,
    /// the last regular opponent) is unlocked from the start.
    /// </summary>
    void generateEnemies()
    {
        int chapterNumberSum = getChapterSum();
        for (int i = 0; i < savedCharacterList.Length-1; i++)
        {
            Enemy newEnemy = new Enemy();
            newEnemy.setGameStatus(this);
            newEnemy.generateEnemyStats(i);

            if(i == chapterNumberSum-1)
            {

                Debug.Log("Enemy number "+(chapterNumberSum-1)+" is the last enemy!!!!");
                newEnemy.getSavedCharacter().locked = false;
            }
                
            enemyList[i] = newEnemy;
        }
    }

    public static int getChapterSum()
    {
        int chapterNumberSum = 0;
        for (int i = 0; i < chapterCount.Length; i++)
        {
            chapterNumberSum += chapterCount[i];
        }

        return chapterNumberSum;
    }

    /// <summary>
    /// Rebuilds every Enemy from its saved keys by ID instead of generating new stats.
    /// </summary>
    void loadEnemies()
    {
        for (int i = 0; i < savedCharacterList.Length - 1; i++)
        {
            Enemy newEnemy = new Enemy();
            newEnemy.ID = i;
            newEnemy.setGameStatus(this);
            newEnemy.loadEnemy();
            enemyList[i] = newEnemy;
        }
    }

    //save the enemy if is in the palace scene or if you won!
    void saveEnemies()
    {
        // During an unfinished battle nothing is saved. Elsewhere, or after setGameWon, every
        // enemy is written.
        if (scene == "BattleScene" && !gameWon)
        {
            //Do not save
        }
        else
        {
            for (int i = 0; i < savedCharacterList.Length - 1; i++)
            {
                enemyList[i].saveEnemy();
            }
        }
    }

    public string getEnemyName()
    {
        return currentEnemyName;
    }

    public void setEnemy(int i)
    {
        Debug.Log("ENEMY #:"+i);
        // -1 is treated as index 1.
        if (i == -1)
            i = 1;
        currentEnemy = enemyList[i];
        currentEnemyName = currentEnemy.enemyName;
        currentEnemy.initiateGold();
        getOpp().setSpeed(currentEnemy.speed);
        lootShop.setEnemy(currentEnemy);
        int wepID = currentEnemy.weaponID;
        // The enemy's weapon type is looked up from the inventory database by the weapon ID.
        setCurrentEnemyWeapon(inventory.GetComponent<Inventory>().fetchItemByID(wepID).subType);

        enemyName.text = savedCharacterList[i + 1].characterName;


        if (opponentLevelText != null)
        {
            opponentLevelText.text = "Lv:" + currentEnemy.level;
        }

        // The last enemy switches the camera's crowd setup.
        if (currentEnemy.isLastEnemy())
        {
            this.cameraController.switchPublic();
        }
    }

    /// <summary>
    /// Updates the name in all three places it is kept: saved display, cached name, enemy and
    /// label.
    /// </summary>
    public void changeEnemyName(String str)
    {
        currentEnemy.getSavedCharacter().characterName = str;
        this.currentEnemyName = str;
        currentEnemy.enemyName = str;
        enemyName.text = str;
    }

    public Enemy[] getEnemyList()
    {
        return enemyList;
    }

    /// <summary>
    /// Unlocks up to number living, locked regular opponents in index order and returns how many
    /// were opened. Those with a slot on the panel are shown.
    /// </summary>
    public int unlockEnemies(int number)
    {
        int unlocked = 0;
        for (int i = 0; i < enemyCount; i++) /* i == id */
        {
            if (unlocked == number)
            {
                break;
            }
            Enemy e = enemyList[i];
            if (e.isAlive && e.getSavedCharacter().locked)
            {
                e.getSavedCharacter().locked = false;
                unlocked++;
                EnemySlot enemySlot = enemySlotPanel.getEnemySlot(i);
                if (enemySlot != null)
                    enemySlot.unhideSlot();
            }
        }

        return unlocked;
    }

    public Enemy getEnemy(int id)
    {
        return enemyList[id];
    }

    /// <summary>
    /// Fills namesList: bosses and critters get fixed names, translated for critters, and regular
    /// opponents get distinct random lines from the names file. Each name is also copied to that
    /// opponent's display.
    /// </summary>
    private void readFile()
    {
        TextAsset wordsText = Resources.Load<TextAsset>("Setup/names");
        this.text = wordsText.text;
        string[] lines;
        int lineLength;
        using (StringReader reader = new StringReader(text))
        {
            var fullText = new List<string>();

            string line;
            while ((line = reader.ReadLine()) != null)
            {
                fullText.Add(line.Trim());
            }

            lines = fullText.ToArray();
            lineLength = lines.Length;
        }

        int[] usedValue = new int[namesList.Length];
        for (int i = 0; i < namesList.Length; i++)
        {
            usedValue[i] = -1;
        }
        int safetyCount = 0;
        // safetyCount rises on every pass, including retries, so the loop stops after just over
        // 1000 passes and later names stay as they were.
        for (int i = 0; i < namesList.Length; i++, safetyCount++)
        {
            if (i == bossID[0])
            {
                namesList[i] = "Crixus the Barbarian King";
            }

            else if (i == (bossID[1]))
            {
                namesList[i] = "Orcus the Undead";
            }

            else if (i == (bossID[2]))
            {
                namesList[i] = "Amadeus the War God";
            }
            else if (i == (bossID[3]))
            {
                namesList[i] = "Rickus the Destroyer of Worlds";
            }
            else if (i == (bossID[4]))
            {
                namesList[i] = "?"; 
            }
            //CRITTERS
            else if (i == (critterID[0]))
            {
                namesList[i] = translator.translate("Dire Rat");
            }
            else if (i == (critterID[1]))
            {
                namesList[i] = translator.translate("Bat");
            }
            else if (i == (critterID[2]))
            {
                namesList[i] = translator.translate("Undead Warrior");
            }
            else if (i == (critterID[3]))
            {
                namesList[i] = translator.translate("Spooky Ghost");
            }
            else if (i == (critterID[4]))
            {
                namesList[i] = translator.translate("Terror Goblin");
            }
            else if (i == (critterID[5]))
            {
                namesList[i] = translator.translate("Angry Cyclope");
            }
            else if (i == (critterID[6]))
            {
                namesList[i] = translator.translate("Goblin Slinger");
            }
            else if (i == (critterID[7]))
            {
                namesList[i] = translator.translate("Goblin Mage");
            }
            else
            {
                // A line already taken is redrawn by repeating the same index. This needs at least
                // 64 distinct lines to fill every regular slot.
                int randomNameIndex = UnityEngine.Random.Range(0, lineLength);
                if (arrayContainsValue(usedValue, randomNameIndex))
                {
                    i--;
                    continue;
                }
                usedValue[i] = randomNameIndex;
                namesList[i] = lines[randomNameIndex];
            }

            savedCharacterList[i + 1].characterName = namesList[i];

            if (safetyCount > 1000) break;
        }
       

    }

    /// <summary>
    /// Linear scan; returns true on the first match.
    /// </summary>
    bool arrayContainsValue(int[] array, int value)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == value)
            {
                return true;
            }
        }

        return false;
    }

    public void setGameWon()
    {
        gameWon = true;
    }

    /***
     * 0 = PLAYER
     * 1 = ENEMY
     */
    public void updateBarHP(int playerOrOpponent)
    {
        // Parameter 0 means the player, any other value the current enemy. Health uses trailing
        // bars on both sides.
        if (playerOrOpponent == 0)
        {
            txtHP.text = "" + (int)currentHealth + "/" + (int)health;
            // A float ratio: 55 of 110 gives 0.5.
            float ratio = currentHealth / health;

            TrailingBar bar = barHP.GetComponent<Transform>().GetComponent<TrailingBar>();
            TrailingBar tb = bar.initiate(ratio);

            // A bar that is still animating is registered once, so Update advances it until it
            // finishes.
            if (tb != null)
            {
                if (trailingBar.IndexOf(tb) == -1)
                    trailingBar.Add(tb);
            }
        }
        else
        {
            opponentTxtHP.text = "" + (int)currentEnemy.currentHP + "/" + (int)currentEnemy.HP;
            float ratio = currentEnemy.currentHP / currentEnemy.HP;

            TrailingBar bar = opponentBarHP.GetComponent<Transform>().GetComponent<TrailingBar>();
            TrailingBar tb = bar.initiate(ratio);

            if (tb != null)
            {
                if (trailingBar.IndexOf(tb) == -1)
                    trailingBar.Add(tb);
            }
        }
    }

    /***
    * 0 = PLAYER
    * 1 = ENEMY
    */
    public void updateBarMP(int playerOrOpponent)
    {
        if (playerOrOpponent == 0)
        {
            txtMana.text = "" + (int)currentMana + "/" + (int)mana;
            float ratio = currentMana / mana;

            TrailingBar bar = barMP.GetComponent<Transform>().GetComponent<TrailingBar>();
            TrailingBar tb = bar.initiate(ratio);

            if (tb != null)
            {
                if (trailingBar.IndexOf(tb) == -1)
                    trailingBar.Add(tb);
            }
        }
        else
        {
            opponentTxtMana.text = "" + (int)currentEnemy.currentMP + "/" + (int)currentEnemy.MP;
            // Enemy mana and stamina fill directly, without a trailing animation.
            opponentBarMP.fillAmount = currentEnemy.currentMP / currentEnemy.MP;
        }
    }

    /***
    * 0 = PLAYER
    * 1 = ENEMY
    */
    public void updateBarSP(int playerOrOpponent)
    {
        if (playerOrOpponent == 0)
        {
            txtStamina.text = "" + (int)currentStamina + "/" + (int)stamina;
            float ratio = currentStamina / stamina;

            TrailingBar bar = barSP.GetComponent<Transform>().GetComponent<TrailingBar>();
            TrailingBar tb = bar.initiate(ratio);

            if (tb != null)
            {
                if (trailingBar.IndexOf(tb) == -1)
                    trailingBar.Add(tb);
            }
        }
        else
        {
            opponentTxtStamina.text = "" + (int)currentEnemy.currentSP + "/" + (int)currentEnemy.SP;
            opponentBarSP.fillAmount = currentEnemy.currentSP / currentEnemy.SP;
        }
    }


    //Actions
    public void sleep(float ratio)
    {
        // Restores health by the sleep action's damage, mana by a tenth of max mana plus a tenth
        // of INT, and stamina in full, all scaled by ratio. At ratio 1 with mana 23 and INT 1 that
        // is 2 mana.
        Action action = actionList[getActionId("sleep")];
        int manaRecovered = (int)((mana/10 + getIntellect()/10f)*ratio);
        int staminaRecovered = (int)((10 + agility/2f )*ratio);
        int healthRecovered = (int)(action.getDamage()*ratio);

        updateHealth(healthRecovered);
        updateMana(manaRecovered);
        updateStamina(stamina*ratio);

    }

    //return true if player has enough mana
    public bool checkForMana(float manaCost)
    {
        // True when the cost leaves zero or more: 10 mana covers a cost of 10.
        if (currentMana - manaCost < 0)
            return false;
        return true;
    }

    //return true if player has enough stamina
    public bool checkForStamina(float staminaCost)
    {
        if (currentStamina - staminaCost < 0)
            return false;
        return true;
    }

    /// <summary>
    /// Applies damage (negative) or healing (positive). Health is clamped to 0..max, and only
    /// healing actually gained floats as text: at 100 of 110, +30 shows +10. It returns whether the
    /// player is alive.
    /// </summary>
    public bool updateHealth(int dmg)
    {
        currentHealth += dmg;
        // The truncation means 0.6 health already counts as dead.
        if ((int)currentHealth <= 0)
        {
            isAlive = false;
            currentHealth = 0;
        }
        else
            isAlive = true;

        float value = dmg;
        float valExceeded = 0;
        if (currentHealth > health)
        {
            valExceeded = currentHealth - health;
            currentHealth = health;
            value -= valExceeded;
        }

        if (value > 0)
        {
            string valSTR = "+"+(int)value;
            getPlayer().floatText(valSTR, "lime", 1.4f);
        }
        updateBarHP(0);
        return isAlive;
    }

    /// <summary>
    /// Adds the given amount to the current mana, unless that would drop it below zero.
    /// </summary>
    /// <param name="manaCost"></param>
    /// <returns>false if there was not enough mana</returns>
    public bool updateMana(float manaCost)
    {

        // Rejects a change that would go below zero, leaving mana untouched. Otherwise it clamps
        // to the maximum and floats any gain in blue.
        if (currentMana + manaCost<0 )
        {
            return false;
        }
        else
        {
            currentMana += manaCost;

        }

        float value = manaCost;
        if (currentMana > mana)
        {
            float valExceeded = currentMana - mana;
            currentMana = mana;
            value -= valExceeded;
        }

        if (value > 0)
        {
            String valSTR = "+" + (int)value;
            getPlayer().floatText(valSTR, "#00A5FFFF", 1f);
        }

        updateBarMP(0);

        changeOccured = true;
        return true;
    }

    /// <summary>
    /// Same rule as updateMana, with no floating text. A large positive value fills to the maximum.
    /// </summary>
    public bool updateStamina(float staminaCost)
    {


        if (currentStamina + staminaCost < 0)
        {
            return false;
        }
        else
        {
            currentStamina += staminaCost;

        }

        float value = staminaCost;
        float valExceeded = 0;
        if (currentStamina > stamina)
        {
            valExceeded = currentStamina - stamina;
            currentStamina = stamina;
            value -= valExceeded;
        }

        updateBarSP(0);

        changeOccured = true;
        return true;
    }

    public bool didChangeOccur()
    {
        return changeOccured;
    }

    public void setChangeOccured()
    {
        changeOccured = true;
    }

    public float getActionSP(string actionName)
    {
        return actionList[getActionId(actionName)].getStaminaCost();
    }

    public Sprite getActionSprite(String actionName)
    {
        return actionSpriteList[getActionId(actionName)];
    }

    public Sprite[] getActionSpriteList()
    {
        return actionSpriteList;
    }

    /// <summary>
    /// 0 means no hunger icon. Other values pick an icon from the action sprite sheet by offset.
    /// </summary>
    public Sprite getHungerSprite(int i)
    {
        if (i == 0) return null;
        return actionSpriteList[61+i];
    }

    public float getActionDamage(string actionName)
    {
        return actionList[getActionId(actionName)].getDamage();
    }

    /// <summary>
    /// An out-of-range ID returns null instead of throwing.
    /// </summary>
    public Action getAction(int actionId)
    {
        try
        {
            return actionList[actionId];
        }
        catch (Exception)
        {
            return null;
        }

    }

    public List<Action> getActionList()
    {
        return actionList;
    }

    /// <summary>
    /// Starts at a random index and walks forward, wrapping, until an action of the type is found.
    /// The inner loop also steps past indices listed in array. After 10000 steps it gives 0.
    /// </summary>
    public int fetchRandomActionByType(int type,int[] array)
    {
        int size = actionList.Count;
        int actionId = UnityEngine.Random.Range(0,10000);
        actionId = actionId % size;
        int count = 0;
        while (actionList[actionId].type != type)
        {
            do
            {
                actionId = actionId + 1;
                actionId = actionId % size;
                count++;
                if(count > 10000)
                {
                    return 0;
                }
                    
            }
            while (arrayContainsValue(array, actionId));


            
        }

        return actionId;

    }

    private void loadEquipmentSprites()
    {
        equipmentHelmetSprite = Resources.LoadAll<Sprite>("Sprites/Unit/character_items_helmets");
        equipmentWeaponSprite = Resources.LoadAll<Sprite>("Sprites/Unit/character_items_weapons");
        equipmentArmorSprite = Resources.LoadAll<Sprite>("Sprites/Unit/character_items_armors");
        equipmentShieldSprite = Resources.LoadAll<Sprite>("Sprites/Unit/character_items_shields");
    }

    public Sprite[] getTrophySprites()
    {
        return trophySprites;
    }

    /// <summary>
    /// Builds one Action per JSON entry in Setup/Actions and one Trophy per entry in
    /// Setup/Trophies. An action's position in the file is its ID.
    /// </summary>
    private void generateActionsAndTrophies()
    {

        TextAsset textFile = Resources.Load<TextAsset>("Setup/Actions");
        TextAsset trophyFile = Resources.Load<TextAsset>("Setup/Trophies");

        actionData = JsonMapper.ToObject(textFile.text);
        trophyData = JsonMapper.ToObject(trophyFile.text);

        for (int i = 0; i < actionData.Count; i++)
        {
            actionList.Add(new Action(actionData[i], this));
        }


        for (int i = 0; i < trophyData.Count; i++)
        {
            trophyList.Add(new Trophy(trophyData[i], this));
        }

    }

    /// <summary>
    /// Indexes the static list directly. The log runs only when unlock reports a new unlock.
    /// </summary>
    public static void unlockTrophy(int trophyId)
    {
        if(trophyList[trophyId].unlock() )
        {
            Debug.Log("NEED TO ANIMATE TROPHY");
        }
    }

    /// <summary>
    /// Returns the state of the first trophy with that name, or false when none matches.
    /// </summary>
    public static bool isTrophyUnlocked(String trophyName)
    {
        for (int i = 0; i < trophyList.Count; i++)
        {
            Trophy trophy = trophyList[i];
            if (trophy.getName() == trophyName)
            {
                return trophy.getIsUnlocked();
            }
        }

        return false;
    }

    /// <summary>
    /// Unlocks only the first trophy with the name. Unknown names are ignored.
    /// </summary>
    public static void unlockTrophy(String trophyName)
    {
        for (int i = 0; i < trophyList.Count; i++)
        {
            Trophy trophy = trophyList[i];
            if (trophy.getName() == trophyName)
            {
                trophy.unlock();
                return;
            }
        }
    }

    public void showDialog()
    {
        Canvas.GetComponent<MenuManager>().showDialogScreen();
    }

    public void unPauseDialog()
    {
        opponentController.isPause = false;
    }

    /// <summary>
    /// Pauses the fight, shows the finished screen after a short wait, counts the game and class
    /// for trophies, and saves the finished flag.
    /// </summary>
    public void setGameFinishedScreen()
    {
        Debug.Log("SHOW GAME WON SCREEN");
        pauseOpponent = true;
        player.waitFor(0.1f,player.getMenuManager().ShowGameFinished);
        Trophy.addGame();
        Trophy.playAs(getClass());
        PlayerPrefs.SetInt("gameFinished", 1);
    }

    public bool isGameFinished()
    {
        return PlayerPrefs.GetInt("gameFinished", 0) == 0 ? false : true;
    }

    public void stopWait()
    {
        Debug.Log("STOP WAIT");
        opponentController.isWait = false;
    }

    public void setOpponentController(OpponentController opponentController)
    {
        this.opponentController = opponentController;
    }

    public OpponentController getOpponentController()
    {
        return opponentController;
    }

    /// <summary>
    /// Pauses the opponent controller and opens the boss screen on the given dialog.
    /// </summary>
    public void setUpDialog(int id)
    {
        opponentController.isPause = true;
        this.bossScreen.initiate(id);

    }




    /**
     * return: actions randomly
     * type: type of the actions
     * qty: size of the returning array
     ***/
    public SavedAction[] getRandomActions(int type,int qty)
    {
        // Each slot draws from 4 up to the last action ID, so the four basic actions are never
        // offered. Draws of the wrong type or already chosen are repeated, up to 1000 tries per
        // slot.
        SavedAction[] savedActionArray = new SavedAction[qty];
        int realType = type;

        for (int i = 0; i < qty; i++)
        {
            int actionValue;
            int count = 0;
            while (true)
            {
                // Type 4 means the player's own class type, looked up on each try.
                if (type == 4)
                    realType = BookScreen.getClassType(playerClass);
                count++;
                actionValue = UnityEngine.Random.Range(4, actionList.Count);
                if(count >= 1000)
                {
                    break;
                }
                // 22 is the action removeResurrect takes off the panel, and it is never offered
                // here.
                if (actionValue == 22)
                    continue;

                if(!isActionOfType(actionValue, realType))
                {
                    continue;
                }

                if(isActionInArray(actionValue,savedActionArray))
                {
                    continue;
                }
                break;
            }

            savedActionArray[i] = new SavedAction(actionSpriteList);
            // Each result gets its position as slot ID, and its action ID is the drawn value.
            savedActionArray[i].initiate(i, 3, actionValue);

            if (count >= 1000)
            {
                Debug.Log("COUNT ERROR "+count);
            }
        }

        return savedActionArray;
    }

    /// <summary>
    /// Type 3 never counts as a match; any other type must equal the action's own type.
    /// </summary>
    public bool isActionOfType(int actionID,int type)
    {
        if (type == 3)
            return false;

        if(actionList[actionID].type == type)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Null entries are skipped, so a partly filled array can be checked.
    /// </summary>
    public bool isActionInArray(int value ,SavedAction[] savedActionArray)
    {
        for (int i = 0; i < savedActionArray.Length; i++)
        {
            if(savedActionArray[i] == null)
            {
                continue;
            }
            if(savedActionArray[i].getActionID() == value)
            {
                return true;
            }
        }
        return false;
    }

    public bool isActionExists(int value)
    {
        for (int i = 0; i < savedActionList.Length; i++)
        {

            if (savedActionList[i].getActionID() == value)
            {
                return true;
            }
        }
        return false;
    }

    public void lockAction(int id)
    {
        if (currentActionButton != null)
        {
            currentActionButton.setLock();
        }
    }

    public void destroy(GameObject someGameObject)
    {
        Destroy(someGameObject);
    }

    public GameObject instantiate(GameObject somePrefab)
    {
        return Instantiate(somePrefab);
    }

    /// <summary>
    /// IDs 0 to 3 are attack, block, shout and sleep. Any other ID is cast using its action's cast
    /// time and name.
    /// </summary>
    public void doAction(int id, PointerListener currentActionButton)
    {
        this.currentActionButton = currentActionButton;
        switch (id)
        {
            case 0:
                player.attack();
                break;

            case 1:
                player.block();
                break;

            case 2:
                player.shout();
                break;

            case 3:
                player.sleep();
                break;

            default:
                player.cast(actionList[id].getCastTime(), actionList[id].getName(), id,false);

                break;
        }
    }

    public CameraController getCameraController()
    {
        return cameraController;
    }

    public void shakeCameraVertical()
    {
        cameraController.verticalShake();
    }

    public void shakeCameraHorizontal()
    {
        cameraController.horizontalShake();
    }

    /// <summary>
    /// Parameter 0 means the player. On the opponent side, bosses are skipped because they have no
    /// character builder look.
    /// </summary>
    public void transformBerserk(int isPlayer)
    {
        if (isPlayer == 0)
        {


            characterBuilderPlayer.transformBerserk();
        }
        else
        {
            if (opponent.isBoss) return;
            characterBuilderOpponent.transformBerserk();
        }       
    }

    public void transformStrengthen(int isPlayer)
    {
        if(isPlayer == 0)
        {
            characterBuilderPlayer.transformStrengthen();
        }
        else
        {
            if (opponent.isBoss) return;
            characterBuilderOpponent.transformStrengthen();
        }
    }

    public void revertFromBerserk(int isPlayer)
    {
        if (isPlayer == 0)
        {
            characterBuilderPlayer.revertFromBerserk();
        }
        else
        {
            if (opponent.isBoss) return;
            characterBuilderOpponent.revertFromBerserk();
        }        
    }

    public void revertFromStrengthen(int isPlayer)
    {
        // Logs the name of the calling method, taken from the stack trace, before reverting.
        var st = new System.Diagnostics.StackTrace();
        var sf = st.GetFrame(1);
        Debug.Log(sf.GetMethod().Name);
        if (isPlayer == 0)
        {
            characterBuilderPlayer.revertFromStrenghten();
        }
        else
        {
            if (opponent.isBoss) return;
            characterBuilderOpponent.revertFromStrenghten();
        }
    }

    public void revert(int isPlayer)
    {
    }

    private void checkKeyBoardPressed()
    {
        // Works only while the app has focus and a menu manager is assigned. Number keys only log,
        // and Escape goes to pressQuitButton.
        if (!hasFocus) return;
        if (menuManager)
        {
            if (Input.GetKeyDown("1"))
            {
                Debug.Log("1");
            }
            else if (Input.GetKeyDown("2"))
            {
                Debug.Log("2");
            }
            else if (Input.GetKeyDown("3"))
            {
                Debug.Log("3");
            }
            else if (Input.GetKeyDown("4"))
            {
                Debug.Log("4");
            }
            else if (Input.GetKeyDown("5"))
            {
                Debug.Log("5");
            }
            else if (Input.GetKeyDown("6"))
            {
                Debug.Log("6");
            }
            else if (Input.GetKeyDown("7"))
            {
                Debug.Log("7");
            }
            else if (Input.GetKeyDown("8"))
            {
                Debug.Log("8");
            }
            else if (Input.GetKeyDown("9"))
            {
                Debug.Log("9");
            }
            else if (Input.GetKeyDown(KeyCode.Escape))
            {
                pressQuitButton();
            }
        }
    }

    /// <summary>
    /// The first 4 + ability buttons are usable, so ability 2 opens 6. In berserk, only buttons 0
    /// and 3 keep their state and the others in range are locked. Buttons past the range are always
    /// locked.
    /// </summary>
    public void refreshActionButtons()
    {
        for (int i = 0; i < pointerListenerList.Count; i++)
        {

            PointerListener pointerListener = pointerListenerList[i];

            if (i < 4 + ability)
            {
                if (getPlayer().getBerserk())
                {
                    if(i != 0 && i!=3 )
                        pointerListener.setLock();
                }
                else
                {
                    pointerListener.unlock();
                }
            }
            else
            {
                pointerListener.setLock();
            }
        }

    }

    public Inventory getInventory()
    {
        return inv;
    }

    /// <summary>
    /// Takes the action-22 button off the panel, frees its saved slot and destroys the button. Only
    /// the first such button is handled.
    /// </summary>
    public void removeResurrect()
    {
        for (int i = 0; i < pointerListenerList.Count; i++)
        {

            PointerListener pointerListener = pointerListenerList[i];
            if (pointerListener.id == 22)
            {
                pointerListenerList.RemoveAt(i);
                for (int j = 0; j < savedActionList.Length; j++)
                {
                    SavedAction savedAction = savedActionList[j];
                    if (savedAction.getActionID() == pointerListener.id)
                    {
                        savedAction.unlearnAction();
                        savedAction.setActionID(-1);

                        break;
                    }
                }
                Destroy(pointerListener.gameObject);
                break;
            }
        }
    }

    /// <summary>
    /// Same range rule as refreshActionButtons, without the berserk case. Button 2 is left
    /// untouched.
    /// </summary>
    public void refreshActionButtonsCharge()
    {
        for (int i = 0; i < pointerListenerList.Count; i++)
        {
            if (i == 2) continue;


            if (i < 4 + ability)
            {
                pointerListenerList[i].unlock();
            }
            else
            {
                
                pointerListenerList[i].setLock();

            }
        }

    }

    /// <summary>
    /// Places each learned action at its learned slot in a 9-slot table, then creates buttons in
    /// slot order. Actions of category -1 become passive buttons.
    /// </summary>
    private void generateActionButtons()
    {
        // This local hides the field of the same name. The field is reached through this.
        SavedAction[] savedActionList = new SavedAction[9];
        for (int i = 0; i < this.savedActionList.Length; i++)
        {
            if (this.savedActionList[i].isLearned)
                savedActionList[this.savedActionList[i].learnedSlotID] = this.savedActionList[i];
        }

        for (int i = 0; i < savedActionList.Length; i++)
        {
            if (savedActionList[i] == null) continue;
            GameObject newAction = Instantiate(actionButtonPrefab);

            Transform newActionTransform = newAction.GetComponent<Transform>();
            newActionTransform.SetParent(actionButtonPanel);
            newActionTransform.position = this.transform.position;
            newActionTransform.localScale = new Vector3(1, 1, 1);
            newActionTransform.GetChild(0).GetComponent<Image>().sprite = savedActionList[i].getSprite();
            PointerListener pointerListener = newActionTransform.GetComponent<PointerListener>();
            // Button positions are passed as 1-based numbers.
            pointerListener.initiate(savedActionList[i].getActionID(), this, i + 1);
            if(actionList[savedActionList[i].getActionID()].category == -1)
            {
                pointerListener.setPassive();
            }
            this.pointerListenerList.Add(pointerListener);
        }
        this.changeOccured = true;
    }

    public bool canAttack()
    {
        return isAbleToMove && player.isTurn();
    }

    public void setCanAttack(bool val)
    {
        isAbleToMove = val;
    }

    public Action getActionByID(int id)
    {
        return actionList[id];
    }

    public Action getAction(String actionName)
    {
        int actionId = getActionId(actionName);

        return actionList[actionId];
    }

    /// <summary>
    /// Returns the index of the last action with that name, or -1 when no action has it.
    /// </summary>
    public int getActionId(String actionName)
    {
        int value = -1;
        bool found = false;
        for (int i = 0; i < actionList.Count; i++)
        {
            if (actionList[i].getName() == actionName)
            {
                value = i;
                found = true;
            }
        }
        if (!found)
        {
            return value;
        }
        else
            return value;

    }

    /// <summary>
    /// Slots 0 to 3 get actions 0 to 3; the rest get -1, which findEmptyActionSlot treats as empty.
    /// </summary>
    void initiateSavedActionList()
    {
        for (int i = 0; i < savedActionList.Length; i++)
        {
            savedActionList[i] = new SavedAction(actionSpriteList);
            if (i < 4)
            {
                savedActionList[i].initiate(i, 0, i);
            }
            else
            {
                savedActionList[i].initiate(i, 0, -1);
            }
        }
    }

    /// <summary>
    /// Fills the first empty slot with the action at level 0. When all 21 slots are used, it only
    /// logs.
    /// </summary>
    void addActionToPanel(int actionID)
    {
        int emptyActionSlot = findEmptyActionSlot();
        if (emptyActionSlot == -1)
        {
            Debug.Log("NO EMPTY SLOT FOUND - CANNOT LEARN MORE");
            return;
        }
        savedActionList[emptyActionSlot].initiate(emptyActionSlot, 0, actionID);
    }

    /// <summary>
    /// Returns the slot ID of the first slot whose action is -1, or -1 when all are taken.
    /// </summary>
    int findEmptyActionSlot()
    {
        for (int i = 0; i < savedActionList.Length; i++)
        {
            if (savedActionList[i].getActionID() == -1)
                return savedActionList[i].slotID;
        }

        return -1;
    }

    public SavedAction[] getSavedActions()
    {
        return savedActionList;
    }

    public int getAbility()
    {
        return (int)ability;
    }

    /// <summary>
    /// Moves the active side's sprites in front and the other side's behind, including a boss when
    /// present.
    /// </summary>
    public void bringToFront(bool boolIsPlayer)
    {
        if (boolIsPlayer)
        {
            if (characterBuilderPlayer != null)
                characterBuilderPlayer.bringToFront();
            if (characterBuilderOpponent != null)
                characterBuilderOpponent.brintToBack();
            if (boss != null)
                boss.bringToBack();
        }
        else
        {
            if (characterBuilderPlayer != null)
                characterBuilderPlayer.brintToBack();
            if (characterBuilderOpponent != null)
                characterBuilderOpponent.bringToFront();
            if (boss != null)
                boss.bringToFront();
        }

    }

    /// <summary>
    /// Changes the player's look and refreshes both builders, the in-scene one and the image one,
    /// when present.
    /// </summary>
    public void changeBody(int id)
    {
        playSound("click");
        savedCharacterList[0].changeBody(id);
        if (characterBuilderPlayer != null)
        {
			characterBuilderPlayer.updateSprites();

        }
        if (characterBuilderPlayerImage != null)
        {
            characterBuilderPlayerImage.updateSprites();
        }
    }
    public void changeBeard(int id)
    {
        playSound("click");

        savedCharacterList[0].changeBeard(id);
        if (characterBuilderPlayer != null)
        {
			characterBuilderPlayer.updateSprites();

        }
        if (characterBuilderPlayerImage != null)
        {
            characterBuilderPlayerImage.updateSprites();
        }
    }
    public void changeHair(int id)
    {
        playSound("click");

        savedCharacterList[0].changeHair(id);

        if (characterBuilderPlayer != null)
        {
			characterBuilderPlayer.updateSprites();

        }

        if (characterBuilderPlayerImage != null)
        {
            characterBuilderPlayerImage.updateSprites();
        }
    }

    public void changeHairColor(int id)
    {
        playSound("click");
        savedCharacterList[0].changeHairColor(id);
        if (characterBuilderPlayer != null)
        {
			characterBuilderPlayer.updateSprites();

        }
        if (characterBuilderPlayerImage != null)
        {
            characterBuilderPlayerImage.updateSprites();
        }
    }

    void changeEyes(int id)
    {
        playSound("click");
        savedCharacterList[0].changeEyes(id);
        if (characterBuilderPlayer != null)
        {
			characterBuilderPlayer.updateSprites();

        }
        if (characterBuilderPlayerImage != null)
        {
            characterBuilderPlayerImage.updateSprites();
        }
    }

    public void generateRandomCharacter()
    {
        playSound("click");
        savedCharacterList[0].generateRandomChar();
        if (characterBuilderPlayer != null)
        {
			characterBuilderPlayer.updateSprites();

        }
        if (characterBuilderPlayerImage != null)
        {
            characterBuilderPlayerImage.updateSprites();
        }
    }

    /// <summary>
    /// Equipment changes go through the player's display, so both builders redraw with the new
    /// gear.
    /// </summary>
    public void updateEquipment(int[] equipment, bool hidesHair)
    {
        savedCharacterList[0].updateEquipment(equipment, hidesHair);
        if (characterBuilderPlayer != null)
        {
			characterBuilderPlayer.updateSprites();

        }
        if (characterBuilderPlayerImage != null)
        {
            characterBuilderPlayerImage.updateSprites();
        }
    }

    public void setCurrentWeapon(String weaponType)
    {
        currentWeapon = weaponType;
    }

    public void setCurrentEnemyWeapon(String weaponType)
    {
        currentEnemyWeapon = weaponType;
    }

    /// <summary>
    /// The player's weapon is whatever setCurrentWeapon stored. Bosses 64, 66, 67 and 68 use fixed
    /// weapon types; boss 65 and all other opponents use the weapon type set in setEnemy.
    /// </summary>
    public string getWeapon(bool isPlayer)
    {
        if (isPlayer)
            return (currentWeapon);
        else
        {
            if (currentOpponentIndex == bossID[0])
                return "Mace";
            if (currentOpponentIndex == bossID[1])
                return currentEnemyWeapon;
            if (currentOpponentIndex == bossID[2])
                return "Axe";
            if (currentOpponentIndex == bossID[3])
                return "Dagger";
            if (currentOpponentIndex == bossID[4])
                return "Sword";


            return currentEnemyWeapon;
        }
    }

    /// <summary>
    /// Creates all 78 displays with the loaded sprites and colors. Slot 0 becomes the player, and
    /// slot 1 (opponent 0) starts unlocked.
    /// </summary>
    void generateCharacterDisplays()
    {

        for (int i = 0; i < savedCharacterList.Length; i++)
        {
            savedCharacterList[i] = new SavedCharacterDisplay(beardSprite, hairSprite, bodySprite, eyeSprite, eyeBrowSprite
                , equipmentHelmetSprite, equipmentWeaponSprite, equipmentShieldSprite, equipmentArmorSprite
                , hairColors, eyeColors);

            if (i == 0)
            {
                savedCharacterList[i].generatePlayer();
            }
            else if (i == 1 )
            {
                savedCharacterList[i].locked = false;
            }
        }
    }

    /// <summary>
    /// Replaces display slot getChapterSum() (64, opponent 63) with a new random look without
    /// items, and leaves it unlocked.
    /// </summary>
    public void generateLastCharacterDisplay()
    {
        savedCharacterList[getChapterSum()] = new SavedCharacterDisplay(beardSprite, hairSprite, bodySprite, eyeSprite, eyeBrowSprite
                , equipmentHelmetSprite, equipmentWeaponSprite, equipmentShieldSprite, equipmentArmorSprite
                , hairColors, eyeColors);

        savedCharacterList[getChapterSum()].generateRandomChar();
        savedCharacterList[getChapterSum()].resetItems();
        savedCharacterList[getChapterSum()].locked = false;
    }

    /// <summary>
    /// Gives slots 1 to 69, which cover the regular opponents and the bosses but not the critters,
    /// new random looks without items. It keeps slots 1 and 64 unlocked.
    /// </summary>
    void reGenerateCharacterDisplays()
    {
        this.newGame = true;

        savedCharacterList[0].resetItems();

        if (characterBuilderPlayer != null)
        {
            characterBuilderPlayer.updateSprites();
        }
        if (characterBuilderPlayerImage != null)
        {
            characterBuilderPlayerImage.updateSprites();
        }

        for (int i = 1; i < enemyCount+bossCount + 1; i++)
        {
            savedCharacterList[i].generateRandomChar();
            savedCharacterList[i].resetItems();
            if (i == 1 || i == getChapterSum())
            {
                savedCharacterList[i].locked = false;
            }
        }
    }

    public SavedCharacterDisplay getPlayerSavedCharacter()
    {
        return savedCharacterList[0];
    }

    public SavedCharacterDisplay getSavedCharacter(int i)
    {
        return savedCharacterList[i + 1];
    }

    /// <summary>
    /// Copies the player's look and name into the static saved-player fields.
    /// </summary>
    void savePlayerCharacterPreferene()
    {
        SavedCharacterDisplay.savedPlayer[0] = savedCharacterList[0].hairID;
        SavedCharacterDisplay.savedPlayer[1] = savedCharacterList[0].bodyID;
        SavedCharacterDisplay.savedPlayer[2] = savedCharacterList[0].beardID;
        SavedCharacterDisplay.savedPlayer[3] = savedCharacterList[0].hairColorID;
        SavedCharacterDisplay.savedPlayer[4] = savedCharacterList[0].eyeColorID;
        SavedCharacterDisplay.savedPlayerName = savedCharacterList[0].characterName;
    }

    /// <summary>
    /// Writes the static saved-player look back into the index-0 keys. After a wipe,
    /// loadCharacterDisplay then finds the remembered look.
    /// </summary>
    void loadPlayerCharacterPreference()
    {
        PlayerPrefs.SetInt("hairID" + 0, SavedCharacterDisplay.savedPlayer[0]);
        PlayerPrefs.SetInt("bodyID" + 0, SavedCharacterDisplay.savedPlayer[1]);
        PlayerPrefs.SetInt("beardID" + 0, SavedCharacterDisplay.savedPlayer[2]);
        PlayerPrefs.SetInt("hairColorID" + 0, SavedCharacterDisplay.savedPlayer[3]);
        PlayerPrefs.SetInt("eyeColorID" + 0, SavedCharacterDisplay.savedPlayer[4]);
        PlayerPrefs.SetString("charName" + 0, SavedCharacterDisplay.savedPlayerName);
    }

    /// <summary>
    /// During an unfinished battle, unless the game was won or is over, nothing is written.
    /// Otherwise every display's look, gear, flags and name is saved, and the created flag is set.
    /// </summary>
    public void saveCharacterDisplay()
    {
        if (scene == "BattleScene" && !gameWon && !player.getGameOver())
        {
            //Do not save
        }
        else
        {
            for (int i = 0; i < savedCharacterList.Length; i++)
            {
                PlayerPrefs.SetInt("hairID" + i, savedCharacterList[i].hairID);
                PlayerPrefs.SetInt("bodyID" + i, savedCharacterList[i].bodyID);
                PlayerPrefs.SetInt("beardID" + i, savedCharacterList[i].beardID);
                PlayerPrefs.SetInt("hairColorID" + i, savedCharacterList[i].hairColorID);
                PlayerPrefs.SetInt("eyeColorID" + i, savedCharacterList[i].eyeColorID);
                PlayerPrefs.SetInt("weaponID" + i, savedCharacterList[i].weaponID);
                PlayerPrefs.SetInt("armorID" + i, savedCharacterList[i].armorID);
                PlayerPrefs.SetInt("helmetID" + i, savedCharacterList[i].helmetID);
                PlayerPrefs.SetInt("shieldID" + i, savedCharacterList[i].shieldID);
                PlayerPrefs.SetInt("hidesHair" + i, savedCharacterList[i].hidesHair ? 1 : 0);

                PlayerPrefs.SetInt("alive" + i, savedCharacterList[i].alive ? 1 : 0);
                PlayerPrefs.SetInt("locked" + i, savedCharacterList[i].locked ? 1 : 0);

                PlayerPrefs.SetString("charName" + i, savedCharacterList[i].characterName);
            }

            characterDisplayCreated = true;
            PlayerPrefs.SetInt("characterDisplayCreated", characterDisplayCreated ? 1 : 0);
        }
    }

    /// <summary>
    /// Does nothing until a save has set the created flag. Missing keys default to alive, locked
    /// and the name N/A.
    /// </summary>
    public void loadCharacterDisplay()
    {

        characterDisplayCreated = PlayerPrefs.GetInt("characterDisplayCreated", 0) == 1 ? true : false;

        if (!characterDisplayCreated)
        {
            Debug.Log("DO NOT LOAD CHARACTER DISPLAYS");
            return;
        }
        for (int i = 0; i < savedCharacterList.Length; i++)
        {
            savedCharacterList[i].hairID = PlayerPrefs.GetInt("hairID" + i);
            savedCharacterList[i].bodyID = PlayerPrefs.GetInt("bodyID" + i);
            savedCharacterList[i].beardID = PlayerPrefs.GetInt("beardID" + i);
            savedCharacterList[i].hairColorID = PlayerPrefs.GetInt("hairColorID" + i);
            savedCharacterList[i].eyeColorID = PlayerPrefs.GetInt("eyeColorID" + i);
            savedCharacterList[i].weaponID = PlayerPrefs.GetInt("weaponID" + i);
            savedCharacterList[i].armorID = PlayerPrefs.GetInt("armorID" + i);
            savedCharacterList[i].helmetID = PlayerPrefs.GetInt("helmetID" + i);
            savedCharacterList[i].shieldID = PlayerPrefs.GetInt("shieldID" + i);
            savedCharacterList[i].hidesHair = PlayerPrefs.GetInt("hidesHair" + i) == 0 ? false : true;

            savedCharacterList[i].alive = PlayerPrefs.GetInt("alive" + i, 1) == 0 ? false : true;
            savedCharacterList[i].locked = PlayerPrefs.GetInt("locked" + i, 1) == 0 ? false : true;


            savedCharacterList[i].characterName = PlayerPrefs.GetString("charName" + i, "N/A");
        }
    }

    /// <summary>
    /// Clears every equipment slot to -1, shows hair, and marks the player alive and unlocked with
    /// the name N/A.
    /// </summary>
    void initiatePlayerSavedCharacter()
    {
        savedCharacterList[0].weaponID = -1;
        savedCharacterList[0].armorID = -1;
        savedCharacterList[0].helmetID = -1;
        savedCharacterList[0].shieldID = -1;
        savedCharacterList[0].hidesHair = false;

        savedCharacterList[0].alive = true;
        savedCharacterList[0].locked = false;


        savedCharacterList[0].characterName = "N/A";
    }


    /// <summary>
    /// Reads the first eight characters as four two-digit hex bytes, R, G, B, A, each divided by
    /// 255: a pair 80 gives 128/255. Longer strings are logged and then cut to eight; shorter ones
    /// throw IndexOutOfRangeException.
    /// </summary>
    Color getColor(String colorStr)
    {
        if (colorStr.Length > 8)
        {
            Debug.Log("ERROR COLOR STRING: " + colorStr);
        }
        int Rvalue = System.Convert.ToInt32("" + colorStr[0] + colorStr[1], 16);
        int Gvalue = System.Convert.ToInt32("" + colorStr[2] + colorStr[3], 16);
        int Bvalue = System.Convert.ToInt32("" + colorStr[4] + colorStr[5], 16);
        int Avalue = System.Convert.ToInt32("" + colorStr[6] + colorStr[7], 16);

        return new Color((float)Rvalue / 255, (float)Gvalue / 255, (float)Bvalue / 255, (float)Avalue / 255);
    }

    string getColorString(Color color)
    {
        return string.Format("{0,2:X}{1,2:X}{2,2:X}{3,2:X}", color.r, color.g, color.b, color.a);
    }

}
