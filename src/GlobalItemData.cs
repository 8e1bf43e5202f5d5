/*
 * Holds one global shop item's price, quantity and list index, and pulls its localized name and
 * optional sprite id from the item JSON by matching the "id" field. The description comes from
 * formatting a translated template with the name as {0} and a quantity suffix as {1}. refresh
 * rebuilds the name and description after a language change.
 */
using UnityEngine;
using System;
using LitJson;

public class GlobalItemData {
	private int ID;
	private int itemID;
	private int price;
	private int itemQty;
	private string name;
	private string description;
	private int spriteID;
	private JsonData itemData;

	public GlobalItemData(JsonData itemData, int itemID,  int itemQty ,int itemPrice, string itemDescriptionString,int ID){
		this.ID = ID;
		this.itemData = itemData;
		this.itemID = itemID;
		this.itemQty = itemQty;
		this.price = itemPrice;

		int itemIndex=FetchItemByID (itemID);
		name = itemData [itemIndex] [getString("name")].ToString ();
		if (itemData [itemIndex].ContainsKey ("spriteid")) {
			spriteID = (int)itemData [itemIndex] ["spriteid"];
		} else {
			spriteID = 0;
		}

		// Quantity 3 gives " (x3)"; 1 or less gives an empty suffix.
		string qtyString = itemQty > 1 ? " (x" + itemQty + ")" : "";
		description=string.Format(itemDescriptionString,name,qtyString);



	}

	public void refresh(string itemDescriptionString){
		int itemIndex=FetchItemByID (itemID);
		name = itemData [itemIndex] [getString("name")].ToString ();
		string qtyString = itemQty > 1 ? " (x" + itemQty + ")" : "";
		description=string.Format(itemDescriptionString,name,qtyString);
	}

	/// <summary>
	/// Maps a JSON key to its language variant: English keeps "name", while a language code such as
	/// "fr" gives "name_fr".
	/// </summary>
	private string getString(string str){
		if (Translator.getLanguage () == "en") {
			return str;
		}

		string key = str;
		try{
			key=string.Format("{0}{1}{2}",str,"_",Translator.getLanguage());
		}catch(Exception){
			key=str;
		}
		return key;
	}

	/** Getters **/
	public int getItemID(){
		return itemID;
	}
	public string getName(){
		return name;
	}
	public int getPrice(){
		return price;
	}
	public int getSpriteID(){
		return spriteID;
	}
	public string getDescription(){
		return description;
	}
	public int getQty(){
		return itemQty;
	}
	public int getID(){
		return ID;
	}

	public int FetchItemByID(int id){
		for (int i=0; i < itemData.Count; i++) {
			int itemId=(int)itemData[i]["id"]; 
			if(id==itemId){
				return i;
			}
		}
		// Returns -1 when no entry has the id.
		return -1;
	}
}
