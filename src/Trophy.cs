/*
 * Tracks score, best score and lifetime play statistics in static fields persisted through
 * PlayerPrefs. Counters check thresholds and ask GameStatus to unlock trophies by name. Each
 * instance wraps one trophy's JSON object and takes a list index from a static counter that
 * increments in the constructor. initiateTrophies must therefore run after every trophy is
 * constructed, since it sizes the shared unlocked, just-unlocked and date arrays by that count.
 * Those arrays must exist before load, unlock, save or animate touch them. Title and description
 * use per-language JSON keys and fall back to English.
 */
using UnityEngine;
using LitJson;

public class Trophy
{
    /// <summary>
    /// PlayerPrefs keys for the current score, best score and new-best flag.
    /// </summary>
    public static string GAME_SCORE = "game_score";
    public static string BEST_SCORE = "game_score_best";
    public static string NEW_BEST_SCORE = "new_game_score_best";

    /// <summary>
    /// Number of trophies constructed so far; each new trophy takes the current value as its
    /// listIndex.
    /// </summary>
    static int count = 0;
    static int gamesPlayed = 0;
    static int gamesWon = 0;
    static int gladiatorsDefeated = 0;
    static float timePlayed = 0;
    static int gameScore = 0;
    static int bestScore = 0;
    /// <summary>
    /// Sized from GameStatus.bossCount and reallocated by initiateTrophies; saveStatics and
    /// loadStatics iterate over its length.
    /// </summary>
    static bool[] bossKilled = new bool[GameStatus.bossCount];

    static bool isBestScore = false;

    private int listIndex;
    static bool playWarrior;
    static bool playRogue;
    static bool playMage;

    /// <summary>
    /// These three arrays run parallel to each other, indexed by listIndex, and are allocated by
    /// initiateTrophies.
    /// </summary>
    public static bool[] trophiesUnlocked;
    public static bool[] justUnlocked;
    public static string[] dateUnlocked;

    //private data
    int id;
    /// <summary>
    /// Filled from the JSON "string" key and returned by getName; trophyName comes from "name".
    /// </summary>
    string name;

    string dateAchieved;

    string trophyName;
    string trophyDescription;

    /// <summary>
    /// Kept so getTitle and getDescription can look up language-specific keys later.
    /// </summary>
    JsonData trophy;

    bool unlocked = false;
    bool toAnimate = true;

    int spriteId;

    GameStatus gameStatus;


    public Trophy(JsonData trophy, GameStatus gameStatus)
    {
        this.gameStatus = gameStatus;
        this.trophy = trophy;
        //assign private data
        this.id = (int)trophy["id"];
        this.spriteId = (int)trophy["spriteID"];
        this.name = trophy["string"].ToString();
        this.trophyName = trophy["name"].ToString();
        this.trophyDescription = trophy["description"].ToString();

        // Construction order decides the index: the first trophy built gets 0, the next 1, and so
        // on.
        this.listIndex = Trophy.count;
        Trophy.count++;

    }

    public static void addToScore(int amount)
    {
        // Zero or negative amounts are ignored, so the score never goes down here.
        if (amount <= 0)
            return;
        Trophy.gameScore += amount;
        Trophy.updateScore(Trophy.gameScore);
    }

    private static void updateScore(int score)
    {
        Trophy.gameScore = score;
        // The current score is written on every call. The best score and new-best flag change only
        // when the current score goes above the best.
        PlayerPrefs.SetInt(GAME_SCORE, Trophy.gameScore);

        if (Trophy.gameScore > Trophy.bestScore) {
            Trophy.bestScore = Trophy.gameScore;
            PlayerPrefs.SetInt(Trophy.NEW_BEST_SCORE, 1);
            PlayerPrefs.SetInt(Trophy.BEST_SCORE, Trophy.gameScore);
        }

    }

    public static bool getIsBest()
    {
        // Reading the flag clears it, so a new best is reported true only once.
        bool returnBool = PlayerPrefs.GetInt(Trophy.NEW_BEST_SCORE, 0) == 1 ? true : false;
        PlayerPrefs.SetInt(Trophy.NEW_BEST_SCORE, 0);
        return returnBool;
    }

    public static void resetScore()
    {
        // Only the current score is zeroed; the best score is kept and saved again.
        PlayerPrefs.SetInt(Trophy.GAME_SCORE, 0);
        Trophy.gameScore = 0;
        PlayerPrefs.SetInt(Trophy.BEST_SCORE, Trophy.bestScore);
    }

