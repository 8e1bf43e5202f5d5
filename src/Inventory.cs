/*
 * Keeps the player's 30-slot item grid in step with a parallel array of SavedItem records, and
 * those records are what gets written to and read from PlayerPrefs. Start builds the slot game
 * objects, loads the records and creates an item object for each non-empty record. It then sends
 * the equipped sprites and summed item stats to GameStatus. Actions such as equip, unequip, eat,
 * read, throw, consume, buy, sell and discard work on itemHeld, the item last passed to
 * pickUpItem. Those that move or remove items then swap or reset the matching records and rerun
 * updateEquipment and getItemAdders. Scrolls and tools switch on an enchanting mode, in which the
 * next pickUpItem applies an effect instead of holding the item.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class Inventory : MonoBehaviour {
 
	private ItemDatabase database;

	/// <summary>
	/// Item ID tables by level: the outer index is a level from 0 to 4 and each row lists candidate
	/// item IDs. An ID may repeat inside a row, and every repeat is a separate entry of that row.
	/// </summary>
	public static int[][] daggerID = new int[][]{
		new int[]{40},                                 	 //lvl 1
		new int[]{42,42,42,43,43,43,44},               	 //lvl 2
		new int[]{44,45,46},							 //lvl 3
		new int[]{45,46,46,158}, 						 //lvl 4
		new int[]{46,158,158,156},						 //lvl 5
	};
	public static int[][] swordID = new int[][]{
		new int[]{41,41,41,47},							 //lvl 1
		new int[]{48,48,48,49,49},						 //lvl 2
		new int[]{50,50,50,51,51},						 //lvl 3
		new int[]{51,153},   							 //lvl 4
		new int[]{51,153,153,155},						 //lvl 5
	};
		public static int[][] axeID = new int[][]{
		new int[]{52},									 //0
		new int[]{53,53,54},							 //1
		new int[]{54,54,54,55,55},						 //2
		new int[]{55,154},								 //3
		new int[]{55,154,154,159},						 //4
	};
		public static int[][] maceID = new int[][]{
		new int[]{56},									 //0
		new int[]{57,57,58},							 //1
		new int[]{58,59,59,},							 //2
		new int[]{59,157},								 //3
		new int[]{59,157,157,160},						 //4
	};

		public static int[][] staffID = new int[][]{ 	 
		new int[]{60}, 									 //0
		new int[]{61,61,62,62,63},         				 //1
		new int[]{64,64,65},          					 //2
		new int[]{64,65},          						 //3
		new int[]{65,65,66},          					 //4
	};

	public static int[][] shieldID = new int[][]{
		new int[]{70,70,71},							 //0
		new int[]{74,74,72,72,75},						 //1
		new int[]{72,75,75,73},							 //2
		new int[]{75,73,73,76},							 //3
		new int[]{73,76,76,77},							 //4
	};

		public static int[][] lightArmorID = new int[][]{
		new int[]{112,112,122},							//0
		new int[]{112,122,113},							//1
		new int[]{113,115,115,117},						//2
		new int[]{117,117,163,120},						//3
		new int[]{120,120,121},							//4
	};
		public static int[][] heavyArmorID = new int[][]{
		new int[]{123,123,114},							//0
		new int[]{114,114,116},							//1
		new int[]{116,118,118,119},						//2
		new int[]{119,119,130},							//3 
		new int[]{130,130,129},							//4
	};
	public static int[][] magicArmorID = new int[][]{
		new int[]{124}, 								//0
		new int[]{124,125,125},							//1
		new int[]{125,126,126},							//2
		new int[]{126,127,127,128},						//3
		new int[]{127,128},								//4
	};

		public static int[][] lightHelmetID = new int[][]{
		new int[]{20,20,152},							//0
		new int[]{152,21,21,149},						//1
		new int[]{149,30,30,31,32,33},					//2
		new int[]{31,31,29,33},							//3
		new int[]{31,29,29,161},						//4
	};
		public static int[][] heavyHelmetID = new int[][]{
		new int[]{22,22,22,24},							//0
		new int[]{24,24,25},							//1
		new int[]{25,25,26,26,26,27},					//2
		new int[]{27,27,28,28,150},						//3
		new int[]{150,150,151},							//4
	};
		public static int[][] magicHelmetID = new int[][]{
		new int[]{35,35,35,36},							//0
		new int[]{36,36,36,37},							//1
		new int[]{36,36,36,37},							//2
		new int[]{37,37,37,38},							//3
		new int[]{38,38,38,39},							//4
	};

		public static int[][] ringID = new int[][]{
		new int[]{92,93,94},							//0
		new int[]{91,92,93,94},							//1
		new int[]{96,91,92,93,94},						//2
		new int[]{91,92,93,94,96,97,98},		//3
		new int[]{91,92,93,94,96,97,98},		//4
	};


	public MenuFinder menuFinder;



	public GameObject sellAnimationPrefab;
	public GameObject enchantAnimationPrefab;
	public GameStatus gameStatus;
 
	public GameObject inventoryPanel;
	public Transform inventorySlotPanel;
	public Transform equipedSlotPanel;
	private GameObject inventorySlot;
	private GameObject inventoryItem;
	private GameObject goldItem;
 
	/// <summary>
	/// 24 grid slots (indices 0 to 23, where 23 holds the gold display) are followed by the 6
	/// equipment slots at 24 to 29. A const may refer to one declared after it.
	/// </summary>
	private const int inventorySlotCount = 30 - equipmentSlotCount;
	private const int equipmentSlotCount = 6;
	/// <summary>
	/// One record per slot index, 30 in all. Entries stay null until loadInventory replaces the
	/// array, so Start must load before any method reads an ID.
	/// </summary>
	private SavedItem[] savedItemList = new SavedItem[inventorySlotCount+equipmentSlotCount];
	/// <summary>
	/// The index is also the ItemSlot id that createSlots gives each slot, so an item's parent slot
	/// id finds both its transform and its record.
	/// </summary>
	private Transform[] inventorySlots = new Transform[inventorySlotCount+equipmentSlotCount];
	/// <summary>
	/// Per equipment slot, these are child 0 (the empty-slot picture) and child 1 (the glow).
	/// hideEquipmentImage and showEquipmentImage toggle them by slot index minus 24.
	/// </summary>
	private Transform[] equipedImage = new Transform[equipmentSlotCount];
	private Transform[] glowImage = new Transform[equipmentSlotCount];

	public Text[] goldText;
	private Text goldSlotText;
	public Player player;
	/// <summary>
	/// The item the next action applies to; pickUpItem sets it and dropItem clears it.
	/// </summary>
	private Transform itemHeld;
	/// <summary>
	/// Kept by dropItem so floatItemSprite can still show a sprite after the held item was cleared.
	/// </summary>
	private Transform itemPreviouslyHeld;
	public bool holdingItem;
	public WarningScreen warningScreen;
	public BookScreen readBookScreen;
	/// <summary>
	/// Items in equipment slots 24 to 29 in order (0 weapon, 1 helmet, 2 shield, 3 armor, 4 and 5
	/// rings), with null where a slot is empty.
	/// </summary>
	private ItemData[] itemEquipedList;

	private Transform cameraPosition;
	/// <summary>
	/// While true, the next pickUpItem applies the effect chosen by enchantingID instead of holding
	/// the item.
	/// </summary>
	private bool isEnchanting = false;
	/// <summary>
	/// 0 or 1 enchants, 2 or 3 repairs and upgrades, and any other value (4 from Identification)
	/// discovers.
	/// </summary>
	private int enchantingID;
	/// <summary>
	/// Set by readFirstBook(); it silences the history line in readBookItem for that one read.
	/// </summary>
	private bool firstBook = false;
	/// <summary>
	/// Grid slot of the book added by readFirstBook(int), which readFirstBook() reads later.
	/// </summary>
	private int bookSlot;


	/// <summary>
	/// Set only around the equipItem call in equipIfEmpty. It makes an occupied target a no-op and
	/// mutes the penalty error and the equip sound.
	/// </summary>
	private bool onlyIfEmpty = false;

	/// <summary>
	/// The int overload of Random.Range excludes its upper bound, so 0, 1 and 2 pick sword, axe or
	/// mace with equal chance. lvl must be 0 to 4 or the row lookup throws.
	/// </summary>
	public static int[] getWarriorWeaponID(int lvl){
		switch(Random.Range(0,3)){
			case 0:
				return swordID[lvl];
			case 1:
				return axeID[lvl];
			default:
				return maceID[lvl];
		}
	}

	/// <summary>
	/// id is the slot index: 0 to 22 bag, 23 gold, 24 to 29 equipment.
	/// </summary>
	public Transform getInventorySlot(int id){
		return inventorySlots[id];
	}



	/// <summary>
	/// Calls degradeWeapon on each non-null equipped entry. itemEquipedList must already be built
	/// by updateEquipedList, which getItemAdders runs.
	/// </summary>
	public void degradeWeapon(){
		for(int i = 0; i < itemEquipedList.Length; i++){
			if(itemEquipedList[i] != null){
				itemEquipedList[i].degradeWeapon();
			}
		}
	}

	/// <summary>
	/// Same pass as degradeWeapon, calling degradeArmor instead.
	/// </summary>
	public void degradeArmor(){
		for(int i = 0; i < itemEquipedList.Length; i++){
			if(itemEquipedList[i] != null){
				itemEquipedList[i].degradeArmor();
			}
		}
	}

	/// <summary>
	/// Replaces itemEquipedList with a fresh array on each call; i walks slots 24 to 29 while j
	/// indexes 0 to 5.
	/// </summary>
	public void updateEquipedList(){
		itemEquipedList = new ItemData[equipmentSlotCount];
		for(int i = inventorySlotCount,j=0; i < savedItemList.Length; i++,j++){

			// An equipment slot has the empty picture and the glow as children 0 and 1, so a third
			// child is the equipped item.
			if(inventorySlots[i].childCount == 3){
				itemEquipedList[j] = inventorySlots[i].GetChild(2).GetComponent<ItemData>();
			}else{
				itemEquipedList[j] = null;
			}
			
		}
	}

	public static void resetDatabase(){
		ItemDatabase.resetDataBase();
	}

	/// <summary>
	/// The sound plays at the camera position, not at the player.
	/// </summary>
	private void playSound(string soundName){
		player.playSound(soundName,gameStatus.cameraController.GetComponent<Transform>().position);
	}

	/// <summary>
	/// The prefabs are loaded in Awake so they exist before Start builds slots and items.
	/// </summary>
	private void Awake(){
		inventorySlot = Resources.Load<GameObject>("Prefabs/Slot");
		inventoryItem = Resources.Load<GameObject>("Prefabs/Item");
		goldItem = Resources.Load<GameObject>("Prefabs/GoldItem");
	}

	public GameObject getItemPrefab(){
		return inventoryItem;
	}

	/// <summary>
	/// Order matters here. Slots must exist before loadInventory parents loaded items into them,
	/// and updateEquipment reads the loaded records. updateGold writes to the gold text that
	/// createSlots made. getItemAdders then sums stats from the equipped objects, and only after
	/// that do enemies get items and the fight start.
	/// </summary>
	void Start () {
		cameraPosition = gameStatus.getCameraController().GetComponent<Transform>();
		if(database == null) {
			database = GetComponent<ItemDatabase>();
		}
		createSlots();
		inventorySlotPanel.localScale = inventoryPanel.transform.localScale;
		loadInventory();
		updateEquipment();
		updateGold();
		getItemAdders();
		generateEnemyItems();
		gameStatus.startFight();
		
	}

	public ItemDatabase getItemDatabase(){
		return database;
	}

	/// <summary>
	/// Builds bag slots 0 to 23 from the Slot prefab. Slot 23 loses its Image and instead holds the
	/// gold display, which goldSlotText points to. Equipment slots are not created here: they are
	/// the children of equipedSlotPanel.
	/// </summary>
	private void createSlots(){
		for(int i = 0; i < inventorySlotCount; i++){

			if(i != 23){
				GameObject newSlot = Instantiate(this.inventorySlot);
				newSlot.transform.SetParent(inventorySlotPanel);
				newSlot.transform.localScale = inventorySlotPanel.localScale;

				newSlot.GetComponent<ItemSlot>().id = i;
				inventorySlots[i] = newSlot.transform;
			}else{
				GameObject newSlot = Instantiate(this.inventorySlot);
				newSlot.transform.SetParent(inventorySlotPanel);
				newSlot.transform.localScale = inventorySlotPanel.localScale;
				newSlot.transform.position = inventorySlotPanel.position;
				newSlot.GetComponent<ItemSlot>().id = i;


				Destroy(newSlot.GetComponent<Image>());
				inventorySlots[i] = newSlot.transform;

				GameObject newItem = Instantiate(goldItem);
				newItem.transform.SetParent(newSlot.transform);
				newItem.transform.localScale = newSlot.transform.localScale;
				newItem.transform.position = newSlot.transform.position;
				goldSlotText = newItem.transform.GetChild(0).GetComponent<Text>();
				goldSlotText.text = "" + gameStatus.getGold();

			}
		}

		// The j-th child of equipedSlotPanel becomes slot 24+j, so the panel's child order fixes
		// which index is weapon, helmet, shield, armor and rings.
		for(int i = inventorySlotCount,j = 0; i < inventorySlotCount + equipmentSlotCount; i++,j++){
			inventorySlots[i] = equipedSlotPanel.GetChild(j).transform;
			inventorySlots[i].GetComponent<ItemSlot>().id = i;
			equipedImage[j] = inventorySlots[i].GetChild(0).transform;
			glowImage[j] = inventorySlots[i].GetChild(1).transform;

			// Warrior hides slot 29, the second ring slot, and Rogue and Mage hide slot 26, the
			// shield slot. equipItem refuses any inactive target slot. Any other class string
			// hides nothing.
			switch(gameStatus.getClass()){
				
				case "Warrior":
					if(i == inventorySlotCount+5){
						inventorySlots[i].gameObject.SetActive(false);
					}
					break;
				case "Rogue":
					if(i == inventorySlotCount+2){
						inventorySlots[i].gameObject.SetActive(false);
					}
					break;
				case "Mage":	
					if(i == inventorySlotCount+2){
					inventorySlots[i].gameObject.SetActive(false);
					}
					break;
			}

		}

	}

	private string getString(string str){
		return gameStatus.getString(str);
	}

	/// <summary>
	/// Shows the sprite rising and removes one unit through discardItem, which reads itemHeld, so
	/// an item must be held.
	/// </summary>
	public void breakItem(){
		gameStatus.updateHistoryText(string.Format(getString("item_break"), itemHeld.name),"lime");
		floatItemSprite();
		discardItem();
	}
	
	/// <summary>
	/// In enchanting mode the tapped item is changed in place and false is returned, so nothing is
	/// held. Otherwise the item becomes itemHeld and true is returned.
	/// </summary>
	public bool pickUpItem(ItemData itemData){	//called when ItemSlot is empty.
		
		if(isEnchanting){
			createAnimationEffect(itemData);
			if(enchantingID == 0 || enchantingID == 1){//enchant weapon
				playSound("heal");
				itemData.enchant();
				gameStatus.updateHistoryText(string.Format(getString("you_enchant") ,itemData.name),"lime");
				
			}else if(enchantingID == 2 || enchantingID == 3){	//repair weapon
				playSwordSound();
				GameStatus.objectsInQueueList.Add(
					new QueueObject(0.5f,playSwordSound));
				gameStatus.updateHistoryText(string.Format(getString("item_repair") ,itemData.name),"lime");
				itemData.repair();
				itemData.upgrade();
			}else{	//id = 4, identify item
				playSound("woosh");
				itemData.discover();
			}
			// isEnchanting is cleared before revealAllItems. If it were left true, revealAllItems
			// would treat the mode as abandoned and report a failed enchant.
			isEnchanting = false;
			revealAllItems();
			return false;
		}

		holdingItem = true;
		itemHeld = itemData.transform;
		return true;
	}

	public void playSwordSound(){
		playSound("hit_sword");
	}

	/// <summary>
	/// Places the enchant animation on the canvas at the item, then moves it down by the item's
	/// rect width.
	/// </summary>
	private void createAnimationEffect(ItemData itemData){
		GameObject animation = Instantiate(enchantAnimationPrefab);
		Transform animationTransform = animation.GetComponent<Transform>();
		animationTransform.SetParent(gameStatus.Canvas);
		animationTransform.localScale = itemData.transform.localScale;
		animationTransform.position = itemData.transform.position;
		animationTransform.position = new Vector2(animationTransform.position.x,animationTransform.position.y-itemData.transform.GetComponent<RectTransform>().rect.width);


	}

	/// <summary>
	/// itemPreviouslyHeld is overwritten even with null. After two drops in a row, floatItemSprite
	/// has nothing to show.
	/// </summary>
	public void dropItem(){
		holdingItem = false;
		itemPreviouslyHeld = itemHeld;
		if(itemHeld == null){
			return;
		}
		itemHeld = null;

	}

	public Transform getItemHeld(){
		return itemHeld;
	}

	/// <summary>
	/// Resets the item stats in GameStatus, adds each equipped item's stats from slot 29 down to
	/// 24, then refreshes. In an empty equipment slot the last child is the glow image, which has
	/// no ItemData. The call on the missing component then throws, and the empty catch skips that
	/// slot.
	/// </summary>
	public void getItemAdders(){
		updateEquipedList();
		gameStatus.resetItemStats();
		for(int i = savedItemList.Length-1; i >= savedItemList.Length-equipmentSlotCount; i--){
			ItemData itemData = null;
			try{
				itemData = inventorySlots[i].GetChild(inventorySlots[i].childCount-1).GetComponent<ItemData>();
				itemData.setInventoryReference(this);
				gameStatus.updateItemStats(itemData.getItemStats());
			}catch(System.Exception){}

		}
		gameStatus.refreshItemStats();
	}

	/// <summary>
	/// Needs bookSlot, which readFirstBook(int) sets. It holds the book from that slot and reads it
	/// without the history line.
	/// </summary>
	public void readFirstBook(){
		firstBook = true;
		Debug.Log("Book slot:"+bookSlot);
		pickUpItem(inventorySlots[bookSlot].GetChild(0).GetComponent<ItemData>());
		readBookItem();

	}

	/// <summary>
	/// Used after items are added automatically (starting items, purchases). It equips only into an
	/// empty, active slot and otherwise leaves the item in the bag.
	/// </summary>
	public void equipIfEmpty(){
		onlyIfEmpty = true;
		equipItem();
		onlyIfEmpty = false;

	}
	/// <summary>
	/// Needs itemHeld to be set. A frozen player, an item with a penalty or an unknown type leaves
	/// everything as it is.
	/// </summary>
	public void equipItem(){	//called when ItemSlot has item.
		
		if(gameStatus.getIsFrozen()){
			playSound("error_sound");
			return;
		}
			ItemData itemData = itemHeld.GetComponent<ItemData>();

		if(itemData.hasPenality()){
				if(!onlyIfEmpty){
					playSound("error_sound");
				}
				menuFinder.closeItemDescription();
				return;
			}


			// Targets: weapon 24, helmet 25, shield 26, armor 27, and ring 28, or 29 when 28
			// already holds something.
			string itemType = itemData.getItem().type;
			int dstSlot = -1;
			int srcSlot = itemHeld.parent.GetComponent<ItemSlot>().id;
			switch(itemType){
				case "weapon":
					dstSlot = inventorySlotCount;
					break;
				case "shield":
					dstSlot = inventorySlotCount + 2;
					break;
				case "helmet":
					dstSlot = inventorySlotCount + 1;
					break;
				case "armor":
					dstSlot = inventorySlotCount + 3;
					break;
				case "ring":
					dstSlot = inventorySlotCount + 4;
					if(savedItemList[dstSlot].ID != -1){
						dstSlot += 1;
					}
					break;
				default:
					return;
			}
			// A slot hidden for the class (see createSlots) rejects the item. This return leaves
			// onlyIfEmpty as it was, and equipIfEmpty clears it afterwards.
			if(dstSlot != -1 && !inventorySlots[dstSlot].gameObject.activeSelf){
				dstSlot = -1;
				playSound("error_sound");
				menuFinder.closeItemDescription();
				return;
			}
			// An empty target takes the object directly. An occupied target swaps with the
			// equipped object, unless only empty slots are allowed.
			if(savedItemList[dstSlot].ID == -1){
			Debug.Log("Move : "+srcSlot + " to " + dstSlot);
			addItemToEquipment(srcSlot,dstSlot);
			
			}else{
				if(onlyIfEmpty){
					onlyIfEmpty = false;
					return;
				}
				swapItems(itemHeld,inventorySlots[dstSlot]);
				hideEquipmentImage(dstSlot);
			}
		gameStatus.updateHistoryText(string.Format(getString("you_equip"), itemData.name),"lime");
		finishTurn();
		// The records are swapped only after the objects moved, so savedItemList again matches
		// what each slot holds.
		swapSavedItems(srcSlot,dstSlot);
		menuFinder.closeItemDescription();
		updateEquipment();
		getItemAdders();
		if(!onlyIfEmpty){
			playSound("equip");
		}
		printLists();
		onlyIfEmpty = false;
			
	}

	

	/// <summary>
	/// Swaps the two records and their currentSlotID values, so each record's currentSlotID stays
	/// equal to its index. Example: moving a weapon from 5 to empty 24, the empty record
	/// (currentSlotID 24) ends at index 5 with currentSlotID 5. The weapon record ends at index 24
	/// with currentSlotID 24.
	/// </summary>
	private void swapSavedItems(int srcSlot,int dstSlot){
		SavedItem tempSavedItem = savedItemList[dstSlot];
		SavedItem itemToEquip = savedItemList[srcSlot];
		int temp = tempSavedItem.currentSlotID;

		tempSavedItem.currentSlotID = itemToEquip.currentSlotID;
		itemToEquip.currentSlotID = temp;

		savedItemList[srcSlot] = tempSavedItem;
		savedItemList[dstSlot] = itemToEquip;

	}

	/// <summary>
	/// Outside BattleScene an action costs no turn.
	/// </summary>
	private void finishTurn(){
		if(gameStatus.scene == "BattleScene"){
			gameStatus.getPlayer().finishTurn();
			closeDescription();
			}
	}

	private void printLists(){
	}
	/// <summary>
	/// Builds a text such as "[slot:0 id:40 (1), slot:1 empty, ]" from the records.
	/// </summary>
	private string showList(SavedItem[] list){
		string output = "[";
		for(int i = 0; i < list.Length; i++){
			output += "slot:" + i + (list[i].ID != -1? " id:" + list[i].ID + " ("+ list[i].qty + ")":"empty") + ", ";
		}
		output += "]\n";
		return output;
	}

	/// <summary>
	/// The base cost is 10, a bomb costs 25 and a spear 15. Rogue and Warrior pay half, truncated
	/// by the int cast, so a bomb costs them 12 and a plain throw 5.
	/// </summary>
	private int getThrowStamina(ItemData itemData){
		int stamina = 10;
		switch(itemData.type){
			case "bomb":
				stamina = 25;
				break;
			case "spear":
				stamina = 15;
				break;
		}

		if(gameStatus.getClass() == "Rogue" || gameStatus.getClass() == "Warrior"){
			stamina = (int)(stamina*0.5f);
		}

		return stamina;

	}

	/// <summary>
	/// Checks stamina against getThrowStamina and reports any shortfall. On success the cost is
	/// paid and a pooled throwablePrefab is cast at the player's target. The thrown unit is then
	/// removed through discardItem.
	/// </summary>
	public void throwItem(){
		ItemData itemData = itemHeld.GetComponent<ItemData>();
		int staminaCost = getThrowStamina(itemData);

		if(gameStatus.currentStamina < staminaCost){
			closeDescription();
			menuFinder.closeItemDescription();
			gameStatus.updateHistoryText(string.Format(getString("not_enough_stamina"), staminaCost),"red");
			gameStatus.shakeCameraHorizontal();
			playSound("error_sound");
			return;	
		}else{
			gameStatus.updateStamina(-staminaCost);
		}
		if(gameStatus.getIsFrozen()){
			playSound("error_sound");
			gameStatus.shakeCameraHorizontal();
			return;
		}

		closeDescription();

			GameObject throwPrefab = ObjectPooler.instantiate("throwablePrefab");
			Transform throwPrefabTransform = throwPrefab.GetComponent<Transform>();

			itemData.setDiscovered(true);
			Sprite missileSprite = itemData.getItem().throwableSprite;
			Missile missile = throwPrefabTransform.GetComponent<Missile>();
			Transform childSprite = missile.getChildSprite();
			throwPrefab.SetActive(true);
			// With no dedicated throwable sprite, the item sprite is used, mirrored and turned 90
			// degrees.
			if(missileSprite != null){
				childSprite.GetComponent<SpriteRenderer>().sprite = missileSprite;
			}else{
				childSprite.GetComponent<SpriteRenderer>().sprite = itemData.getItem().Sprite;
				childSprite.localScale = new Vector3(-1,1,1);		
				childSprite.Rotate(Vector3.back,-90);
			}
			throwPrefabTransform.SetParent(player.transform);
			throwPrefabTransform.position = player.transform.position;
			throwPrefabTransform.localScale = player.transform.localScale;

			player.playSound("miss");

	
			gameStatus.updateHistoryText(string.Format(getString("item_throw"), itemData.name),"white");

			missile.castMissile(gameStatus,player.getTarget(),itemData.getItem().type,itemData.getItem().dmg,player.getDirection(),0,0);
			missile.setPotionEffect(itemData.getEffect());


			discardItem();

	}


	/// <summary>
	/// Scans bag slots 0 to 22 only, so the gold slot 23 and the equipment slots are never
	/// returned. -1 means the bag is full.
	/// </summary>
	public int getEmptyInventoryIndex(){
		for(int i = 0; i < inventorySlotCount - 1; i++){
			if(savedItemList[i].ID == -1){
				return i;
			}
		}
		return -1;
	}
 	
 	
	/// <summary>
	/// Moves the held object to the first empty bag slot, shows the empty-slot picture again and
	/// swaps the records. The item must sit in an equipment slot, since showEquipmentImage indexes
	/// by slot minus 24. With a full bag nothing moves.
	/// </summary>
	public void unequipItem(){
		if(gameStatus.getIsFrozen()){
			playSound("error_sound");
			return;
		}
		playSound("equip");
		ItemData itemData = itemHeld.GetComponent<ItemData>();
		string itemType = itemData.getItem().type;
		int itemID = itemData.getItem().ID;
		int slotIndex = getEmptyInventoryIndex();
		int currentSlotID = itemHeld.parent.GetComponent<ItemSlot>().id;


		if(slotIndex != -1){
			Debug.Log("Move : "+currentSlotID + " to " + slotIndex);
			
			itemData.transform.SetParent(inventorySlots[slotIndex]);
			itemData.transform.position = inventorySlots[slotIndex].position;

	
			showEquipmentImage(currentSlotID);
			swapSavedItems(currentSlotID,slotIndex);


		}else{
			gameStatus.updateHistoryText(getString("inventory_full"),"red");
			warningScreen.showWarningWindow(getString("inventory_full"));
			return;
		}

		gameStatus.updateHistoryText(string.Format(getString("you_unequip"), itemData.getItem().getTitle()),"white");
		menuFinder.closeItemDescription();
		updateEquipment();
		getItemAdders();
		printLists();
	}


	/// <summary>
	/// The destination's last child is taken as the item to swap; in an equipment slot that is the
	/// equipped object after the two images. The held item takes its place, and that object goes to
	/// the held item's old parent.
	/// </summary>
	public void swapItems(Transform itemHeld, Transform itemDstParent){
				playSound("equipswitch");
				Transform dstItem = itemDstParent.GetChild(itemDstParent.childCount-1);
				Transform srcParent = itemHeld.parent;

				itemHeld.SetParent(itemDstParent);
				itemHeld.position = itemDstParent.position;
				dstItem.SetParent(srcParent);
				dstItem.position = srcParent.position;

	}

	private void addItemToEquipment(int srcSlot,int dstSlot){
		itemHeld.SetParent(inventorySlots[dstSlot]);
		itemHeld.localScale = inventorySlots[dstSlot].localScale;
		itemHeld.position = inventorySlots[dstSlot].position;
		
		hideEquipmentImage(dstSlot);


	}

	/// <summary>
	/// Foods 104, 102, 101 and 100 restore health, mana and stamina and feed by the listed amounts.
	/// Any other ID only shows the sprite and the message before one unit is removed.
	/// </summary>
	public void eatItem(){
		player.playSound("eat");
		floatItemSprite();
		ItemData itemData = itemHeld.GetComponent<ItemData>();
			switch(itemData.getItem().ID){
				case 104:
					gameStatus.updateHealth(25);
					gameStatus.updateMana(20);
					gameStatus.updateStamina(20);
					gameStatus.eat(100);
					break;
				case 102:
					gameStatus.updateHealth(25);
					gameStatus.updateMana(20);
					gameStatus.updateStamina(20);
					gameStatus.eat(150);
					break;
				case 101:
					gameStatus.updateHealth(50);
					gameStatus.updateMana(40);
					gameStatus.updateStamina(40);
					gameStatus.eat(200);
					break;
				case 100:
					gameStatus.updateHealth(100);
					gameStatus.updateMana(60);
					gameStatus.updateStamina(60);
					gameStatus.eat(1000);
					break;


			}
			gameStatus.updateHistoryText(string.Format(getString("you_eat"), itemData.getItem().getTitle()),"white");
			// In battle, finishTurn ends the turn and closes the description; elsewhere only the
			// description closes.
			if(gameStatus.scene != "BattleScene"){
				closeDescription();
			}else{
				finishTurn();
			}
			discardItem();

	}

	/// <summary>
	/// Shows the sprite of the held item, or else of the last dropped one, as a pooled
	/// consumePrefab on the player. With neither, it does nothing.
	/// </summary>
	public void floatItemSprite(){
		ItemData itemData = null;
		if(itemHeld == null){
			if(itemPreviouslyHeld == null){
				return;
			}else{
				itemData = itemPreviouslyHeld.GetComponent<ItemData>();
			}
		}else{
			itemData = itemHeld.GetComponent<ItemData>();
		}
		
			GameObject consumePrefab = ObjectPooler.instantiate("consumePrefab");
			Transform consumeObj = consumePrefab.GetComponent<Transform>();
			consumeObj.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = itemData.getItem().Sprite;
			consumeObj.SetParent(player.transform);
			consumeObj.position = player.transform.position;
			consumeObj.localScale = player.transform.localScale;
			consumePrefab.SetActive(true);
	}

	/// <summary>
	/// The scroll is always marked discovered, and one unit is discarded at the end whatever its
	/// effect, including effect names that no case matches.
	/// </summary>
	public void readScrollItem(){
		ItemData itemData = itemHeld.GetComponent<ItemData>();
		itemData.setDiscovered(true);
			switch(itemData.getItem().effectName){
				case "Strength":
					playSound("book");
					gameStatus.addPermanentPoint("strength");
					floatItemSprite();
					gameStatus.updateHistoryText(string.Format(getString("you_get_point"),getString(itemData.getItem().effectName)),"lime");
					closeDescription();
					break;
				case "Agility":
					playSound("book");
					gameStatus.addPermanentPoint("agility");
					floatItemSprite();
					gameStatus.updateHistoryText(string.Format(getString("you_get_point"),getString(itemData.getItem().effectName)),"lime");
					closeDescription();
					break;
				case "Intellect":
					playSound("book");
					gameStatus.addPermanentPoint("intellect");
					floatItemSprite();
					gameStatus.updateHistoryText(string.Format(getString("you_get_point"),getString(itemData.getItem().effectName)),"lime");
					closeDescription();
					break;
				case "Luck":
					playSound("book");
					gameStatus.addPermanentPoint("luck");
					floatItemSprite();
					gameStatus.updateHistoryText(string.Format(getString("you_get_point"),getString(itemData.getItem().effectName)),"lime");
					menuFinder.closeItemDescription();
					closeDescription();
					break;
				// Enchant scrolls only dim the unsuitable items and enter enchanting mode. The
				// effect happens on the next pickUpItem; if revealAllItems runs first, it reports
				// a failed enchant.
				case "Enchant Weapon":
					playSound("book");
					enchantingID = 0;
					showEnchantableWeapons();
					isEnchanting = true;
					break;
				case "Enchant Armor":
					playSound("book");
					enchantingID = 1;
					isEnchanting = true;
					showEnchantableArmor();
					break;
				case "Discovery":
					playSound("book");
					floatItemSprite();
					// Unlocks 3, 4 or 5 enemies, since the int upper bound is excluded. The
					// history shows the count that unlockEnemies reports.
					int num = Random.Range(3,6);
					int discoveredEnemies = gameStatus.unlockEnemies(num);
					gameStatus.updateHistoryText(string.Format(getString("you_discover"), discoveredEnemies),"lime");
					closeDescription();
					break;
				case "Identification":
					playSound("book");
					enchantingID = 4;
					floatItemSprite();
					isEnchanting = true;
					showDiscoverable();
					break;

			}
		discardItem();

	}

	/// <summary>
	/// Closes the description panel and shows the history text again.
	/// </summary>
	private void closeDescription(){
		menuFinder.closeDescription();
		gameStatus.historyText.show();
	}

	/// <summary>
	/// Adds the starting items and then the book with ID 109, keeping its slot in bookSlot for
	/// readFirstBook().
	/// </summary>
	public void readFirstBook(int type){
		addInitialItems();
		bookSlot = addItemToInventory(109);
	}
	/// <summary>
	/// With global items on, each index flagged 1 in Option.savedItems adds globalItemsQty[i]
	/// copies of globalItemsAvailable[i]. Each copy is discovered and equipped if its slot is
	/// empty. Otherwise item 162, the one checkRessurect looks for, is added when
	/// Option.hasCrucifix is set.
	/// </summary>
	public void addInitialItems(){
		if(Option.onGlobalItems){

			for(int i = 0; i < Option.savedItems.Length;i++){
				if(Option.savedItems[i] == 1){
					for(int j = 0; j < Option.globalItemsQty[i]; j++){
						int newSlot = addItemToInventory(Option.globalItemsAvailable[i]);
						discoverItem(newSlot);
						pickUpItem(inventorySlots[newSlot].GetChild(0).GetComponent<ItemData>());
						equipIfEmpty();
					}
				}
			}
		}else
		if(Option.hasCrucifix){
			addItemToInventory(162);
		}

	}
	/// <summary>
	/// Shows the book screen with the held item's name and sprite and, unless Option.testMode is
	/// on, removes one unit.
	/// </summary>
	public void readBookItem(){
		playSound("book");
		Item item = itemHeld.GetComponent<ItemData>().getItem();
		
		Sprite itemSprite = item.Sprite;
		string itemName = item.name;

		if(!firstBook){
			gameStatus.updateHistoryText(string.Format(getString("you_read"), item.getTitle()),"purple");
		}
		firstBook = false;
		readBookScreen.readBook(itemName,itemSprite);
		if(!Option.testMode){
			discardItem();

		}

	}

	/// <summary>
	/// Hammer and Sharpening Stone enter repair mode for armor (3) or weapons (2) and are used up.
	/// Any other usable item is discarded and shows a reward. Other types are drunk: a missile is
	/// cast with the player's own name as target, and it carries the potion effect and a collision
	/// effect on the player.
	/// </summary>
	public void consumeItem(){
		ItemData itemData = itemHeld.GetComponent<ItemData>();

		if(itemData.type == "usable"){
			if(itemData.name == "Hammer"){//enchant armor ID = 3
					enchantingID = 3;
					showEnchantableArmor();
			}else if(itemData.name == "Sharpening Stone"){//enchant weapons ID = 2
					enchantingID = 2;
					showEnchantableWeapons();
			}else{
					discardItem();
					closeDescription();
					gameStatus.showReward();
					return;
			}
			isEnchanting = true;
			discardItem();
		}else{
			playSound("bottle");
			
			closeDescription();

			GameObject throwPrefab = ObjectPooler.instantiate("throwablePrefab");
			Transform throwPrefabTransform = throwPrefab.GetComponent<Transform>();
			Transform throwable = throwPrefabTransform.GetChild(0);
			itemData.setDiscovered(true);
			throwPrefabTransform.SetParent(player.transform);
			throwPrefabTransform.position = player.transform.position;
			throwPrefabTransform.localScale = player.transform.localScale;
			throwPrefab.SetActive(true);

			Missile missile = throwPrefabTransform.GetComponent<Missile>();
			missile.castMissile(gameStatus,player.name,itemData.getItem().type,0,0,0,0);
			missile.setPotionEffect(itemData.getEffect());
			missile.createCollisionEffect(player.transform);

			gameStatus.updateHistoryText(string.Format(getString("you_consume_potion"), itemData.getTitle(),itemData.getEffect()),"lime");
			discardItem();

		}
	}

	/// <summary>
	/// True if any record, bag or equipment, has this ID.
	/// </summary>
	public bool hasItem(int id){
		for(int i = 0; i < savedItemList.Length; i++){
			if(savedItemList[i].ID == id){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Uses the first record with ID 141, holding it through its currentSlotID. It grants exp =
	/// count*3*(1+luck/50), truncated, and removes one unit. Example: count 10 and luck 25 give
	/// 10*3*1.5 = 45. Without the item nothing happens.
	/// </summary>
	public void train(int count){
		bool hasPunchingBag = false;
		for(int i = 0; i < savedItemList.Length;i ++){
			if(savedItemList[i].ID == 141){
				hasPunchingBag = true;
				pickUpItem(inventorySlots[savedItemList[i].currentSlotID].GetChild(0).GetComponent<ItemData>());
				break;
			}

		}
		if(hasPunchingBag){
			player.createSplashEffect("powerExplosionPrefab");
			player.createSplashEffect("experienceExplosionPrefab");
			int exp = (int)(count*3*(1+gameStatus.getLuck()/50f));
			gameStatus.updateHistoryText(string.Format(getString("earn_exp"), exp),"purple");
			gameStatus.addExperience(exp);
			discardItem();
		}
	}

	/// <summary>
	/// Removes one unit of itemHeld. In a bag slot (location 0), ItemData.discard handles the
	/// stack, and the record is reset to empty once its qty is below 1. In an equipment slot the
	/// object is destroyed outright and the record reset.
	/// </summary>
	public void discardItem(){
		int location = itemHeld.parent.GetComponent<ItemSlot>().location;
		int id = itemHeld.parent.GetComponent<ItemSlot>().id;
		if(location == 0){ //inventorySlot
			ItemData itemData = itemHeld.GetComponent<ItemData>();
			itemData.discard();
			if(savedItemList[id].qty < 1){
					menuFinder.closeItemDescription();
					savedItemList[id] = new SavedItem(id);
			}
		}else{
			showEquipmentImage(id);
			// Taken out of the slot first: Destroy waits for the end of the frame, and getItemAdders
			// below counts the slot's children.
			itemHeld.SetParent(null);
			Destroy(itemHeld.gameObject);
			savedItemList[id] = new SavedItem(id);
		}
		menuFinder.closeItemDescription();
		printLists();
		updateEquipment();
		getItemAdders();
	}

	/// <summary>
	/// slotId must be an equipment slot from 24 to 29; the offset maps it to 0 to 5.
	/// </summary>
	private void showEquipmentImage(int slotId){
			Debug.Log("show image:"+ (slotId - inventorySlotCount));
			equipedImage[slotId - inventorySlotCount].gameObject.SetActive(true);
			glowImage[slotId - inventorySlotCount].gameObject.SetActive(false);
	}
	private void hideEquipmentImage(int slotId){
			equipedImage[slotId - inventorySlotCount].gameObject.SetActive(false);
			glowImage[slotId - inventorySlotCount].gameObject.SetActive(true);


	}

	/// <summary>
	/// Adds the copies one by one. The result is the slot of the last copy, or -1 when quantity is
	/// 0 or the last copy found no room.
	/// </summary>
	public int addItemToInventory(int id,int quantity){	//return index of added item
		int addedSlotID = -1;
		for(int i = 0; i < quantity; i++){
			addedSlotID = addItemToInventory(id);
		}
		return addedSlotID;
	}

	/// <summary>
	/// Looks for item 162. If found, one unit is used up through pickUpItem and discardItem and
	/// true is returned.
	/// </summary>
	public bool checkRessurect(){
		Debug.Log("looking for revive");
		int resurrectID = CheckIfItemInInventory(162);
		if(resurrectID != -1){
			Debug.Log("found revive!");
			ItemData itemData = inventorySlots[resurrectID].GetChild(0).GetComponent<ItemData>();
			pickUpItem(itemData);
			discardItem();
			return true;
		}
			
		return false;
	}

	/// <summary>
	/// Stackable items join the first slot holding the same ID; otherwise the first empty bag slot
	/// among 0 to 22 gets a new object. Returns the slot index, or -1 for an unknown ID or a full
	/// bag.
	/// </summary>
	public int addItemToInventory(int id){
		Item itemToAdd = database.FetchItemByID(id);
		if (itemToAdd == null) { //error FetchItemByID(id) : ID not found returns null
				Debug.Log("Error: Item with id: " + id + " could NOT be fetched...");
				return -1;
			}
		

		if(itemToAdd.stackable){
			int slotID = CheckIfItemInInventory(itemToAdd.ID);
			if(slotID != -1){
				ItemData itemData = inventorySlots[slotID].GetChild(0).GetComponent<ItemData>();
				itemData.addItem(itemToAdd,gameStatus);
				savedItemList[slotID].setItemData(itemData);
				return slotID;
			}
		}

		for(int i = 0; i < inventorySlotCount - 1; i++){	//create slot with new item.
			Transform slotTransform = inventorySlots[i];
			if(savedItemList[i].ID == -1){

				GameObject item = Instantiate(inventoryItem);
				Transform transform = item.GetComponent<Transform>();
				transform.SetParent(slotTransform);
				transform.localScale = slotTransform.localScale;
				transform.position = slotTransform.position;

				item.GetComponent<Image>().sprite = itemToAdd.Sprite;		

				ItemData itemData = item.GetComponent<ItemData>();
				itemData.addItem(itemToAdd,gameStatus);
				savedItemList[i].setItemData(itemData);	//saves all data from instantiated item.
				itemData.setSavedItem(savedItemList[i]);//current instance now point to savedItem.
				itemData.setInventoryReference(this);		//give reference to this inventory object.
				return i;
				
			}
		}

		Debug.Log("NO Empty slots found");
		warningScreen.showWarningWindow("Inventory is full.");
		return -1;
	}

	/// <summary>
	/// Returns the first index whose record has itemID, or -1.
	/// </summary>
	private int CheckIfItemInInventory(int itemID){
		if(savedItemList == null){return -1;}
		for(int i = 0; i < savedItemList.Length-1; i++){
			Debug.Log("savedInventoryItemList[i].id " + savedItemList[i].ID);
			if(savedItemList[i] != null && savedItemList[i].ID == itemID){
				return i;
			}
		}
		return -1;
	}

 
	public MenuFinder getMenuFinder(){
		
		if(menuFinder == null){
			Debug.Log("MenuFiner not found :S");
		}
		return menuFinder;
	}




#region Save&LoadInventory
	/// <summary>
	/// Saving on destroy keeps PlayerPrefs current when the object goes away.
	/// </summary>
	void OnDestroy() {
		saveInventory();

	}

	/// <summary>
	/// Each slot index writes its fields under keys with the index appended, and enchantments under
	/// "itemEnchantment" + i + "|" + j. loadInventory reads the same keys.
	/// </summary>
	public void saveInventory(){
		for(int i = 0; i < savedItemList.Length; i++){
			PlayerPrefs.SetInt("itemID" + i, savedItemList[i].ID);
			PlayerPrefs.SetInt("itemQty" + i, savedItemList[i].qty);
			PlayerPrefs.SetInt("itemLevel" + i, savedItemList[i].level);
			PlayerPrefs.SetFloat("itemHp" + i, savedItemList[i].itemHp);
			PlayerPrefs.SetInt("itemBattleCount" + i,savedItemList[i].battleCount);
			PlayerPrefs.SetInt("itemDiscovered" + i,(savedItemList[i].isDiscovered)?1:0);

			for(int j = 0; j < savedItemList[i].enchantment.Length; j++){
				PlayerPrefs.SetInt("itemEnchantment" + i + "|" + j,savedItemList[i].enchantment[j]);
			}
		}
	}

	/// <summary>
	/// Missing keys default to -1 for ID, qty, level and hp, so a slot that was never saved loads
	/// as empty. The slots must already exist, because generateLoadedItems parents the new objects
	/// into them.
	/// </summary>
	public void loadInventory(){
		savedItemList = new SavedItem[30];
		for(int i = 0; i < savedItemList.Length; i++){
			SavedItem s = new SavedItem(i);

			s.ID = PlayerPrefs.GetInt("itemID" + i,-1);
			s.qty = PlayerPrefs.GetInt("itemQty" + i,-1);
			s.level = PlayerPrefs.GetInt("itemLevel" + i,-1);
			s.itemHp = PlayerPrefs.GetFloat("itemHp" + i,-1);
			s.battleCount = PlayerPrefs.GetInt("itemBattleCount" + i,0);
			s.isDiscovered = (PlayerPrefs.GetInt("itemDiscovered" + i,0) == 0)?false:true;

			for(int j = 0; j < s.enchantment.Length; j++){
				s.enchantment[j] = PlayerPrefs.GetInt("itemEnchantment" + i + "|" + j,0);
			}

			savedItemList[i] = s;

		}
		printLists();
		generateLoadedItems(); //instantiate game objects. (not only save data)
	}

	/// <summary>
	/// Resets only the in-memory records. Game objects and PlayerPrefs stay as they are until the
	/// next saveInventory writes the empties.
	/// </summary>
	public void deleteInv(){
		savedItemList = new SavedItem[30];
		for(int i = 0; i < savedItemList.Length; i++){
			savedItemList[i] = new SavedItem(i);
		}
	}

#endregion



	/// <summary>
	/// Each living enemy generates its item from the database, given its index in the list.
	/// </summary>
	private void generateEnemyItems(){
		
		Enemy[] enemyList = gameStatus.getEnemyList();
		for(int i = 0; i < enemyList.Length; i++){
			if(enemyList[i].isAlive){
				enemyList[i].generateItem(i,database);
			}
		}
		if(gameStatus.scene == "Palace"){
			gameStatus.enemySlotPanel.createAllEnemies();
		}
	}

	/// <summary>
	/// The boss is the enemy at index getChapterSum() minus 1.
	/// </summary>
	public void generateLastEnemyItems(){
		int bossID = GameStatus.getChapterSum()-1;
		gameStatus.getEnemyList()[bossID].generateItem(bossID,database);
	}

	/// <summary>
	/// Looks the database up lazily, so this also works before Start.
	/// </summary>
	public Item fetchItemByID(int id){
		if(database == null) {
			database = GetComponent<ItemDatabase>();
		}
			return database.FetchItemByID(id);
	}

	public Item fetchItemBySpriteID(int spriteID){
		if(database == null) {
			database = GetComponent<ItemDatabase>();
		}
			return database.FetchItemBySpriteID(spriteID);
	}


	/// <summary>
	/// Entry 0 is weapon slot 24; itemEquipedList must already be built.
	/// </summary>
	public void updateWeapon(){
		if(itemEquipedList[0] != null){
			itemEquipedList[0].degradeWeapon();
		}
	}

	/// <summary>
	/// Entry 3 is armor slot 27.
	/// </summary>
	public void updateArmor(){
		if(itemEquipedList[3] != null){
			itemEquipedList[3].degradeArmor();
		}

	}

	
	public void generateLoadedItems(){	//instantiate loaded items (call at start)
		for(int i = 0; i < savedItemList.Length; i++){
			int itemID = savedItemList[i].ID;

			if(itemID != -1){	//-1 = empty inventory slot
				
				Transform slotTransform = inventorySlots[i];
				Item item = database.FetchItemByID(itemID);

				// A saved ID that is missing from the database leaves only its own slot without a
				// game object, even though its SavedItem is still in the list.
				if(item == null){continue;}

				GameObject newInventoryItem = Instantiate(inventoryItem);

				
				Transform newItemTransform = newInventoryItem.transform;
				newItemTransform.SetParent(slotTransform);
				newItemTransform.localScale = slotTransform.localScale;
				newItemTransform.position = slotTransform.position;
				

				newInventoryItem.GetComponent<Image>().sprite = item.Sprite;		

				ItemData itemData = newInventoryItem.GetComponent<ItemData>();
				itemData.addItem(item,gameStatus);
				itemData.setInventoryReference(this);
				itemData.setSavedItem(savedItemList[i]);

				// Slots 24 and up are equipment, so the empty-slot picture there is hidden.
				if(i >= inventorySlotCount){//equiped slot
					hideEquipmentImage(i);
				}


			}
		}
	}

	/// <summary>
	/// Writes the gold to every goldText and to the gold slot, whose text createSlots must have
	/// made. When an item is held and a sell animation prefab is set, the animation plays at that
	/// item.
	/// </summary>
	private void updateGold(){
		string newGold = "" + gameStatus.getGold();
		for(int i = 0; i < goldText.Length; i++){
			goldText[i].text = newGold;
		}
		if(itemHeld != null && sellAnimationPrefab){	//means it's from the Shop Screen
			GameObject animation = Instantiate(sellAnimationPrefab);
			Transform animationTransform = animation.GetComponent<Transform>();
			animationTransform.SetParent(gameStatus.Canvas);
			animationTransform.localScale = itemHeld.localScale;
			animationTransform.position = itemHeld.position;
		}

		goldSlotText.text = newGold;
	}

	/// <summary>
	/// slotID must hold an item as child 0. The record is synced so the flag gets saved.
	/// </summary>
	private void discoverItem(int slotID){
			ItemData itemData = inventorySlots[slotID].GetChild(0).GetComponent<ItemData>();
			itemData.setDiscovered(true);
			savedItemList[slotID].setItemData(itemData);
			itemData.updateText();

	}

	/// <summary>
	/// The held shop item is not moved. A new copy is added by ID, given the shop item's level and
	/// discovered flag, and paid for, and then the shop copy is discarded. The copy is picked up
	/// and equipped if its slot is empty. The inventory is saved whatever the outcome.
	/// </summary>
	public void buyItem(){
		ItemData itemData = itemHeld.GetComponent<ItemData>();
		floatItemSprite();
		if(itemData.getCost() <= gameStatus.getGold()){
			
				int slotID= addItemToInventory(itemData.getItem().ID);
				if(slotID != -1){
					ItemData newItemData = inventorySlots[slotID].GetChild(0).GetComponent<ItemData>();
					newItemData.setLevel(itemData.level);
					newItemData.setDiscovered(itemData.getIsDiscovered());
					savedItemList[slotID].setItemData(newItemData);
					newItemData.updateText();


					gameStatus.AddGold(-itemData.getCost());
					updateGold();
					itemData.discard();
					gameStatus.updateHistoryText(string.Format(getString("successful_purchase"),itemData.getItem().getTitle()),"lime");
					playSound("coin");
					pickUpItem(newItemData);
					equipIfEmpty();

				}else{
					gameStatus.updateHistoryText(getString("inventory_full"),"red");
					playSound("error_sound");
				}	
		}else{
			gameStatus.updateHistoryText(string.Format(getString("not_enough_gold"),itemData.getItem().getTitle()),"red");
			warningScreen.showWarningWindow(getString("not_enough_gold_short"));
			playSound("error_sound");
		}
		menuFinder.closeItemDescription();
		saveInventory();
	}
	
	public void grab(){
		takeItem();
	}

	/// <summary>
	/// Adds quantity copies of the held item and, on success, destroys the held object. False means
	/// there was no room.
	/// </summary>
	public bool takeItem(){
		ItemData itemData = itemHeld.GetComponent<ItemData>();
		bool taken = true;
		
		int slotID = addItemToInventory(itemData.getItem().ID,itemData.quantity);

		if(slotID != -1){

			Destroy(itemHeld.gameObject);
			playSound("equip");
		}else{
			warningScreen.showWarningWindow("Inventory is full.");
			playSound("error_sound");
			taken = false;
		}
		menuFinder.closeItemDescription();
		return taken;

	}

	/// <summary>
	/// The sell price is read and added before discardItem removes the item.
	/// </summary>
	public void sellItem(){
		playSound("coin");
		ItemData itemData = itemHeld.GetComponent<ItemData>();
		gameStatus.AddGold(itemData.getSellPrice());
		gameStatus.updateHistoryText(string.Format(getString("you_sell"), itemData.name, itemData.getSellPrice()),"yellow");
		playSound("equip");
		updateGold();
		discardItem();
		saveInventory();
	}

	public int getItemSpriteID(int id){

		Item item = database.FetchItemByID(id);
		return item.spriteID;
	}

	/// <summary>
	/// Adds a battle to each equipped item; itemEquipedList must already be built.
	/// </summary>
	public void updateItemBattleHistory(){
		for(int i = 0; i< itemEquipedList.Length; i++){
			if(itemEquipedList[i] != null){
				itemEquipedList[i].addBattle();
			}
		}
	}

	
	/// <summary>
	/// Sends GameStatus one sprite ID per equipment slot, or -1 for an empty slot. It also sends
	/// the current weapon subtype from slot 24 and whether the helmet in slot 25 hides hair. Every
	/// stored ID must exist in the database here.
	/// </summary>
	private void updateEquipment(){	//player doll with items.
		int[] idArray = new int[equipmentSlotCount];
		bool hideHair = false;

		for(int i = inventorySlotCount,j = 0; i < inventorySlotCount+equipmentSlotCount; i++,j++){
			if(savedItemList[i].ID != -1){
				Item item = database.FetchItemByID(savedItemList[i].ID);
				idArray[j] = item.spriteID;

				if(j == 0){
					gameStatus.setCurrentWeapon(item.subType);
				}

				if(j == 1){
					hideHair = item.hidesHair;
				}

			}else{
				idArray[j] = -1;
				if(j == 0){
					gameStatus.setCurrentWeapon(null);
				}

			}
		}

		gameStatus.updateEquipment(idArray,hideHair);

	}

	/// <summary>
	/// type is 0 unless the argument is shop (1) or magic (2). Items whose shop location equals
	/// type are dimmed to quarter alpha and stop receiving raycasts, so they cannot be tapped. Slot
	/// 23 is skipped; one child means a bag item and three an equipped one.
	/// </summary>
	public void hideItems(string itemToHide){
		int type = 0;
		switch(itemToHide){
			case "shop": type = 1; break;
			case "magic": type = 2; break;

		}
		for(int i = 0; i < inventorySlots.Length; i++){
			if(i == 23){
				continue;
			}
			Transform slotTransform = inventorySlots[i];
			int childCount = slotTransform.childCount;
			if(childCount == 1 || childCount == 3){
				if(slotTransform.GetChild(childCount-1).GetComponent<ItemData>().getShopLocation() == type){
					//SELECT IMAGE AND ERASE COLOR
					Image image = slotTransform.GetChild(childCount-1).GetComponent<Image>();
					image.raycastTarget = false;
					image.color = new Color(1,1,1,0.25f);
				}
			}

		}
	}

	/// <summary>
	/// Only bag slots count, since the check for exactly one child leaves out equipment slots.
	/// Items that are neither enchantable weapons nor enchantable armor are dimmed.
	/// </summary>
	public void showRepairable(){
		for(int i = 0; i < inventorySlots.Length; i++){
			if(i == 23){
				continue;
			}
			if(inventorySlots[i].childCount == 1){
				Transform itemTransform = inventorySlots[i].GetChild(0);
				ItemData itemData = itemTransform.GetComponent<ItemData>();
					if(!(itemData.getEnchantableWeapon() || itemData.getEnchantableArmor())){
					//SELECT IMAGE AND ERASE COLOR
					Image image = itemTransform.GetComponent<Image>();
					image.raycastTarget = false;
					image.color = new Color(1,1,1,0.25f);
				}
			}

		}
	}

	/// <summary>
	/// Dims bag items that are already discovered, leaving the ones Identification can act on.
	/// </summary>
	public void showDiscoverable(){
		for(int i = 0; i < inventorySlots.Length; i++){
			if(i == 23){
				continue;
			}
			if(inventorySlots[i].childCount == 1){
				Transform itemTransform = inventorySlots[i].GetChild(0);
				ItemData itemData = itemTransform.GetComponent<ItemData>();
					if(itemData.getIsDiscovered()){
					//SELECT IMAGE AND ERASE COLOR
					Image image = itemTransform.GetComponent<Image>();
					image.raycastTarget = false;
					image.color = new Color(1,1,1,0.25f);
				}
			}

		}
	}

	/// <summary>
	/// Dims every bag or equipped item that is not an enchantable weapon.
	/// </summary>
	public void showEnchantableWeapons(){
		for(int i = 0; i < inventorySlots.Length; i++){
			if(i == 23){
				continue;
			}
			Transform slotTransform = inventorySlots[i];
			int childCount = slotTransform.childCount;
			if(childCount == 1 || childCount == 3){
				if(!slotTransform.GetChild(childCount-1).GetComponent<ItemData>().getEnchantableWeapon()){
					//SELECT IMAGE AND ERASE COLOR
					Image image = slotTransform.GetChild(childCount-1).GetComponent<Image>();
					image.raycastTarget = false;
					image.color = new Color(1,1,1,0.25f);
				}
			}
		}
	}

		/// <summary>
		/// Same as showEnchantableWeapons, but for armor.
		/// </summary>
		public void showEnchantableArmor(){
		for(int i = 0; i < inventorySlots.Length; i++){
			if(i == 23){
				continue;
			}
			Transform slotTransform = inventorySlots[i];
			int childCount = slotTransform.childCount;
			if(childCount == 1 || childCount == 3){
				if(!slotTransform.GetChild(childCount-1).GetComponent<ItemData>().getEnchantableArmor()){
					//SELECT IMAGE AND ERASE COLOR
					Image image = slotTransform.GetChild(childCount-1).GetComponent<Image>();
					image.raycastTarget = false;
					image.color = new Color(1,1,1,0.25f);
				}
			}
		}
	}


	/// <summary>
	/// Restores full colour and raycasts on every item. If enchanting mode is still on, it was left
	/// without choosing an item, so it ends with a failure message.
	/// </summary>
	public void revealAllItems(){
		if(isEnchanting){
			isEnchanting = false;
			floatItemSprite();
			gameStatus.getPlayer().playSound("error_sound");
			gameStatus.updateHistoryText(getString("fail_enchant"),"red");
		}
		for(int i = 0; i < inventorySlots.Length; i++){
			if(i == 23){
				continue;
			}
			Transform slotTransform = inventorySlots[i];
			int childCount = slotTransform.childCount;
			if(childCount == 1 || childCount == 3){
					//SELECT IMAGE AND ERASE COLOR
					Image image = slotTransform.GetChild(childCount-1).GetComponent<Image>();
					image.raycastTarget = true;
					image.color = new Color(1,1,1,1);
				
			}
		}
	}
 
}
