/*
 * One shop slot for a global item. setGlobalItemPanel fills its texts and image from a
 * GlobalItemData and reads ownership from Option.savedItems, where 0 means not owned. Clicking the
 * slot asks the panel to show its description. For an owned item, toggling switches the saved
 * value between 1 and 2, and refresh shows the check mark only for 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalItem : MonoBehaviour {

	[SerializeField] GameObject ownedPanel;
	[SerializeField] GameObject notOwnedPanel;
	[SerializeField] GameObject priceObject;
	[SerializeField] GameObject checkMarkObject;
	[SerializeField] Image itemImage;
	[SerializeField] Text titleText;
	[SerializeField] Text priceText;
	[SerializeField] Text qtyText;
	[SerializeField] Button toggleItem;

	private GlobalItemPanel globalItemPanel;
	private GlobalItemData globalItemData;
	private int ID;
	private bool isOwned;

	public void setOwned(bool val){
		isOwned = val;
		ownedPanel.SetActive (val);
		notOwnedPanel.SetActive (!val);
		priceObject.SetActive (!val);
		checkMarkObject.SetActive (val);
	}

	public void onClick(){
		globalItemPanel.showItemDescription (this);
	}

	public void toggleGlobalItem(){

		// Unowned items ignore the toggle; any stored value other than 1, including 2, becomes 1.
		if (isOwned) {
			
			if (Option.savedItems [ID] == 1) {
				Option.setGlobalItem (ID, 2);
			} else {
				Option.setGlobalItem (ID, 1);
			}

			refresh ();

			Debug.Log ("OPTION ID:" + ID + "   " + Option.savedItems [ID]);

			GameStatus.playClick ();
		}
	}

	void refresh(){

		if (isOwned) {

			if (Option.savedItems [ID] == 1) {
				checkMarkObject.SetActive (true);
			} else {
				checkMarkObject.SetActive (false);
			}

		}
	}

	/** Getters **/
	public Image getItemImage(){
		return itemImage;
	}
	public string getDescriptionString(){
		return globalItemData.getDescription ();
	}
	public Text getTitleText(){
		return titleText;
	}
	public Text getPriceText(){
		return priceText;
	}
	public int getPrice(){
		return globalItemData.getPrice();
	}
	public int getID(){
		return globalItemData.getID ();
	}
	public Text getQtyText(){
		return qtyText;
	}
	public void setGlobalItemPanel(GlobalItemPanel globalItemPanel, GlobalItemData globalItemData){
		this.globalItemPanel = globalItemPanel;
		this.globalItemData = globalItemData;
		ID = globalItemData.getID ();
		int itemQty = globalItemData.getQty ();

		priceText.text = "" + globalItemData.getPrice();
		titleText.text = globalItemData.getName();
		// A quantity of 1 leaves the label blank; quantity 3 shows "3".
		qtyText.text = itemQty != 1 ? "" + itemQty : "";
		itemImage.sprite = globalItemPanel.getItemSprite (globalItemData.getItemID());

		priceText.font = titleText.font = Translator.currentFont;
		priceText.alignByGeometry = true;

		// Ownership must be set before refresh, which only changes the check mark for owned items;
		// setOwned alone turns the mark on for every owned item.
		setOwned (!(Option.savedItems [ID] == 0));
		refresh ();
	}
}