    public static void loadScores()
    {
        Trophy.gameScore = PlayerPrefs.GetInt(Trophy.GAME_SCORE, 0);
        Trophy.bestScore = PlayerPrefs.GetInt(Trophy.BEST_SCORE, 0);
    }

    public static void saveScores()
    {
        PlayerPrefs.SetInt(Trophy.GAME_SCORE, Trophy.gameScore);
        PlayerPrefs.SetInt(Trophy.BEST_SCORE, Trophy.bestScore);
    }

    public static int getGameScore()
    {
        return Trophy.gameScore;
    }

    public static int getBestScore()
    {
        return Trophy.bestScore;
    }

    //returns true if it actually unlocked achievements
    public bool unlock()
    {
        // The achievement is reported to GameStatus on every call, even when the trophy is already
        // unlocked and false is returned.
        this.gameStatus.UnlockAchievement(this.getTrophyID());
        if (this.unlocked == true)
            return false;
        this.unlocked = true;
        // Stored as DateTime.Now text in the current culture's default format.
        this.dateAchieved = System.DateTime.Now.ToString();
        this.toAnimate = true;
        Trophy.trophiesUnlocked[this.listIndex] = true;
        Trophy.justUnlocked[this.listIndex] = true;
        Trophy.dateUnlocked[this.listIndex] = this.dateAchieved;
        return true;
    }

    private string getTrophyID()
    {
        string id = string.Empty;
        // For example, trophyName "Kill Ten" gives "achievement_kill_ten".
        id = "achievement " + this.trophyName;
        id = id.ToLower();
        id = id.Replace(' ','_');
        return id;
    }

    public static void initiateTrophies()
    {
        // Sized by count, so every trophy must be constructed first; indices at or beyond it throw
        // later.
        trophiesUnlocked = new bool[Trophy.count];
        justUnlocked = new bool[Trophy.count];
        dateUnlocked = new string[Trophy.count];
        // The statistics are reset in memory only; loadStatics must run afterwards to restore
        // saved values.
        Trophy.gamesPlayed = 0;

        Trophy.gamesWon = 0;
        Trophy.gladiatorsDefeated = 0;

        Trophy.timePlayed = 0;

        Trophy.playWarrior = false;
        Trophy.playRogue = false;
        Trophy.playMage = false;

        Trophy.bossKilled = new bool[GameStatus.bossCount];

    }

    public static void saveStatics() {
        PlayerPrefs.SetInt("gamesPlayed", Trophy.gamesPlayed);
        PlayerPrefs.SetInt("gamesWon", Trophy.gamesWon);
        PlayerPrefs.SetInt("gladiatorsDefeated", Trophy.gladiatorsDefeated);
        PlayerPrefs.SetFloat("timePlayed", Trophy.timePlayed);
        PlayerPrefs.SetInt("playWarrior", Trophy.playWarrior ? 1 : 0);
        PlayerPrefs.SetInt("playRogue", Trophy.playRogue ? 1 : 0);
        PlayerPrefs.SetInt("playMage", Trophy.playMage ? 1 : 0);
        for (int i = 0; i < Trophy.bossKilled.Length; i++) {
            // One key per boss, such as "bossKill-0", stored as 0 or 1.
            PlayerPrefs.SetInt("bossKill-" + i, ( Trophy.bossKilled[i] ? 1 : 0));
        }
    }
    public static void loadStatics() {
        Trophy.gamesPlayed = PlayerPrefs.GetInt("gamesPlayed", 0);
        Trophy.gamesWon = PlayerPrefs.GetInt("gamesWon", 0);
        Trophy.gladiatorsDefeated = PlayerPrefs.GetInt("gladiatorsDefeated", 0);
        Trophy.timePlayed = PlayerPrefs.GetFloat("timePlayed", 0);
        // Any non-zero stored value reads as true.
        Trophy.playWarrior = PlayerPrefs.GetInt("playWarrior", 0) == 0 ? false : true;
        Trophy.playRogue = PlayerPrefs.GetInt("playRogue", 0) == 0 ? false : true;
        Trophy.playMage = PlayerPrefs.GetInt("playMage", 0) == 0 ? false : true;
        for (int i = 0; i < Trophy.bossKilled.Length; i++)
        {
            Trophy.bossKilled[i] = PlayerPrefs.GetInt("bossKill-" + i, 0) == 0 ? false : true;
        }
    }

