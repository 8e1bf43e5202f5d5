/*
 * Holds the game's settings, gem balance and global item slots as static state, loads and saves
 * them through PlayerPrefs, and drives the options menu's toggle objects from that state. Start
 * calls activateToggles, which reloads all options before it sets each toggle's visibility. Each
 * toggle handler flips a stored PlayerPrefs value, copies it into a static field and shows or
 * hides the matching GameObject. Gem changes and item purchases are written back at once through
 * saveGlobalItems, while saveOptions also stores the on/off flags and the current language.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Option : MonoBehaviour {

    public GameObject soundOnToggle;
    public GameObject musicOnToggle;
    public GameObject adsToggle;
    public GameObject testModeToggle;

    public GameObject GooglePlay;
    public GameObject GameCenter;

    public GameObject GooglePlayToggle;
    public GameObject GameCenterToggle;

    public GameStatus gameStatus;

    public GameObject RemoveAd;
    public GameObject toggleAd;

    //---------------GLOBAL-------------------------
    public static bool testMode = false;

    //--------TEMPORARY---------------------
    public static bool zeroDamage = false;
    public static bool invinsible = false;
    public static bool powerOverWhelming = false;

    public static bool adOption = true;
    public static bool onGlobalItems = true;
    public static bool hasCrucifix = true;
    /// <summary>
    /// One value per global item slot, stored under GLOBAL_ITEM_PREF plus the slot index;
    /// buyGlobalItem writes 1 into a slot.
    /// </summary>
    public static int[] savedItems = new int[8];
    /// <summary>
    /// Item ids, quantities and gem prices are parallel arrays read by position; each has eight
    /// entries, matching savedItems.
    /// </summary>
    public static int[] globalItemsAvailable = new int[] { 40, 41, 60, 80, 102, 83, 109, 162 };
    public static int[] globalItemsQty = new int[] { 1, 1, 1, 3, 3, 1, 1, 1 };
    public static int[] globalItemPrice = new int[] { 70, 95, 95, 125, 155, 180, 210, 330 };

    private static int gemCount = 0;
    public GameObject gemGameObject;
    /// <summary>
    /// One flag per donation tier, set to 1 once that tier's gems were granted; indexes line up
    /// with gemOnPurchase, so tier 2 pays 350 gems.
    /// </summary>
    private static int[] receiveGemsForDonations = new int[3];
    private static int[] gemOnPurchase = new int[] { 30, 100, 350 };

    public static string GOOGLE_STORE_LINK = "https://play.google.com/store/apps/details?id=com.examplestudio.gladiatorrising";
    public static string IOS_STORE_LINK = "https://itunes.apple.com/us/app/gladiator-rising/idAPP_ID_PLACEHOLDER";

    public static bool musicOn;
    public static bool soundOn;
    public static bool adsOn;
    public static bool isSignedIn;
    public static bool isFriendInvited;
    /// <summary>
    /// Prefix keys get a slot index appended, e.g. GLOBAL_ITEM_PREF + 3 names the fourth item slot.
    /// </summary>
    private const string GLOBAL_ITEM_PREF = "global_item_preference_";
    private const string GLOBAL_GEM_COUNT_PREF = "global_gem_count";

    private const string GEM_RECEIVED_PREF = "gem_received_count";
    private const string FRIEND_INVITED="FRIEND_INVITED";
    public Text testText;

    // Use this for initialization
    void Start () {



        activateToggles();
        toggleAd.SetActive(adOption);
        // Both social buttons are hidden, then setPlayCenter shows only GooglePlay again, so
        // GameCenter stays hidden.
        GooglePlay.SetActive(false);
        GameCenter.SetActive(false);
        setPlayCenter(true);
	}

    private void activateToggles()
    {
        loadOptions();
        soundOnToggle.SetActive(soundOn);
        musicOnToggle.SetActive(musicOn);
        adsToggle.SetActive(adsOn);
        testModeToggle.SetActive(testMode);
        GooglePlayToggle.SetActive(isSignedIn);
        GameCenterToggle.SetActive(isSignedIn);
    }

    public void signIn()
    {
        // Appends to the on-screen text rather than replacing it, so earlier messages stay
        // visible.
        if(testMode)
            testText.text = string.Format("{0} Loaded signIn: {1}({3}) Auth:{2} ", testText.text, isSignedIn, Social.localUser.authenticated, PlayerPrefs.GetInt("isSignedIn", 0));

        Debug.Log("IS SIGN IN:" + isSignedIn);
        // Authentication is retried only when the stored flag says the player wants to be signed
        // in but the live session is not authenticated.
        if (!Social.localUser.authenticated && isSignedIn)
        {
            gameStatus.setupGooglePlay(this);
        }

        
    }

    public static void loadOptions()
    {
        Debug.Log("LOAD OPTIONS" + isFriendInvited);
        soundOn = PlayerPrefs.GetInt("isSound", 1) == 1 ? true : false;
        musicOn = PlayerPrefs.GetInt("isMusic", 1) == 1 ? true : false;
        adsOn = PlayerPrefs.GetInt("isAds", 1) == 1 ? true : false;
        // Sign-in defaults to 1, so a fresh install counts as signed in and signIn will try to
        // authenticate; invites and test mode default to off.
        isSignedIn = PlayerPrefs.GetInt("isSignedIn", 1) == 1 ? true : false;
        isFriendInvited = PlayerPrefs.GetInt(FRIEND_INVITED, 0) == 1 ? true : false;
        testMode = PlayerPrefs.GetInt("testMode", 0) == 1;

        // Every options load also reloads global items, donation flags and the gem count.
        loadGlobalItems();
    }

    public static void saveOptions()
    {
        PlayerPrefs.SetInt("isSound", soundOn ? 1 : 0);
        PlayerPrefs.SetInt("isMusic", musicOn ? 1 : 0);
        PlayerPrefs.SetInt("isAds", adsOn ? 1 : 0);
        PlayerPrefs.SetInt("isSignedIn", isSignedIn ? 1 : 0);
        PlayerPrefs.SetInt(FRIEND_INVITED, isFriendInvited?1:0 );
        PlayerPrefs.SetInt("testMode", testMode ? 1 : 0);

        Translator.saveCurrentLanguage();
        saveGlobalItems();
    }

    public void toggleGooglePlay()
    {
        // Chooses by the live authentication state, not by the stored isSignedIn flag; signing in
        // is handed to gameStatus along with this instance.
        bool wasSignedIn = Social.localUser.authenticated;
        gameStatus.playSound("click");
        if (!wasSignedIn)
        {
           gameStatus.setupGooglePlay(this);
        }
        else
        {
           gameStatus.SignOut();
           setSignIn(false, "out");
        }
    }

    public void setSignIn(bool val, string code)
    {
        GooglePlayToggle.SetActive(val);
        GameCenterToggle.SetActive(val);
        // Written to PlayerPrefs at once, so the choice persists without a saveOptions call.
        PlayerPrefs.SetInt("isSignedIn", val ? 1 : 0);
        isSignedIn = val;
        testText.text = string.Format("{0} sign in: {1} ({2})", testText.text, val, PlayerPrefs.GetInt("isSignedIn", 1));
    }

    public static int getGemCount()
    {
        return gemCount;
    }

    public void toggleSound()
    {
        // The stored value, not soundOn, is flipped: a stored 1 gives val false and stores 0.
        bool val = PlayerPrefs.GetInt("isSound", 1) == 1 ? true : false;
        val = !val;
        PlayerPrefs.SetInt("isSound", val ? 1 : 0);
        soundOn = val;
        // The click sounds only when sound was just switched on.
        if(val)
            gameStatus.playSound("click");
        soundOnToggle.SetActive(val);
    }

    public void toggleMusic()
    {
        bool val = PlayerPrefs.GetInt("isMusic", 1) == 1 ? true : false;
        val = !val;
        PlayerPrefs.SetInt("isMusic", val ? 1 : 0);
        musicOn = val;
        musicOnToggle.SetActive(val);
        gameStatus.setMusic(val);
    }

    public void toggleAds()
    {
    }

    public void ToggleTestMode()
    {
        bool val = PlayerPrefs.GetInt("testMode", 0) == 1 ? true : false;
        val = !val;
        PlayerPrefs.SetInt("testMode", val ? 1 : 0);
        testMode = val;
        gameStatus.playSound("click");
        testModeToggle.SetActive(val);
    }

    public void removeAds()
    {
        PlayerPrefs.SetInt("isAds", 0);
        adsOn = false;
        if (adsToggle != null)
        {
            adsToggle.SetActive(false);
        }

    }

    public static void addGems(int count)
    {
        // Each gem change is saved at once; saveGlobalItems also writes the item and donation
        // arrays.
        gemCount += count; 
        saveGlobalItems();
        GameStatus.playCoin();

    }


    public bool inviteFriend()
    {
        // One-time reward: the first call grants 20 gems and returns true; later calls return
        // false, also after a restart because the flag is stored.
        if (!isFriendInvited)
        {
            isFriendInvited = true;
            PlayerPrefs.SetInt(FRIEND_INVITED, 1);
            addGems(20);
            showGem();
            return true;
        }
        return false;
    }

    public void setUpDebugText()
    {
        if (!testMode)
            return;
        string debugText = null;
        for (int i = 0; i < receiveGemsForDonations.Length; i++)
            debugText += "gem_" + i + " value:" + receiveGemsForDonations[i] + "\n";
        debugText += "Ads to show: " + adsOn;
    }

    //Use to check if donation purchase was activated
    public void checkForDonation(int i)
    {
        // Pays out only while the tier's flag is 0, so repeated checks for the same tier grant
        // gems once; i must be 0 to 2.
        if ( receiveGemsForDonations[i] == 0)
        {
            addGems(gemOnPurchase[i]);
            receiveGemsForDonations[i] = 1;
            showGem();
        }
    }

   
    public void updateReceipt(string str)
    {
        if (!testMode)
            return; 
        if (str == null)
            str = "NULL";
    }

    public void showGem()
    {
        Debug.Log("show gem: " + gemGameObject);
        if (gemGameObject != null)
            gemGameObject.SetActive(true);
    }

    public void purchaseDonation(int i)
    {
        // Unlike checkForDonation, this grants the tier's gems on every call, whatever its flag
        // holds.
        addGems(gemOnPurchase[i]);
        receiveGemsForDonations[i] = 1;
        showGem();
    }

    private static void loadGlobalItems()
    {
        for (int i = 0; i < savedItems.Length; i++)
            savedItems[i] = PlayerPrefs.GetInt(GLOBAL_ITEM_PREF + i, savedItems[i]);
        for (int i = 0; i < receiveGemsForDonations.Length; i++)
            receiveGemsForDonations[i] = PlayerPrefs.GetInt(GEM_RECEIVED_PREF + i, receiveGemsForDonations[i]);

        gemCount = PlayerPrefs.GetInt(GLOBAL_GEM_COUNT_PREF, 0);
    }

    private static void saveGlobalItems()
    {
        for (int i = 0; i < savedItems.Length; i++)
            PlayerPrefs.SetInt(GLOBAL_ITEM_PREF + i, savedItems[i]);
        for (int i = 0; i < receiveGemsForDonations.Length; i++)
            PlayerPrefs.SetInt(GEM_RECEIVED_PREF + i, receiveGemsForDonations[i]);
        PlayerPrefs.SetInt(GLOBAL_GEM_COUNT_PREF, gemCount);
    }

    public static void setGlobalItem(int id, int value)
    {
        // id indexes savedItems directly, so it must lie between 0 and 7.
        savedItems[id] = value;
        saveGlobalItems();
    }

    public static void buyGlobalItem(int id, int price)
    {
        // Subtracts price from gemCount, marks slot id with 1, and setGlobalItem then saves both.
        gemCount -= price;
        setGlobalItem(id, 1);
    }

    private void setPlayCenter(bool val)
    {
        // Only GooglePlay is switched; GameCenter keeps the state Start gave it.
        GooglePlay.SetActive(val);
    }

    

}
