/*
 * Builds and pages the global item shop. Awake loads the inventory sprites and the item JSON, then
 * creates one GlobalItemData per entry of Option.globalItemsAvailable in the static
 * globalItemList. It then creates one slot per item under this panel, so slot i and list entry i
 * share an index. Six slots show per page, and paging wraps around. Selecting a slot fills the
 * description view, and buyItem spends gems on that item. OnEnable translates all texts again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

public class GlobalItemPanel : MonoBehaviour {

	public static List<GlobalItemData> globalItemList= new List<GlobalItemData>();
	[SerializeField] GameObject globalItemDescription;
	[SerializeField] GameObject buttonRight, buttonLeft;

	[SerializeField] Image itemImage;
	[SerializeField] Text itemTitleText;
	[SerializeField] Text itemDescriptionText;
	[SerializeField] Text itemPriceText;
	[SerializeField] Text itemQtyText;
	[SerializeField] Text gemCountText;
	[SerializeField] Button returnButton;
	private GameObject[] globalItemSlots;
	private GlobalItem[] globalItems;
	private GameObject globalItemPrefab;
	private JsonData itemData;
	private const int slotsPerPage=6;
	private int currentPageID;
	private int pageCount;
	private int shownID;
	private string itemDescriptionString;
	private Sprite[] itemSpriteList;
	private Translator translator;
	private GlobalItem currentGlobalItem;

	void Awake(){
		itemSpriteList = Resources.LoadAll<Sprite> ("Sprites/Unit/inventory");
		translator = GameObject.FindGameObjectWithTag ("Translator").GetComponent<Transform> ().GetComponent<Translator> ();
		// The template must be translated before createGlobalItemList, because each GlobalItemData
		// formats its description in its constructor.
		itemDescriptionString = translator.translate ("start_the_game_with");
		// The JSON has to be loaded before the list is built, because each item looks up its name
		// in it.
		getDatabase ();
		createGlobalItemList ();
		globalItemDescription.SetActive (false);
		globalItemPrefab = Resources.Load<GameObject>("Misc/global_item_slot_prefab");
		int itemCount = Option.globalItemsAvailable.Length;
		initiatePages (itemCount);
		globalItemSlots = new GameObject[itemCount];
		globalItems = new GlobalItem[itemCount];

		for(int i=0;i<itemCount;i++){
			globalItemSlots[i]=Instantiate(globalItemPrefab);
			Transform tr = globalItemSlots [i].gameObject.GetComponent<Transform> ();
			tr.SetParent (GetComponent<Transform> ());
			tr.localScale = GetComponent<Transform> ().localScale;
			globalItems [i] = tr.GetComponent<GlobalItem> ();
			globalItems [i].setGlobalItemPanel (this, globalItemList[i]);
		}

		gemCountText.text=""+Option.getGemCount ();
		refreshRightLeftButtons ();
		refreshSlots ();


	}

	/// <summary>
	/// Rebuilds every item's translated name and description and binds its slot again, so a
	/// language switch shows up when the panel is enabled again.
	/// </summary>
	void refresh(){
		itemDescriptionString = translator.translate ("start_the_game_with");
		for (int i=0; i < Option.globalItemsAvailable.Length; i++) {
			globalItemList [i].refresh (itemDescriptionString);
			globalItems [i].setGlobalItemPanel (this, globalItemList[i]);
		}
		itemDescriptionText.font = itemTitleText.font = itemPriceText.font = Translator.currentFont;
		itemDescriptionText.alignByGeometry = itemTitleText.alignByGeometry = itemPriceText.alignByGeometry = true;
		gemCountText.text=""+Option.getGemCount ();
	}

	void OnEnable(){
		refresh ();
	}

	void getDatabase(){
		const string path = "Setup/Items";
		TextAsset textAsset=Resources.Load<TextAsset>(path);
		itemData=JsonMapper.ToObject(textAsset.text);
	}

	void createGlobalItemList(){
		for (int i=0; i<Option.globalItemsAvailable.Length; i++) {
			globalItemList.Add (new GlobalItemData (itemData,Option.globalItemsAvailable [i], Option.globalItemsQty [i], Option.globalItemPrice [i], itemDescriptionString,i));	
		}
	}

	/// <summary>
	/// Resets the showNext counter and makes the first six slots invisible and unclickable through
	/// their CanvasGroup, without deactivating them.
	/// </summary>
	public void OnDisable(){
		shownID = 0;
		for (int i=0; i < slotsPerPage; i+=1) {
			CanvasGroup canvasGroup = globalItemSlots [i].GetComponent<Transform> ().GetComponent<CanvasGroup> ();
			canvasGroup.alpha = 0;
			canvasGroup.interactable = false;
			canvasGroup.blocksRaycasts = false;
		}
	}

	/// <summary>
	/// Activates one slot per call, starting from the first. After six calls, the next call only
	/// resets the counter.
	/// </summary>
	public void showNext(){
		if (shownID >= slotsPerPage) {
			shownID = 0;
		} else {
			globalItemSlots [shownID].SetActive (true);
			shownID++;
		}
	}

	/// <summary>
	/// Copies the texts and sprite already shown on the slot and remembers the slot, so buyItem
	/// acts on this item.
	/// </summary>
	public void showItemDescription(GlobalItem globalItem){
		globalItemDescription.SetActive (true);
		itemImage.sprite=globalItem.getItemImage ().sprite;
		itemDescriptionText.text = globalItem.getDescriptionString();
		itemPriceText.text = globalItem.getPriceText ().text;
		itemTitleText.text = globalItem.getTitleText ().text;
		itemQtyText.text = globalItem.getQtyText ().text;
		currentGlobalItem = globalItem;
	}

	public void buyItem(){
		int price = currentGlobalItem.getPrice ();
		// Buying needs at least the price in gems; for example, 30 gems buy an item priced 30.
		// Otherwise only the error sound plays.
		if (price <= Option.getGemCount ()) {
			returnButton.onClick.Invoke ();
			currentGlobalItem.setOwned (true);
			Option.buyGlobalItem (currentGlobalItem.getID (), price);
			gemCountText.text = ""+Option.getGemCount ();
			GameStatus.playSoundByName ("equip");
		} else {
			GameStatus.playError ();
		}
	}

	public void goRight(){
		currentPageID ++;
		if (currentPageID >= pageCount) {
			currentPageID = 0;
		}
		refreshRightLeftButtons ();
		refreshSlots ();
	}

	public void goLeft(){
		currentPageID --;
		if (currentPageID < 0) {
			currentPageID = pageCount - 1;
		}
		refreshRightLeftButtons ();
		refreshSlots ();
	}

	/// <summary>
	/// Slots from currentPageID*6 up to, but not including, the next page's start are active, so
	/// page 1 shows slots 6 to 11.
	/// </summary>
	private void refreshSlots(){
		int slotStart = currentPageID * slotsPerPage;
		int slotEnd = currentPageID * slotsPerPage + slotsPerPage;
		for (int i= 0; i < globalItemSlots.Length; i++) {
			if (i >= slotStart && i < slotEnd) {
				globalItemSlots [i].SetActive (true);
			}else{
				globalItemSlots[i].SetActive(false);
			}
		}
	}

	private void refreshRightLeftButtons(){
		bool leftbut=false, rightbut=false;
		// With three pages, page 0 shows only right, page 1 both, and page 2 only left; a single
		// page shows neither.
		if (pageCount > 1) {
			if (currentPageID == 0) {
				rightbut = true;
			}else if (currentPageID == pageCount - 1) {
				leftbut = true;
			}else {
				rightbut=leftbut = true;
			}
		}
		buttonRight.SetActive (rightbut);
		buttonLeft.SetActive (leftbut);
	}

	public Sprite getItemSprite(int id){
		return itemSpriteList [id];
	}

	private void initiatePages(int itemCount){
		// Rounds up: 13 items give two full pages plus one partial page, so three pages.
		int bigPages = itemCount / slotsPerPage;
		int rest = itemCount % slotsPerPage;
		pageCount=bigPages + (rest == 0 ? 0 : 1);
		currentPageID = 0;
	}
}