    public void save() {
        PlayerPrefs.SetInt("TrophyUnlocked-" + this.listIndex, Trophy.trophiesUnlocked[this.listIndex]? 1 : 0);
        PlayerPrefs.SetInt("TrophyJustUnlocked-" + this.listIndex, Trophy.justUnlocked[this.listIndex] ? 1 : 0);
        PlayerPrefs.SetString("TrophyDate-" + this.listIndex, Trophy.dateUnlocked[this.listIndex]);

        // Each save call sets count back to 0, so trophies constructed afterwards start again from
        // listIndex 0.
        Trophy.count = 0;

    }
    public void load()
    {

        // With no saved keys, a trophy loads as locked, not waiting to animate, with date "N/A".
        this.unlocked = PlayerPrefs.GetInt("TrophyUnlocked-" + this.listIndex, 0) == 0 ? false : true;
        this.toAnimate = PlayerPrefs.GetInt("TrophyJustUnlocked-" + this.listIndex, 0) == 0 ? false : true;
        this.dateAchieved = PlayerPrefs.GetString("TrophyDate-" + this.listIndex, "N/A");

        // The loaded state is copied into the shared arrays, which initiateTrophies must have
        // allocated.
        trophiesUnlocked[this.listIndex] = this.unlocked;
        justUnlocked[this.listIndex] = this.toAnimate;
        dateUnlocked[this.listIndex] = this.dateAchieved;
    }

    //for announcement
    public bool isToAnimate()
    {
        return this.toAnimate;
    }

    public void animate()
    {
        // Clearing the flag keeps TrophyAnimation from queuing this trophy again, and the shared
        // array records it for save.
        this.toAnimate = false;
        Trophy.justUnlocked[this.listIndex] = this.toAnimate;
    }


    //for debugging, this string lets us hit the right trophy
    public override string ToString()
    {
        return string.Format("Trophy: {0} is {1} and is {2}", 
            this.trophyName, 
            (this.unlocked ? "Unlocked" : "LOCKED"),
            (this.toAnimate ? "still to be animated." : "has already been animated"));
    }


    //getters
    public bool getIsUnlocked()
    {
        return this.unlocked;
    }

    public string getName()
    {
        return this.name;
    }

    public string getTitle()
    {
        string language = null;

        // "en" uses the plain "name" key; other languages use "name_" plus the code, such as
        // "name_ru". A UnityException here leaves language null.
        try { 
            switch (Translator.getLanguage()) {
                //puts the english
                case "en":
                language = "name";
                break;
                //otherwise, puts name_language into the var
                default:
                language = "name_" + Translator.getLanguage();
                break;
            }
        } catch (UnityException) { }

        // A null key, a missing key or an empty value falls back to the English "name".
        if (language == null || !trophy.ContainsKey(language) || trophy[language].ToString() == string.Empty)
        {
            language = "name";
        }
        Debug.Log("LOOKING FOR:" + language);

        return trophy[language].ToString();

    }

    public string getDescription()
    {
        string language = null;

        try { 
            switch (Translator.getLanguage()) {
                //puts the 'normal' description if api is 'en'
                case "en":
                language = "description";
                break;
                //otherwise, puts description_language var in
                default:
                language = "description_" + Translator.getLanguage();
                break;
            }
        } catch (UnityException) { }

        // A missing or empty localized description falls back the same way.
        if (language == null || !trophy.ContainsKey(language) || trophy[language].ToString() == string.Empty)
        {
            //if there is no data under description_language, then it 'defaults' to english instead
            language = "description";
        }

        // Unlocked trophies show the description followed by the unlock date in lime rich text;
        // locked ones show the description in grey.
        if (this.unlocked)
        { 
            return string.Format("{0}\n\n<color=lime>{1}</color>", trophy[language].ToString(), this.dateAchieved);
        }
        else
        {
            return string.Format("<color=grey>{0}</color>", trophy[language].ToString());
        }
    }

    public int getSpriteId()
    {
        return this.spriteId;
    }
    //==========================================================
    //gamestats

    public static string getGameStats(string str)
    {
        // Seconds become hours:minutes:seconds; for example, 3725 gives " 01:02:05". In str, {0}
        // is this time, {1} games played and {2} gladiators defeated.
        string timePlayedText = string.Format(" {0:00}:{1:00}:{2:00}", (int)(Trophy.timePlayed / 3600), (int)(Trophy.timePlayed % 3600 / 60), (int)(Trophy.timePlayed % 3600 % 60));
        return string.Format(str, timePlayedText, Trophy.gamesPlayed, Trophy.gladiatorsDefeated);
    }

