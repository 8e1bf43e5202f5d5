/*
 * Fills a grid of item slots in one of two modes: a persistent shop whose 72 slots, 12 to a page,
 * are reloaded from PlayerPrefs and topped up with chapter stock and restock batches, or a loot
 * panel that rolls drops for the enemy passed in through setEnemy. Awake picks the mode and builds
 * the tier thresholds in enemyCategory. Start then either creates slots, loads saved items and
 * adds new stock, or gathers the panel's child slots and rolls loot. Every generator ends in
 * addItemToInventory(id), which stacks onto a matching slot or fills the first empty one and, in
 * shop mode, mirrors the item into savedShopItemList at the same index. OnDestroy writes that list
 * back, and a PlayerPrefs flag set whenever stock is added drives the new-items marker until
 * enterShop clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
 
/// <summary>
/// One component serves three modes chosen by isMagic and isLoot; isLoot is checked first in Awake
/// and Start, so it wins when both are set.
/// </summary>
public class Shop : MonoBehaviour {


    /// <summary>
    /// Selects the magic stock tables and the magic restock batch; it has no effect on a loot
    /// panel.
    /// </summary>
    public bool isMagic = false;
    public bool isLoot = false;
    /// <summary>
    /// Assigned only through setEnemy and read only by generateLoot during Start, so a loot panel
    /// needs setEnemy called before its Start runs.
    /// </summary>
    private Enemy currentEnemy;


    /// <summary>
    /// Optional marker; checkShopExclamation does nothing while this is null.
    /// </summary>
    public GameObject exclamationShop;

 	/// <summary>
 	/// Prefab taken from the inventory in Awake and cloned for every item placed in a slot, in both
 	/// modes.
 	/// </summary>
 	private GameObject inventoryItem;
 	/// <summary>
 	/// Shown by checkForLoot only while at least one loot slot holds an item, and hidden again as
 	/// soon as grabAllLoot starts.
 	/// </summary>
 	public GameObject takeAllButton;
 	public Inventory inventory;
	public MenuFinder shopMenuFinder;
	public GameObject arrowLeft, arrowRight, backButton;
    public GameObject slotPrefab;
    public GameObject pageIndicatorPrefab;
    public Transform pageDotPanel;
    public GameObject priceTagPrefab;
    /// <summary>
    /// In shop mode the 72 slots built by createSlots, where slot i sits on page i / 12; in loot
    /// mode the panel's existing children. In shop mode slot i and savedShopItemList[i] describe
    /// the same item.
    /// </summary>
    private Transform[] itemSlots;
    /// <summary>
    /// One dot per page, index equal to the page number.
    /// </summary>
    private PageIndicator[] pageIndicator;
    private Transform cameraPosition;
    /// <summary>
    /// Parallel to itemSlots with 72 entries, an ID of -1 marking an empty slot. Built only by
    /// loadShopInventory, so the code that writes to it in addItemToInventory is skipped for loot
    /// panels.
    /// </summary>
    SavedItem[] savedShopItemList;
    /// <summary>
    /// One flag per chapter index; 1 once that chapter's one-time stock has been added, so it is
    /// not added again on later loads.
    /// </summary>
    private int[] shopGenerated = new int[] { 0, 0, 0, 0, 0 };
    private ItemDatabase database;
    private GameStatus gameStatus;
    /// <summary>
    /// 0 for the plain shop, 1 for magic, 2 for loot; part of the PlayerPrefs keys for the
    /// new-items flag and the chapter flags read in Awake.
    /// </summary>
    private int shopIndex;
    /// <summary>
    /// Part of every saved item key, which keeps the plain and magic shop inventories apart in
    /// PlayerPrefs.
    /// </summary>
    private string shopType;
    /// <summary>
    /// Kept within 0 to pageCount - 1 by the callers of flipPage and goToPage; slots from
    /// currentPage * 12 up to the next page start are the active ones.
    /// </summary>
    private int currentPage = 0;
    private const int itemsPerPage = 12;
    private const int pageCount = 6;
    /// <summary>
    /// The page shown before the last change, so updatePageIndicator knows which dot to switch off.
    /// </summary>
    private int previousPage = 0;

    private int[] enemyCategory;
    
    /// <summary>
    /// Opponent indexes at which restockShop adds a batch; for any other current opponent it adds
    /// nothing.
    /// </summary>
    private int[] restockingID = new int[] { 4, 14, 26, 38, 43, 53, 58 };
   


    /// <summary>
    /// Mirrors the stored flag; checkShopExclamation refreshes it only when a marker object is set.
    /// </summary>
    private bool newItemsInShop =false;
    private bool newItemsInMagicShop = false;

    // Use this for initialization
    void Awake() {

        // Entry i is the first enemy level of a tier, so tier lookups scan from 4 down and take
        // the first entry the level reaches. Entries 1 to 4 are running sums starting from chapter
        // 1. The sums must not decrease for the downward scan to pick the right tier.
        enemyCategory = new int[] {0,
            GameStatus.chapterCount[(int)ENEMY_TYPE.CHAPTER_1],
            GameStatus.chapterCount[(int)ENEMY_TYPE.CHAPTER_1] + GameStatus.chapterCount[(int)ENEMY_TYPE.CHAPTER_2],
            GameStatus.chapterCount[(int)ENEMY_TYPE.CHAPTER_1] + GameStatus.chapterCount[(int)ENEMY_TYPE.CHAPTER_2] +
                GameStatus.chapterCount[(int)ENEMY_TYPE.CHAPTER_3],
            GameStatus.chapterCount[(int)ENEMY_TYPE.CHAPTER_1] + GameStatus.chapterCount[(int)ENEMY_TYPE.CHAPTER_2] +
                GameStatus.chapterCount[(int)ENEMY_TYPE.CHAPTER_3] + GameStatus.chapterCount[(int)ENEMY_TYPE.CHAPTER_4],
        };

        // Fetched before the mode branch because both shop and loot placement clone this prefab.
        inventoryItem = inventory.getItemPrefab ();

        // A loot panel never registers with gameStatus and reads no PlayerPrefs here, and save
        // returns early for it, so nothing about loot survives between sessions.
        if (isLoot) {
            
            shopIndex = 2;
            shopType = "loot";
            
        } else {
            // isMagic decides index 1 and the "magic" key prefix, otherwise index 0 and "shop".
            shopIndex = isMagic ? 1 : 0;

            if (shopIndex == 0) {
                shopType = "shop";
            } else {
                shopType = "magic";
            }

            // gameStatus is assigned only on this branch; the stock and restock code that reads it
            // from generateShopItems runs only in shop mode.
            gameStatus = inventory.gameStatus;
            gameStatus.setShop (this, isMagic);

            //Determine what shop has items to generate;
            for (int i = 0; i < shopGenerated.Length; i++) {
                // loadShopInventory fills the same array again during Start from keys built with
                // shopType, and those later values are the ones generateShopItems sees.
                shopGenerated [i] = PlayerPrefs.GetInt ("shopGenerated-" + shopIndex + "-" + i, 0);   //One time only!
            }

            // Shows or hides the marker from the stored flag as soon as the shop wakes.
            checkShopExclamation ();
        }

		
	}

    /// <summary>
    /// PlayerPrefs has no bool, so the flag is kept as an int and only the value 1 counts as new
    /// items; a missing key reads as 0.
    /// </summary>
    private void checkShopExclamation() {
        if (exclamationShop != null) {
            newItemsInShop = PlayerPrefs.GetInt("newItemsInShop#"+shopIndex, 0) == 1 ? true : false;
            exclamationShop.SetActive(newItemsInShop);
        }        
    }

    /// <summary>
    /// Clears the stored flag first, then refreshes, so the marker hides the moment the shop is
    /// entered.
    /// </summary>
    public void enterShop() {
        PlayerPrefs.SetInt ("newItemsInShop#" + shopIndex, 0);
        checkShopExclamation();
    }

    /// <summary>
    /// Called by both chapter stock generators and by restockShop, even when every roll in that
    /// batch fails, so the marker can show with nothing new in the slots.
    /// </summary>
    private void itemsAdded() {
        PlayerPrefs.SetInt("newItemsInShop#" + shopIndex, 1);
        checkShopExclamation();
    }

    /// <summary>
    /// The database is fetched here, not in Awake, and addItemToInventory returns null while it is
    /// null, so no item can be added before Start.
    /// </summary>
    void Start () {
        
        database = inventory.getItemDatabase ();
        cameraPosition = inventory.gameStatus.cameraController.GetComponent<Transform>();

        if (!isLoot) {
            // Order matters: slots must exist before loadShopInventory places saved items into
            // them, and the saved list must be loaded before new stock is generated so new items
            // stack onto or fill around saved ones and savedShopItemList exists when
            // addItemToInventory writes to it.
            createSlots();
            createPageDots();
            loadShopInventory();
            generateShopItems();
        } else {
            // Slots come from the panel's children, loot is rolled from currentEnemy, and only
            // then can checkForLoot tell whether anything landed.
            getLootSlots();
            generateLoot();
            checkForLoot();
        }
	}

    /// <summary>
    /// The button is hidden first and not shown again. Each occupied slot's item is picked up and
    /// taken in slot order; the first time takeItem returns false the loop stops and the remaining
    /// loot stays in its slots.
    /// </summary>
    public void grabAllLoot() {
        takeAllButton.SetActive(false);        
        for (int i = 0; i < itemSlots.Length; i++) {
            // A slot holds at most one ItemData child, so a child count of 1 means the slot is
            // occupied.
            if (itemSlots[i].childCount == 1) {
                inventory.pickUpItem(itemSlots[i].GetChild(0).GetComponent<ItemData>());
                if (inventory.takeItem() == false) {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Hides the button, then shows it and stops at the first occupied slot; with every slot empty
    /// it stays hidden.
    /// </summary>
    private void checkForLoot() {
        takeAllButton.SetActive(false);
        for (int i = 0; i < itemSlots.Length; i++) {
            if (itemSlots[i].childCount == 1) {
                takeAllButton.SetActive(true);
                return;
            }
        }
    }

    //Basic area shop items are repeatable after restock
    //Special shop items can only be generated once by chapter
    //ID's        0  1  2  3  4  5  6  7  8  9
    //chapters = 1, 1, 0, 0, 0, 0, 0, 0, 0, 0
    private void generateShopItems() {

        // Chapter index i maps to chapter number i + 1. Example: chapters {1, 1, 0, 0, 0} with
        // shopGenerated {1, 0, 0, 0, 0} adds chapter 2 stock only and sets shopGenerated[1], which
        // saveShopInventory later persists.
        int[] chapters = gameStatus.getChapters();
        for (int i = 0; i < chapters.Length; i++) {
            if (chapters[i] == 1 && shopGenerated[i] == 0) {
                generateShop(i+1);
                shopGenerated[i] = 1;
            }
        }
        // Runs on every Start after the chapter stock, so the batch is added again on each load
        // while the current opponent index is in restockingID.
        restockShop();                 
    }

    private void restockShop() {

        // The opponent index doubles as the level passed to generateThrowable and generatePotion,
        // where it is compared against the enemyCategory thresholds.
        int enemyID = gameStatus.getCurrentOpponentIndex();

        // Example: an index of 14 is in the list and a batch is added; 15 is not, so nothing is
        // added and itemsAdded is not called.
        if (Array.IndexOf(restockingID, enemyID) == -1) {
            return;
        }

        if (isMagic == false) {
            // Each call rolls on its own, so a plain batch adds up to 1 repair item, 3 food, 2
            // chests and 3 throwables. generateFood(101) always passes, because its roll tops out
            // at 99.
            generateRepair(50);
            generateFood(101);
            generateFood(50);
            generateFood(25);
            generateChest(7);
            generateChest(5);

            for (int i = 0; i < 3; i++) {
                generateThrowable(enemyID, 50);
            }

        } else {

            // A magic batch adds up to 4 potions and 3 scrolls at 75 each, then a book and a
            // revival item on low chances.
            for (int i = 0; i < 4; i++) {
                generatePotion(enemyID, 75);
            }
            for (int i = 0; i < 3; i++) {
                generateScroll(enemyID, 75);
            }

            generateBook(15);
            generateRevival(5);
        }

        itemsAdded();
    }

    /// <summary>
    /// Dispatches on isMagic. Both targets call itemsAdded and run the quick restock before their
    /// switch, so chapter 5 gets the quick restock but no chapter list, while 0 or anything above 5
    /// indexes outside enemyCategory.
    /// </summary>
    public void generateShop(int chapter) {

        if (isMagic == false) {
            generateShopItems(chapter);
        } else {
            generateMagicShopItems(chapter);
        }
    }

    private void createPageDots() {
        // Dot 0 starts active to match currentPage starting at 0.
        pageIndicator = new PageIndicator[pageCount];
        for (int i = 0; i < pageCount; i++) {
            GameObject panel = Instantiate(pageIndicatorPrefab);
            Transform pageDot = panel.GetComponent<Transform>();
            pageDot.SetParent(pageDotPanel);
            // Copies the panel's scale so dots match the panel instead of keeping the prefab's
            // scale.
            pageDot.localScale = pageDotPanel.localScale;

            pageIndicator[i] = pageDot.GetComponent<PageIndicator>();
            pageIndicator[i].initiate(this, i, i == 0 ? true : false);

        }

    }

    private void updatePageIndicator() {
        // Deactivating before activating means that when goToPage is called with the current page,
        // both indexes are equal and the dot ends up active.
        pageIndicator[previousPage].deActivate();
        pageIndicator[currentPage].activate();
    }

    private void generateMagicShopItems(int chapter) {

        itemsAdded();

        // The first enemy level of the chapter's tier. Example: chapter 1 gives 0 and chapter 2
        // gives chapterCount[CHAPTER_1].
        int currentLevel = enemyCategory[chapter-1];
        int[][] repeatableItems = null;
       
        // Runs before the switch, so it also runs for a chapter with no case.
        quickMagicShopRestock(currentLevel);

        switch (chapter) {
            case 1:
                // Each row is {id, quantity, percent}. addItemToInventory rolls 1 to 100 per unit
                // against the percent, so 100 always adds and 50 adds on half the rolls.
                repeatableItems = new int[][]{
                        new int[]{ 35, 1, 100 },//Warrior Tome				
					    new int[]{ 36, 1, 50 },//Exclusive Warrior Tome
					    new int[]{ 60, 1, 100 },//Rogue Tome
					    new int[]{ 61, 1, 50 },//Exclusive Rogue Tome	
					    new int[]{ 124, 1, 100 },//Mage Tome				
					    new int[]{ 125, 1, 50 },//Exclusive Mage Tome
			    };
                break;

            case 2:
                repeatableItems = new int[][]{
                        new int[]{ 37, 1, 100 },//Warrior Tome Vol 2
					    new int[]{ 62, 1, 100 },//Rogue Tome Vol 2
					    new int[]{ 63, 1, 50 },//Exclusive Rogue Tome Vol 2 (CRAZINESS)
					    new int[]{ 126, 1, 100 },//Mage Tome Vol 2
			    };
                break;

            case 3:
                repeatableItems = new int[][]{
                        new int[]{ 38, 1, 100 },//Warrior Tome Vol 3
                        new int[]{ 64, 1, 100 },//Rogue Tome Vol 3
					    new int[]{ 65, 1, 50 },//Exclusive Rogue Tome Vol 3 (BARGAINING)
					    new int[]{ 127, 1, 100 },//Mage Tome Vol 3
			    };
                break;

            case 4:
                repeatableItems = new int[][]{
						new int[]{ 39, 1, 100 },//Warrior Tome Vol 4 (DEFENSE)
                        new int[]{ 66, 1, 100 },//Rogue Tome Vol 4 (RECKLESSNESS)
						new int[]{ 128, 1, 100 },//Mage Tome Vol 4 (FREEDOM)
			    };
                break;

            default:
                return;
                
        }

        Debug.Log ("Fetch chapter items:" + chapter);

        // Rows are rolled independently, so a chapter's one-time stock can arrive with some rows
        // missing, and a missed row is not rolled again.
        for (int i = 0; i < repeatableItems.Length; i++) {
            addItemToInventory (repeatableItems [i] [0], repeatableItems [i] [1], repeatableItems [i] [2]);
        }
    }

    private void generateShopItems(int chapter) {

        itemsAdded();

        // Used only by quickShopRestock, where it sets the throwable tier for this chapter's
        // batch.
        int currentLevel = enemyCategory[chapter - 1];
        
        int[][] repeatableItems = null;

        // Runs before the switch, as in the magic variant, so chapter 5 still receives these
        // rolls.
        quickShopRestock(currentLevel);

        switch (chapter) {
            case 1:
                repeatableItems = new int[][]{
                        new int[]{ 20, 1, 100 },//Common Tome Warrior
                        new int[]{ 152, 1, 60 },//Dented Tome w Item
                        new int[]{ 21, 1, 20 },//Exclusive Tome Warrior
                        new int[]{ 22, 1, 100 },//Common Tome Rogue
                        new int[]{ 24, 1, 70 },//Exclusive Tome Rogue
                        new int[]{ 40, 1, 100 },//Common Tome Mage
                        new int[]{ 42, 1, 100 },//Common Map 1
                        new int[]{ 41, 1, 100 },//Common Map 2	
                        new int[]{ 47, 1, 50 },//Elite Map 2
                        new int[]{ 52, 1, 30 },//Elite Map 3
                        new int[]{ 56, 1, 30 },//Elite Map 4
                        new int[]{ 112, 1, 100 },//Buy Throw Weapon
                        new int[]{ 122, 1, 50 },//Buy Tool
                        new int[]{ 123, 1, 100 },//Buy Weapon
                        new int[]{ 114, 1, 50 },//Buy Helmet
                        new int[]{ 70, 1, 80 },//Potion Vol 2 Sale
                        new int[]{ 71, 1, 40 },//Scroll Vol 2 Sale
                };
                break;

            case 2:
                repeatableItems = new int[][]{
                        new int[]{ 21, 1, 100 },//Common Tome Warrior Vol 2
					    new int[]{ 149, 1, 60 },//Dented Tome Warrior 2 w Item
					    new int[]{ 30, 1, 20 },
					    new int[]{ 25, 1, 100 },//Common Tome Rogue Vol 2
					    new int[]{ 26, 1, 70 },//Exclusive Tome Rogue Vol 2
					    new int[]{ 43, 1, 100 },//Common Map Vol 2 - 1
					    new int[]{ 44, 1, 50 },//Elite Map 4.5
					    new int[]{ 48, 1, 100 },//Common Map Vol 2 - 2
					    new int[]{ 49, 1, 50 },//Elite Map 4.4
					    new int[]{ 53, 1, 40 },//Elite Map 5.5
					    new int[]{ 57, 1, 40 },//Elite Map 6.5								
					    new int[]{ 113, 1, 100 },//ThrowVol2
					    new int[]{ 115, 1, 50 },//HelmetVol2
					    new int[]{ 116, 1, 100 },//BootsVol2
					    new int[]{ 74, 1, 80 },//Potion Vol3 Sale
					    new int[]{ 72, 1, 40 },//Scroll Vol3 Sale
			    };
                break;

            case 3:
                repeatableItems = new int[][]{
						new int[]{ 30, 1, 100 },//Common Tome Warrior vol3
                        new int[]{ 31, 1, 60 },//Dented Warrior Vol3
						new int[]{ 29, 1, 30 },//Exclusive Tome Mage Vol 3
						new int[]{ 27, 1, 100 },//Common Tome Rogue Vol 3
						new int[]{ 28, 1, 70 },//Exclusive Tome Rogue Vol 3
						new int[]{ 45, 1, 100 },//Common Map Vol 3 - 1
						new int[]{ 46, 1, 50 },//Elite Map 6.4
						new int[]{ 50, 1, 100 },//Common Map Vol 3 - 2
                        new int[]{ 51, 1, 30 },//Elite Map 6.3
						new int[]{ 54, 1, 20 },//Elite Map 7.4
						new int[]{ 55, 1, 20 },//Elite Map 7.3
						new int[]{ 58, 1, 20 },//Elite Map 8.4
						new int[]{ 59, 1, 20 },//Elite Map 8.3
						new int[]{ 117, 1, 100 },//ThrowableVol3
						new int[]{ 163, 1, 50 },//Begger's Offer Item
						new int[]{ 118, 1, 100 },//HelmetVol3
						new int[]{ 119, 1, 50 },//TrinketVol3
						new int[]{ 75, 1, 80 },//Sale Potion 4
						new int[]{ 73, 1, 40 },//SaleScroll 4
			    };
                break;

            case 4:
                repeatableItems = new int[][]{
						new int[]{ 29, 1, 100 },//Common Tome Mage Vol 4
                        new int[]{ 161, 1, 100 },//Dented Talent Vol 4
                        new int[]{ 150, 1, 100 },//Exclusive Tome Warrior Vol 4
						new int[]{ 151, 1, 100 },//Exclusive Tome Rogue Vol 4
						new int[]{ 158, 1, 100 },//Exclusive Tome Mage Vol 4
						new int[]{ 156, 1, 50 },//Elite Map 9.5
						new int[]{ 153, 1, 70 },//Common Map War Vol 4
						new int[]{ 154, 1, 70 },//Common Map Rog Vol 4
						new int[]{ 157, 1, 70 },//Common Map Mag Vol 4
						new int[]{ 160, 1, 50 },//Elite Map 10.2
						new int[]{ 159, 1, 50 },//Elite Map 10.4
						new int[]{ 155, 1, 50 },//Elite Map 9.6
						new int[]{ 120, 1, 100 },//ThrowableVol4
						new int[]{ 121, 1, 50 },//TrinketVol4
						new int[]{ 130, 1, 100 },//MagicWeaponVol4
						new int[]{ 129, 1, 50 },//ArmorVol4
						new int[]{ 76, 1, 80 },//Sale Potion 5
						new int[]{ 77, 1, 40 },//Sale Scroll 5
			    };
                break;

            default:
                return;
        }

        Debug.Log ("Fetch chapter items:" + chapter);

        // Same {id, quantity, percent} rows as the magic tables; stackable IDs join an existing
        // stack instead of taking a new slot.
        for (int i = 0; i < repeatableItems.Length; i++) {
            addItemToInventory (repeatableItems [i] [0], repeatableItems [i] [1], repeatableItems [i] [2]);
        }
    }

    /// <summary>
    /// The two tool IDs use the two-argument overload, which has no roll, so they are added every
    /// time; throwables, chests and food each roll separately.
    /// </summary>
    private void quickShopRestock(int enemyLevel) {       
      
        //Throwables
        generateThrowable(enemyLevel, 90);
        generateThrowable(enemyLevel, 80);
        generateThrowable(enemyLevel, 80);

        //Tool
        addItemToInventory(132, 1);//Rust remover
        addItemToInventory(135, 1);//Hand Mirror

        //Chests
        generateChest(8);
        generateChest(7);

        //Food
        generateFood(85);
        generateFood(85);
        generateFood(35);
        generateFood(25);
    }

    /// <summary>
    /// Adds up to 5 potions and 5 scrolls at 90 each, a ring at 30, and the revival item on a 1 to
    /// 100 roll of 5 or less.
    /// </summary>
    private void quickMagicShopRestock(int enemyLevel) {

        for (int i = 0; i < 5; i++) {
            generatePotion(enemyLevel, 90);
        }

        for (int i = 0; i < 5; i++) {
            generateScroll(enemyLevel, 90);
        }
        

        //Rings
        generateRing(enemyLevel, 30);

        //Revival
        addItemToInventory(162, 1, 5);

    }

    //Potential chest  ID 147 = debug "ChestAd"    148 = debug "ChestBasic"
    private void generateChest(int percent) {

        // Range(0, 100) yields 0 to 99 and the test is <=, so percent p passes on p + 1 rolls in
        // 100: 7 passes on 8 rolls, and 99 or more always passes. The chest ID depends only on
        // Option.adsOn.
        if (UnityEngine.Random.Range(0,100) <= percent) {
            if (Option.adsOn == true) {
                addItemToInventory(147);
            } else {
                addItemToInventory(148);
            }
        }
    }

    private void generateRevival(int percent) {
        // Goes through the 1 to 100 roll in addItemToInventory, so percent 5 passes on exactly 5
        // rolls in 100, unlike the <= gates that use 0 to 99.
        addItemToInventory(162, 1, percent);//RevivalItem
    }

    private int getValueFromArray(int[] array) {
        
        // Both random values are non-negative and the divisor is at least 100, so the final modulo
        // always gives an index from 0 to Length - 1. An empty array would divide by zero.
        // Repeated IDs in the passed arrays raise their weight, e.g. 132 appears twice in five
        // entries in generateRepair.
        int random = (UnityEngine.Random.Range(0, int.MaxValue) % UnityEngine.Random.Range(100, int.MaxValue)) % array.Length;
        return array[random];

    } 

    private void playSound(string soundName) {

        // Sound is skipped entirely when Option.soundOn is false, before any resource is loaded.
        if (Option.soundOn == false) {
            return;
        }


        // Loads the clip from Resources/Audio on every call and plays it at the camera's position
        // at half volume.
        AudioClip noise = (AudioClip)Resources.Load("Audio/" + soundName);
        AudioSource.PlayClipAtPoint(noise, cameraPosition.position, 0.5f);
    }

    private bool generateWarriorWeapon(int level, int percent) {

       
        // Every generate gate uses this form: a roll of 0 to 99 above percent fails, so percent p
        // passes on p + 1 rolls in 100, and percent 5 passes on 6.
        if (UnityEngine.Random.Range(0, 100) > percent) {
            return false;
        }
        
        // Scans from the top tier down and takes the first threshold the level reaches.
        // enemyCategory[0] is 0, so any level of 0 or more finds a tier. Example: a level equal to
        // enemyCategory[2] stops at i = 2, unless a higher entry equals it.
        for (int i = 4; i >= 0; i--) {
            if (level >= enemyCategory[i]) {
				addItemToInventory(getValueFromArray(Inventory.getWarriorWeaponID(i)),1);
                break;
            }
        }

        // Returns true once the gate passes, even if a negative level matched no tier and nothing
        // was added.
        return true;
    }

    //Uniques as well 
    //COMMON CATEGORY ID = 92, 93, 94
    private bool generateRing(int level, int percent) {

        // Only three pools exist, keyed on the thresholds at CHAPTER_3 and CHAPTER_2. The middle
        // pool holds both the low and high IDs, so it can give either.
        if (UnityEngine.Random.Range(0, 100) > percent) {
            return false;
        }

        if (level >= enemyCategory[(int)ENEMY_TYPE.CHAPTER_3]) {
            addItemToInventory(getValueFromArray(new int[] { 91, 96, 97, 98, 99 }), 1);
        } else if (level >= enemyCategory[(int)ENEMY_TYPE.CHAPTER_2]) {
            addItemToInventory(getValueFromArray(new int[] { 92, 93, 94, 91, 96, 97, 98, 99 }), 1);
        } else {
            addItemToInventory(getValueFromArray(new int[] { 92, 93, 94, 91 }), 1);
        }
        return true;
    }

    private bool generateRepair(int percent) {

        if (UnityEngine.Random.Range(0, 100) > percent) {
            return false;
        }
        
		// 132 and 135 appear twice each, so they are picked about twice as often as 141.
		addItemToInventory(getValueFromArray(new int[] { 132, 135, 132, 135, 141 }), 1);
        return true;
    }

    private bool generatePrecious(int level, int percent) {

        if (UnityEngine.Random.Range(0, 100) > percent) {
            return false;
        }

        // After the gate, a further 10 rolls in 100 replace the item with a chest;
        // generateChest(100) always passes, so this branch always adds one.
        if (UnityEngine.Random.Range(0, 100) < 10) {
            //100% Change to get item from CHEST!!!
            generateChest(100);
            return true;
        }

        if (level >= enemyCategory[(int)ENEMY_TYPE.CHAPTER_3]) {
            // Pools are weighted by repetition and pick tiers from the same CHAPTER_3 and
            // CHAPTER_2 thresholds as generateRing.
            addItemToInventory(getValueFromArray(new int[] { 164, 133, 134, 134, 136, 165, 164, 133, 133, 134, 134, 134, 136, 162 }), 1);
        } else if (level >= enemyCategory[(int)ENEMY_TYPE.CHAPTER_2]) {
            addItemToInventory(getValueFromArray(new int[] { 165, 164, 133, 133, 134, 134, 134, 136, 165, 164, 133, 133, 134, 134, 134, 136, 162 }), 1);
            
        } else {
            addItemToInventory(getValueFromArray(new int[] { 165, 164, 165, 164, 133, 134, 165, 164, 165, 164, 133, 134, 162 }), 1);
            
        }
        return true;
    }

    private bool generateShield(int level, int percent) {

        if (UnityEngine.Random.Range(0, 100) > percent) {
            return false;
        }

        // Same top-down tier scan as generateWarriorWeapon, indexing Inventory.shieldID by tier.
        for (int i = 4; i >= 0; i--) {
            if (level >= enemyCategory[i]) {
                addItemToInventory(getValueFromArray(Inventory.shieldID[i]), 1);
                break;
            }
        }

        return true;
    }

    private bool generateRogueWeapon(int level, int percent) {

        if (UnityEngine.Random.Range(0, 100) > percent) {
            return false;
        }

        for (int i = 4; i >= 0; i--) {
            // Same tier scan, drawing from Inventory.daggerID.
            if (level >= enemyCategory[i]) {
                addItemToInventory(getValueFromArray(Inventory.daggerID[i]), 1);
                break;
            }
        }
        return true;
    }

    private bool generateMageWeapon(int level, int percent) {

        if (UnityEngine.Random.Range(0, 100) > percent) {
            return false;
        }

        for (int i = 4; i >= 0; i--) {
            // Same tier scan, drawing from Inventory.staffID. Boss loot passes a threshold itself
            // as the level, so it lands in that tier or a higher one whose threshold equals it.
            if (level >= enemyCategory[i]) {
                addItemToInventory(getValueFromArray(Inventory.staffID[i]), 1);
                break;
            }
        }

        return true;
    }

    private bool generateFood(int percent) {

        if (UnityEngine.Random.Range(0, 100) > percent) {
            return false;
        }

        // A second, independent roll splits the food: 0 to 19, 20 to 49, 50 to 79 and 80 to 99,
        // that is 20, 30, 30 and 20 in 100.
        int randomFood = UnityEngine.Random.Range(0, 100);
        if (randomFood < 20) {
            addItemToInventory(100, 1);//Loaf of Bread
        } else if (randomFood < 50) {
            addItemToInventory(101, 1);//Mead 
        } else if (randomFood < 80) {
            addItemToInventory(102, 1);//Water Pouch 
        } else {
            addItemToInventory(104, 1);//Honey
        }
        return true;
    }

    private bool generateBook(int percent) {

        
        if (UnityEngine.Random.Range(0, 100) > percent) {
            return false;
        }
        // Always the same single ID; the percent gate is the only random part.
        addItemToInventory(109);
        return true;

    }

    private bool generateThrowable(int level, int percent) {

        if (UnityEngine.Random.Range(0, 100) > percent) {
            return false;
        }



        if (level >= enemyCategory[(int)ENEMY_TYPE.CHAPTER_3]) {
            // The lowest pool repeats ID 80 nine times in twelve entries, so low levels mostly get
            // it.
            addItemToInventory(getValueFromArray(new int[] { 82, 83 }), 1);
        } else if (level >= enemyCategory[(int)ENEMY_TYPE.CHAPTER_2]) {
            addItemToInventory(getValueFromArray(new int[] { 82, 83, 81, 81, 81, 81 }), 1);
        } else {
            addItemToInventory(getValueFromArray(new int[] { 82, 83, 81, 80, 80, 80, 80, 80, 80, 80, 80, 80 }), 1);
        }



        return true;

    }

    private bool generateArmor(int level, string enemyClass, int percent) {

        if (UnityEngine.Random.Range(0, 100) > percent) {
            return false;
        }

        // Only the exact strings "Warrior", "Rogue" and "Mage" add anything; for any other class
        // the gate can still pass and return true with nothing added.
        switch (enemyClass) {

            case "Warrior":
                for (int i = 4; i >= 0; i--) {
                    if (level >= enemyCategory[i]) {
                        addItemToInventory(getValueFromArray(Inventory.heavyArmorID[i]), 1);
                        break;
                    }
                }
                break;
            case "Rogue":
                for (int i = 4; i >= 0; i--) {
                    if (level >= enemyCategory[i]) {
                        addItemToInventory(getValueFromArray(Inventory.lightArmorID[i]), 1);
                        break;
                    }
                }
                break;
            case "Mage":
                for (int i = 4; i >= 0; i--) {
                    if (level >= enemyCategory[i]) {
                        addItemToInventory(getValueFromArray(Inventory.magicArmorID[i]), 1);
                        break;
                    }
                }
                break;
        }

        return true;
    }

    private bool generateHelmet(int level, string enemyClass, int percent) {

        if (UnityEngine.Random.Range(0, 100) > percent) {
            return false;
        }

        switch (enemyClass) {

            case "Warrior":
                // Same tier scan as generateArmor, drawing from the helmet tables for the class.
                for (int i = 4; i >= 0; i--) {
                    if (level >= enemyCategory[i]) {
                        addItemToInventory(getValueFromArray(Inventory.heavyHelmetID[i]), 1);
                        break;
                    }
                }
                break;
            case "Rogue":
                for (int i = 4; i >= 0; i--) {
                    if (level >= enemyCategory[i]) {
                        addItemToInventory(getValueFromArray(Inventory.lightHelmetID[i]), 1);
                        break;
                    }
                }
                break;
            case "Mage":
                for (int i = 4; i >= 0; i--) {
                    if (level >= enemyCategory[i]) {	
						addItemToInventory(getValueFromArray(Inventory.magicHelmetID[i]), 1);//Magic
                        break;
                    }
                }
                break;

        }

        return true;
    }

    private bool generatePotion(int level, int percent) {

        if (UnityEngine.Random.Range(0, 100) > percent) {
            return false;
        }

        //UI POTION => lifepotion, manapotion, curepotion, staminapotion       
        //POTION => poison, burndamage
        //Magic potions => power, experience, weaken, frost

        int loop = 0;
        // Picks one of ten effects uniformly, then accepts it with that effect's own chance and
        // retries otherwise. Accepted weights are 65, 55, 40, 25, 20, 10, 15, 5, 5 and 5 out of
        // 245, so "Heal" comes out about 27 times in 100 and "Power" about 2.
        string effectName = null;
        while (true) {
            // Caps the search at 101 tries; if all fail, effectName is still null when it reaches
            // getEffectID.
            if (loop++ > 100) {
                break;
            }

            switch (UnityEngine.Random.Range(0, 10)) {
                case 0:
                    if (getChance(65)) {
                        effectName = "Heal";
                    }
                    break;
                case 1:
                    if (getChance(55)) {
                        effectName = "Mana";
                    }
                    break;
                case 2:
                    if (getChance(40)) {
                        effectName = "Cure";
                    }
                    break;
                case 3:
                    if (getChance(25)) {
                        effectName = "Poison";
                    }
                    break;
                case 4:
                    if (getChance(20)) {
                        effectName = "Burn";
                    }
                    break;
                case 5:
                    if (getChance(10)) {
                        effectName = "Stamina";
                    }
                    break;
                case 6:
                    if (getChance(15)) {
                        effectName = "Weaken";
                    }
                    break;
                case 7:
                    if (getChance(5)) {
                        effectName = "Frost";
                    }
                    break;
                case 8:
                    if (getChance(5)) {
                        effectName = "Experience";
                    }
                    break;
                case 9:
                    if (getChance(5)) {
                        effectName = "Power";
                    }
                    break;
            }

            if (effectName != null) {
                break;
            }
        }

        // Potions are looked up by effect name, so the name strings must match the database's
        // names exactly.
        int effectID = database.getEffectID(effectName);
        addItemToInventory(effectID, 1);
        return true;
    }

    private bool getChance(int percent) {

        // Strict <, so percent p passes on exactly p of the 100 rolls, one fewer than the <= and >
        // gates elsewhere.
        if (UnityEngine.Random.Range(0, 100) < percent) {
            return true;
        }
        return false;
    }

    private int getPotionId(string effectName, int percentChance) {

        return -1;
    }

    private bool generateScroll(int level, int percent) {

        if (UnityEngine.Random.Range(0, 100) > percent) {
            return false;
        }

        int loop = 0;
        // Same pick-then-accept scheme as generatePotion over seven scrolls, with weights 8, 8,
        // 12, 12, 12, 25 and 35 out of 112; "Identification" comes out about 31 times in 100.
        string scrollName = null;

        while (true) {
            if (loop++ > 100) {
                break;
            }

            switch (UnityEngine.Random.Range(0, 7)) {
                case 0:
                    if (getChance(8)) {
                        scrollName = "Enchant Armor";
                    }
                    break;
                case 1:
                    if (getChance(8)) {
                        scrollName = "Enchant Weapon";
                    }
                    break;
                case 2:
                    if (getChance(12)) {
                        scrollName = "Intellect";
                    }
                    break;
                case 3:
                    if (getChance(12)) {
                        scrollName = "Strength";
                    }
                    break;
                case 4:
                    if (getChance(12)) {
                        scrollName = "Agility";
                    }
                    break;
                case 5:
                    if (getChance(25)) {
                        scrollName = "Discovery";
                    }
                    break;
                case 6:
                    if (getChance(35)) {
                        scrollName = "Identification";
                    }
                    break;
            }

            if (scrollName != null) {
                break;
            }
        }

        // Scrolls share getEffectID with potions, so scroll names must match the database's names
        // exactly.
        int effectID = database.getEffectID(scrollName);
        addItemToInventory(effectID, 1);

        return true;
    }

    private void generateRing(int level) {

    }

    private void generateLoot() {

        // currentEnemy must already be set by setEnemy; generateLoot reads its ID, level and class
        // up front.
        int enemyID = currentEnemy.ID;
        int level = currentEnemy.level;
        int itemsGenerated = 0;
        int itemsToGenerate = 0;

        string category = currentEnemy.enemyClass;

        Debug.Log("Generating Loot for: " + enemyID);
        Debug.Log(string.Format("Bosses id's are: {0}, {1}, {2}, {3}, {4},", GameStatus.bossID[0], GameStatus.bossID[1], GameStatus.bossID[2], GameStatus.bossID[3], GameStatus.bossID[4]));

        // Bosses are checked first and each returns after a fixed set of drops, so they never
        // reach the class-based rolls. Weapons are given a tier threshold rather than the boss's
        // level, so their tier does not depend on that level.
        if (enemyID == GameStatus.bossID[0]) {//1st Boss of Chapter 1 = FRANKLIN
            //items to generate tome,best weapon, 3 precious, a few repair kits
            addItemToInventory(109, 1); //Calls Tome of Warrior on Franklin
            generateWarriorWeapon(enemyCategory[1], 100);
            generatePrecious(30, 22);
            generateRepair(80);
            addItemToInventory(100);
            return;
        } else if (enemyID == GameStatus.bossID[1]) {//2nd Boss of Chapter 2 = Martim 
            //items to generate tome,best weapon,	 3 precious, a few repair kit
            addItemToInventory(109, 1);//Calls Tome of Mage on Martim
            generateMageWeapon(enemyCategory[2], 100);
            generatePotion(0, 70);
            generatePrecious(30, 22);
            addItemToInventory(100);
            return;
        } else if (enemyID == GameStatus.bossID[2]) {//3rd Boss of Chapter 3 = Thalia 
            //items to generate tome,best weapon
            addItemToInventory(109, 1); //Calls tome of Rogue on Thalia
            generateRogueWeapon(enemyCategory[3], 100);
            generatePotion(0, 70);
            addItemToInventory(162, 1, 100);//buff items 
            addItemToInventory(100);
            return;
        } else if (enemyID == GameStatus.bossID[3]) {//4th Boss of Chapter 4 = Zuhn 
            //items to generate tome,best weapon
            addItemToInventory(109, 1);//Calls Tome of Mage on Zuhn
            generateMageWeapon(enemyCategory[4], 100);
            generatePotion(0, 70);
            generatePrecious(5, 22);
            addItemToInventory(100);
            return;
        } else if (enemyID == GameStatus.bossID[4]) {//5th Boss of Chapter 5 = Viatcheslav
            //items to generate tome
            addItemToInventory(109, 1);//Calls Tome of Mage on Viat
            generatePotion(0, 70);
            generatePrecious(5, 22);
            addItemToInventory(100);
            return;
        }

        // Critters come next, also with fixed drop lists and an early return. The three-argument
        // calls use the 1 to 100 roll, so 85 adds on exactly 85 rolls in 100.
        if (enemyID == GameStatus.critterID[0]) { //Goat
            addItemToInventory(138, 1, 85);     //manapotionvol 3
            generatePotion(0, 50);
            generatePrecious(5, 2);
            generateRepair(10);
            return;
        } else if (enemyID == GameStatus.critterID[1]) { //Crow

            addItemToInventory(140, 1, 85);       //stamina potion
            generatePotion(0, 50);
            generateScroll(0, 50);
            generatePrecious(5, 5);
            generateRepair(10);
            return;
        } else if (enemyID == GameStatus.critterID[2]) { //Rat
            addItemToInventory(139, 1, 85); //pot heal
            generateWarriorWeapon(10, 75);
            generatePotion(0, 60);
            generatePrecious(5, 6);
            generateRepair(15);
            return;
        } else if (enemyID == GameStatus.critterID[3]) { //Horsefly 
            generateMageWeapon(30, 80);
            generatePotion(0, 70);
            generateScroll(0, 60);
            generatePrecious(5, 4);
            generateRepair(12);
            return;
        } else if (enemyID == GameStatus.critterID[4]) { //Frog
            addItemToInventory(139, 1, 75);                           //green heal potion
            generatePotion(0, 30);
            generateScroll(0, 30);
            // The second roll runs only when the first fails, so the first item drops 6 times in
            // 100 and the second about 94% of 12%, roughly 11 in 100.
            if (UnityEngine.Random.Range(0, 100) < 6) {
                addItemToInventory(84, 1);//corpse powder
            } else if (UnityEngine.Random.Range(0, 100) < 12) {
                addItemToInventory(83, 1);//carrot
            }


            return;
        } else if (enemyID == GameStatus.critterID[5]) { //Idol
            generateWarriorWeapon(level, 25);
            generatePotion(0, 50);
            generateScroll(0, 50);
            generatePrecious(5, 15);
            generateRepair(35);
            return;
        } else if (enemyID == GameStatus.critterID[6]) { //Clark                  
            generatePotion(0, 30);
            generateScroll(0, 30);
            // Exactly one of the two items drops every time.
            if (UnityEngine.Random.Range(0, 100) < 8) {
                addItemToInventory(82, 1);//rotten dough
            } else { addItemToInventory(80, 1); }//rock 


            return;
        } else if (enemyID == GameStatus.critterID[7]) { //Cube
            generateMageWeapon(level, 15);
            generatePotion(0, 40);
            generateScroll(0, 50);
            return;
        }







        //Decides what random items to generate depending on level and class.
        if (level >= enemyCategory[2]) {
            // Range(int, int) excludes its upper bound, so these give 2 or 3 and the last branch 1
            // or 2; the first two branches give the same range.
            itemsToGenerate = UnityEngine.Random.Range(2, 4);
        } else if (level >= enemyCategory[1]) {
            itemsToGenerate = UnityEngine.Random.Range(2, 4);
        } else {
            itemsToGenerate = UnityEngine.Random.Range(1, 3);
        }
        // A "Boss" class enemy always gets exactly 3 here, but then no class switch case below
        // matches it, and its loot ends with the food or book above.
        if (category == "Boss") {
            itemsToGenerate = 3;
        }

        // A food or tome chance of 100 gives a guaranteed drop before the class loop. The in-loop
        // food case rolls whatever chance is left, so the plain 10 passes 11 times in 100, and
        // after a guaranteed drop resets it to 0 it still passes on a roll of 0.
        int foodChance = 10;
        int tomeChance = 4;
        //every 4th enemy generates food 3,7,11...
        if (enemyID % 4 == 3) {
            // generateFood(100) always passes, so these enemies always drop one food, counted
            // toward the total.
            foodChance = 100;
        }

        // One flag per class case; a case that has produced an item is skipped from then on, so
        // each case drops at most one item per enemy. 20 entries cover the 11 cases used.
        bool[] itemsGenerate = new bool[20];
        bool successful = false;

        // The loops run while itemsGenerated <= itemsToGenerate, so they end only after
        // itemsToGenerate + 1 drops. Example: a roll of 2 yields 3 items, one of which may be the
        // guaranteed food.
        while (itemsGenerated <= itemsToGenerate) {

            if (foodChance == 100) {
                if (generateFood(foodChance)) {
                    foodChance = 0;
                    itemsGenerated++;
                }
            }


            if (tomeChance == 100) {
                if (generateBook(tomeChance)) {
                    tomeChance = 0;//Doesnt Generate again
                    itemsGenerated++;
                }
            }


            // Each class runs its own inner loop until the total is reached; its break then leaves
            // the switch, and the outer condition is already false.
            switch (category) {
                case "Warrior":
                    while (itemsGenerated <= itemsToGenerate) {

                        // getRandom(11) gives 0 to 10, one per case below. A case whose gate fails
                        // stays open and can be drawn again.
                        int item = getRandom(11);
                        
                        if (itemsGenerate[item]) {
                            continue;
                        }

                        successful = false;
                        switch (item) {

                            case 0:
                                if (generateWarriorWeapon(level, 5)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 1:
                                if (generateArmor(level, category, 5)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 2:
                                if (generateHelmet(level, category, 5)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 3:
                                if (generatePotion(level, 28)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 4:
                                if (generateThrowable(level, 30)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 5:
                                // When food was guaranteed above, foodChance is now 0 rather than
                                // 100, so this case still runs on the reduced chance.
                                if (foodChance != 100) {
                                    if (generateFood(foodChance)) {
                                        itemsGenerated++;
                                        successful = true;
                                    }
                                }
                                break;
                            case 6:
                                if (tomeChance != 100) {
                                    if (generateBook(tomeChance)) {
                                        itemsGenerated++;
                                        successful = true;
                                    }
                                }
                                break;
                            case 7:
                                if (generatePrecious(level, 1)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 8:
                                if (generateRing(level, 3)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 9:
                                if (generateShield(level, 7)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 10:
                                if (generateRepair(35)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                        }

                        if (successful) {
                            itemsGenerate[item] = true;
                        }
                    }
                    break;
                case "Rogue":
                    while (itemsGenerated <= itemsToGenerate) {
                        

                        // Same scheme as Warrior with different chances; case 9 is a scroll in
                        // place of the shield.
                        int item = getRandom(11);


                        if (itemsGenerate[item]) {
                            continue;
                        }

                        successful = false;
                        switch (item) {

                            case 0:
                                if (generateRogueWeapon(level, 5)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 1:
                                if (generateArmor(level, category, 5)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 2:
                                if (generateHelmet(level, category, 5)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 3:
                                if (generatePotion(level, 30)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 4:
                                if (generateThrowable(level, 20)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 5:
                                if (foodChance != 100) {
                                    if (generateFood(foodChance)) {
                                        itemsGenerated++;
                                        successful = true;
                                    }
                                }
                                break;
                            case 6:
                                if (tomeChance != 100) {
                                    if (generateBook(tomeChance)) {
                                        itemsGenerated++;
                                        successful = true;
                                    }
                                }
                                break;
                            case 7:
                                if (generatePrecious(level, 2)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 8:
                                if (generateRing(level, 3)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 9:
                                if (generateScroll(level, 30)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 10:
                                if (generateRepair(25)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                        }

                        if (successful) {
                            itemsGenerate[item] = true;
                        }
                    }
                    break;
                case "Mage":
                    while (itemsGenerated <= itemsToGenerate) {
                        
                        // Mage has ten cases, 0 to 9, so the draw is getRandom(10).
                        int item = getRandom(10);

                        if (itemsGenerate[item]) {
                            continue;
                        }

                        successful = false;
                        switch (item) {

                            case 0:
                                if (generateMageWeapon(level, 5)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 1:
                                if (generateArmor(level, category, 5)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 2:
                                if (generateHelmet(level, category, 5)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 3:
                                if (generatePotion(level, 50)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 4:
                                if (generateThrowable(level, 20)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 5:
                                if (generateScroll(level, 50)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 6:
                                if (foodChance != 100) {
                                    if (generateFood(foodChance)) {
                                        itemsGenerated++;
                                        successful = true;
                                    }
                                }
                                break;
                            case 7:
                                if (tomeChance != 100) {
                                    if (generateBook(tomeChance)) {
                                        itemsGenerated++;
                                        successful = true;
                                    }
                                }
                                break;
                            case 8:
                                if (generatePrecious(level, 2)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;
                            case 9:
                                if (generateRing(level, 7)) {
                                    itemsGenerated++;
                                    successful = true;
                                }
                                break;

                        }



                        if (successful) {
                            itemsGenerate[item] = true;
                        }
                    }
                    break;

                default:
                    // No other class has a loot table, and nothing here would count up.
                    return;
            }
        }

    }

    private int getRandom (int i)
	{
		// Exclusive upper bound, so getRandom(n) returns 0 to n - 1.
		return UnityEngine.Random.Range(0, i);
	}

    private void updateArrows() {

        // Page 0 hides the left arrow, the last page (5) hides the right one, and any page between
        // shows both; SetActive is called only when the state actually changes.
        if (currentPage == 0) {
            if (arrowLeft.activeSelf) {
                arrowLeft.SetActive(false);
            }
            if (!arrowRight.activeSelf) {
                arrowRight.SetActive(true);
            }
        } else if (currentPage == (pageCount - 1)) {
            if (!arrowLeft.activeSelf) {
                arrowLeft.SetActive(true);
            }
            if (arrowRight.activeSelf) {
                arrowRight.SetActive(false);
            }
        } else {
            if (!arrowLeft.activeSelf) {
                arrowLeft.SetActive(true);
            }
            if (!arrowRight.activeSelf) {
                arrowRight.SetActive(true);
            }
        }

        // Every page change goes through here, so each one plays the page sound and moves the dot.
        playSound("book");
        updatePageIndicator();

    }

    /// <summary>
    /// A value of 0 goes back a page; any other value goes forward. Callers must keep the new page
    /// within 0 to 5, since page 6 would index slot 72, past the end of itemSlots.
    /// </summary>
    public void flipPage(int value) {

        previousPage = currentPage;

        // Example: leaving page 2 hides slots 24 to 35, and moving forward then shows 36 to 47.
        for (int i = currentPage * itemsPerPage; i < (currentPage + 1) * itemsPerPage; i++) {
            itemSlots [i].gameObject.SetActive (false);
		}

        currentPage += value == 0 ? -1 : 1;

		for (int i = currentPage * itemsPerPage; i < (currentPage + 1) * itemsPerPage; i++) {
			itemSlots [i].gameObject.SetActive (true);
		}
        
        updateArrows();

    }

    /// <summary>
    /// page must be 0 to 5. Passing the current page hides and then reshows the same twelve slots,
    /// leaving the view unchanged apart from the sound.
    /// </summary>
    public void goToPage(int page) {

        previousPage = currentPage;

        for (int i = currentPage * itemsPerPage; i < (currentPage + 1) * itemsPerPage; i++) {
			itemSlots [i].gameObject.SetActive (false);
		}

        currentPage = page;

		for (int i = currentPage * itemsPerPage; i < (currentPage + 1) * itemsPerPage; i++) {
			itemSlots [i].gameObject.SetActive (true);
		}

        updateArrows();

    }

    //i = 0 : 72
    private void createSlots () {
	
		// This local shadows the component's transform property but refers to the same object.
		Transform transform = GetComponent<Transform> ();
        int maxSlots = pageCount * itemsPerPage;
        itemSlots = new Transform[maxSlots];
        for (int i = 0; i < maxSlots; i++) {

			GameObject slot = Instantiate(slotPrefab);
            itemSlots[i] = slot.GetComponent<Transform>();
			itemSlots[i].SetParent (transform);
			itemSlots[i].localScale = transform.localScale;

            // Each slot records its own index, which is also its position in savedShopItemList.
            itemSlots[i].GetComponent<ItemSlot>().id = i;

            // Only the first page's 12 slots start active, matching currentPage 0.
            if (i >= itemsPerPage) {
                slot.SetActive(false);              
            }
		}
	}

	private void getLootSlots () {

		// Loot slots are whatever children the panel has, in hierarchy order; none are created
		// here.
		int childCount = transform.childCount;
        itemSlots = new Transform[childCount];

		for (int i = 0; i < childCount; i++) {
			itemSlots [i] = transform.GetChild(i);			
		}
	}

	/// <summary>
	/// Returns the first slot whose held item has this ID, or -1. Only stackable items look here,
	/// so a non-stackable item never joins an existing slot.
	/// </summary>
	private int CheckIfItemInShop (int id) {
	
		for (int i = 0; i < itemSlots.Length; i++) {
			if (itemSlots[i].childCount == 1 && itemSlots[i].GetChild(0).GetComponent<ItemData>().getItem().ID == id) {										   
				return i;
			}		
		}

		return -1;
	}

	public void addItemToInventory (int id, int quantity, int percent) {
		for (int i = 0; i < quantity; i++) {


			// The roll is 1 to 100 inclusive, so percent p passes on exactly p rolls in 100: 0
			// never adds, and 100 or more always adds. Each unit rolls on its own, so quantity 3
			// at 50 can add 0 to 3.
			if(UnityEngine.Random.Range(1,101) <= percent)
			{
				addItemToInventory(id);
			}
			
		}
	}
	
	/// <summary>
	/// No roll; every unit is added.
	/// </summary>
	public void addItemToInventory (int id, int quantity){
		for (int i = 0; i < quantity; i++) {
			addItemToInventory(id);
		}
	}

	/// <summary>
	/// Returns the stacked or newly placed ItemData, or null when there is no database yet, the ID
	/// is unknown, or every slot is full.
	/// </summary>
	public ItemData addItemToInventory (int id) {
		//No database yet

		if (database == null) {
			UnityEngine.Debug.Log("No Database ERROR");
			return null;
		}
			
		Item item = database.FetchItemByID(id);
		if(item == null){
			UnityEngine.Debug.Log("Error: Item with id: " + id + " could NOT be fetched...");
			return null;
		}

		//Already in inventory
		if (item.stackable) {
			// A stackable item joins the first slot already holding its ID; in shop mode the saved
			// entry for that slot also gains one in qty.
			int slot = CheckIfItemInShop(item.ID);
			if (slot != -1 ){

                ItemData itemFound = itemSlots[slot].GetChild(0).GetComponent<ItemData>();
                itemFound.addItem(item, gameStatus);

                if (!isLoot) {
                    savedShopItemList[slot].qty++;
                }

                return itemFound;
			}

		}
	
		//Not in Inventory yet
		for (int i = 0; i < itemSlots.Length; i++) {

			Transform itemSlot = itemSlots[i];
			if (itemSlots[i].childCount == 0) {


				GameObject itemObject;
				itemObject = Instantiate(inventoryItem);

				Transform itemTransform = itemObject.GetComponent<Transform>();
                itemTransform.SetParent(itemSlot);
                itemTransform.localScale = itemSlot.localScale;
                itemTransform.position = itemSlot.position;


				itemObject.GetComponent<Image>().sprite = item.Sprite;
				ItemData droppedItem = itemObject.GetComponent<ItemData>();

				// Every item placed here is passed 1 with the menu finder, on loot panels and
				// shops alike.
				droppedItem.setMenuFinder(shopMenuFinder, 1);
				droppedItem.addItem(item, gameStatus);
				droppedItem.hideHpBar();
				droppedItem.setShopPosition(i);
				droppedItem.setInventoryReference(inventory);
                // In shop mode the saved entry at this slot's index is filled from the new item
                // and linked to it, keeping slot i and savedShopItemList[i] in step.
                if (!isLoot) {
                    //save item
                    savedShopItemList[i].setItemData(droppedItem);
                    droppedItem.setSavedItem(savedShopItemList[i]);

                    droppedItem.setShop(this);
                }
                // The tag shows the cost read after addItem has run on the new item.
                createPriceTag(itemTransform,droppedItem.getCost());

                return droppedItem;
				
			} 
		} 
		return null;
	}

    private void createPriceTag(Transform itemTransform,int cost) {
             
        // The price tag prefab is optional; without it items are placed with no tag.
        if (priceTagPrefab == null) {
            return;
        }

        GameObject tag = Instantiate(priceTagPrefab);
        Transform tagTransform = tag.GetComponent<Transform>();
        tagTransform.SetParent(itemTransform);
        tagTransform.localScale = itemTransform.localScale;
        // A fixed local offset from the item's centre, set after the scale is copied.
        tagTransform.localPosition = new Vector2(-48, 48);

        Text text = tagTransform.GetComponent<Text>();
        // Prefixing the empty string turns the int cost into its decimal text.
        text.text = string.Empty + cost;
    }
   
    private int findSavedItemPosition (int id) {
		for (int i = 0; i < savedShopItemList.Length; i++) {
            
			if (savedShopItemList[i].ID == id) {
				return i;
			}			
		}
		return -1;
	}

	void OnDestroy () {
		// Saving on destroy persists the shop whenever the object goes away, such as on scene
		// unload or quit.
		save ();
	}
	
	public void save () {
        // Loot panels are never persisted; only shops write to PlayerPrefs.
        if (isLoot)
        {
            return;
        }
		saveShopInventory();		
	}

    public void setEnemy (Enemy enemy) {
        currentEnemy = enemy;
    }


	/// <summary>
	/// Entries are written under their position after the sort, and generateLoadedItems later puts
	/// entry i into slot i, so the sorted order decides where items reappear on the next load.
	/// </summary>
	public void saveShopInventory () { 
		
		//Keeps the nulls at the bottom of the list
		savedShopItemList = SavedItem.sort(savedShopItemList);

        for (int i = 0; i < savedShopItemList.Length; i++) {

			SavedItem item = savedShopItemList[i];
            
            // Keys are the field name, then shopType, then the position, so "shop" and "magic"
            // never share a key.
            PlayerPrefs.SetInt("itemID" +shopType + "-" + i, item.ID); 
			PlayerPrefs.SetInt("itemQty" +shopType + "-" +i, item.qty);
			PlayerPrefs.SetInt("itemLevel" +shopType + "-" +i, item.level);
			PlayerPrefs.SetFloat("itemHp" +shopType + "-" +i, item.itemHp);
            PlayerPrefs.SetInt("itemCost" + shopType + "-" + i, item.cost);
			PlayerPrefs.SetInt("itemDiscovered"+ shopType + "-" +i, item.isDiscovered ? 1 : 0);

			// Each enchantment value gets its own key with "|" and its index appended.
			for (int j = 0; j < savedShopItemList[i].enchantment.Length; j++) {
                PlayerPrefs.SetInt("itemEnchantment" +shopType + "-" +i + "|" + j, savedShopItemList[i].enchantment [j]);
			}
		}	
        // Chapter flags are saved alongside the items so chapters already stocked are skipped on
        // the next load.
        for (int i = 0; i < shopGenerated.Length; i++) {
            PlayerPrefs.SetInt("shopGenerated" + shopType + "-" + i, shopGenerated[i]);
        }
    }

   public void loadShopInventory () {

		// Must equal pageCount * itemsPerPage, because entry i is later placed into itemSlots[i].
		int shopInventorySize = 72;

		savedShopItemList = new SavedItem[shopInventorySize];
		for (int i = 0; i < shopInventorySize; i++) {
			SavedItem item = new SavedItem(i);
			// A missing key gives ID -1, which marks the entry empty; qty, level and hp default to
			// -1 and cost to 0.
			item.ID = PlayerPrefs.GetInt("itemID" +shopType + "-" +i, -1);
			item.qty = PlayerPrefs.GetInt("itemQty" +shopType + "-" +i, -1);
			item.level = PlayerPrefs.GetInt("itemLevel" +shopType + "-" +i, -1);
			item.itemHp  = PlayerPrefs.GetFloat ("itemHp" +shopType + "-" +i, -1);
            // Any nonzero stored value counts as discovered.
            item.isDiscovered = PlayerPrefs.GetInt("itemDiscovered" +shopType + "-" +i, 0) == 0 ? false : true;
            item.cost = PlayerPrefs.GetInt("itemCost" + shopType + "-" + i, 0);

            for (int j = 0; j < item.enchantment.Length; j++) {
                item.enchantment[j] =PlayerPrefs.GetInt("itemEnchantment" +shopType + "-" +i + "|" + j, 0);
			}
			savedShopItemList[i] = item;
		}

        for (int i = 0; i < shopGenerated.Length; i++) {
            shopGenerated[i] = PlayerPrefs.GetInt("shopGenerated" + shopType + "-" + i, 0);
        }
        // Runs last, after every saved entry and flag is read, and needs the slots from
        // createSlots and the database from Start.
        generateLoadedItems();
   }

   	/// <summary>
   	/// Builds one item object per non-empty saved entry, in the slot with the same index. It
   	/// attaches the existing saved entry instead of refilling it through setItemData as
   	/// addItemToInventory does.
   	/// </summary>
   	public void generateLoadedItems () {
	
		for (int i = 0; i < savedShopItemList.Length; i++) {
			int id = savedShopItemList[i].ID;
			if(id != -1 )
			{
				Transform itemSlot = itemSlots[i];

				GameObject itemObject;

				Item item = database.FetchItemByID(id);
				if(item == null){
					UnityEngine.Debug.Log("Item with id: " + id + " could NOT be fetched...");
					// An ID that cannot be fetched leaves only its own slot empty; the items saved
					// after it are still rebuilt.
					continue;
				}

				itemObject = Instantiate(inventoryItem);

                Transform itemTransform = itemObject.GetComponent<Transform>();
                itemTransform.SetParent(itemSlot);
                itemTransform.localScale = itemSlot.localScale;
                itemTransform.position = itemSlot.position;


				itemObject.GetComponent<Image>().sprite = item.Sprite;
				ItemData droppedItem = itemObject.GetComponent<ItemData>();
				droppedItem.setMenuFinder(shopMenuFinder, 1);
				droppedItem.setInventoryReference(inventory);
				droppedItem.addItem(item, gameStatus);
				droppedItem.setSavedItem(savedShopItemList[i]);
				droppedItem.setShop(this);
                createPriceTag(itemTransform,droppedItem.getCost());
			}
		}

	}
}