    public static void addTimePlayed(float deltaTime) {
        Trophy.timePlayed += deltaTime;
    }

    public static void checkTimePlayed() {

        // The checks are independent, so passing a higher threshold also unlocks the lower ones.
        // The thresholds are 5, 3 and 1 hours.
        if (Trophy.timePlayed > 18000)
            GameStatus.unlockTrophy("hour_2");
        if (Trophy.timePlayed >= 10800)
            GameStatus.unlockTrophy("hour_1");
        if (Trophy.timePlayed >= 3600)
                GameStatus.unlockTrophy("hour_0");

    }

    public static void unlockTrophy(string trophyName) {
        GameStatus.unlockTrophy(trophyName);
    }

    public static void addGame() {
        // Time is checked before the counter is incremented.
        checkTimePlayed();
        Trophy.gamesPlayed++;

        // These trigger at the 1st, 10th, 33rd and 100th game, and unlockTrophy is called again on
        // every later game.
        if (Trophy.gamesPlayed > 0)
            GameStatus.unlockTrophy("play_games_1");
        if (Trophy.gamesPlayed > 9)
            GameStatus.unlockTrophy("play_games_10");
        if (Trophy.gamesPlayed > 32)
            GameStatus.unlockTrophy("play_games_33");
        if (Trophy.gamesPlayed > 99)
            GameStatus.unlockTrophy("play_games_100");

    }

    public static int getGameCount() {
        return Trophy.gamesPlayed;
    }

    public static void killEnemy() {
        Trophy.gladiatorsDefeated++;
        // These trigger at the 10th, 100th and 1000th defeated gladiator.
        if (Trophy.gladiatorsDefeated > 9)
            GameStatus.unlockTrophy("kill_10");
        if (Trophy.gladiatorsDefeated > 99)
            GameStatus.unlockTrophy("kill_100");
        if (Trophy.gladiatorsDefeated > 999)
            GameStatus.unlockTrophy("kill_1000");

    }

    public static void playAs(string className) {
        switch (className) {
            case "Warrior":
                Trophy.playWarrior = true;
                GameStatus.unlockTrophy("play_warrior");
                break;
            case "Mage":
                Trophy.playMage = true;
                GameStatus.unlockTrophy("play_mage");
                break;
            // Any class name other than "Warrior" or "Mage" counts as rogue.
            default: // for rogue classes
                Trophy.playRogue = true;
                GameStatus.unlockTrophy("play_rogue");
                break;
        }

        // The flags may come from loadStatics, so classes played in earlier sessions count toward
        // play_all.
        if (Trophy.playWarrior && Trophy.playMage && Trophy.playRogue)
            GameStatus.unlockTrophy("play_all");

    }

    public static void killBoss(int id, string className) {

        // The id indexes bossKilled directly, so an id outside 0 to bossCount-1 throws.
        Trophy.bossKilled[id] = true;

        switch (id) {

            case 0:
                GladiatorNamer.setTitle("the Kingslayer");
                break;
            case 1:
                GladiatorNamer.setTitle("Ruler of the Undead");
                break;
            case 2:
                GladiatorNamer.setTitle("the God of War");
                break;
            case 3:
                GladiatorNamer.setTitle("the Savior of Worlds");
                break;
            // Boss 4 counts as finishing the game. Its class trophy needs exactly "Warrior",
            // "Mage" or "Rogue", unlike playAs.
            case 4:
                GladiatorNamer.setTitle("the Demon Hunter");
                    GameStatus.unlockTrophy("finish_game");
                    Trophy.gamesWon++;
                    switch (className) {
                        case "Warrior":
                            GameStatus.unlockTrophy("finish_game_warrior");
                            break;
                        case "Mage":
                            GameStatus.unlockTrophy("finish_game_mage");
                            break;
                        case "Rogue":
                            GameStatus.unlockTrophy("finish_game_rogue");
                            break;
                    }
                     
                break;
            
        }

        // Checked after every boss kill, so finish_game_all unlocks once all three class finishes
        // exist.
        if (GameStatus.isTrophyUnlocked("finish_game_warrior") && GameStatus.isTrophyUnlocked("finish_game_mage") && GameStatus.isTrophyUnlocked("finish_game_rogue"))
            GameStatus.unlockTrophy("finish_game_all");


    }

    public static int getGamesWon() { 
        return Trophy.gamesWon;
    }

}
