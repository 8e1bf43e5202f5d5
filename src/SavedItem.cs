/*
 * Holds the persisted state of one inventory slot, with ID -1 marking an empty record. setItemData
 * fills it from an ItemData, and ItemData updates it in place as quantity, durability, level,
 * battle count and enchantments change. The static helpers reorder arrays of records: sort moves
 * empty records to the end, and bubbleSort orders records by cost.
 */
using UnityEngine;

public class SavedItem {
	#region PLAYER PREFS
	public int qty = -1, ID = -1;
	public int level = 1;
	public float itemHp = 1;
	public int currentSlotID = -1;
	public int[] enchantment = new int[3];
	public int battleCount = 0;
	public int cost = 0;
	public bool isDiscovered = false;
	public int equipedBy = 0;

	public SavedItem (int i) {
		currentSlotID = i;
	}

	/// <summary>
	/// Restores the same defaults as a new record except the slot ID, which becomes -1; a new
	/// enchantment array clears all flags.
	/// </summary>
	public void reset () {
		Debug.Log ("Reset");
		ID = -1;
		qty = -1;
		level = 1;
		itemHp = 1;
		currentSlotID = -1;
		enchantment = new int[3];
		equipedBy = 0;
		battleCount = 0;
		cost = 0;
		isDiscovered = false;
	}

	private void setSlotID (int i) {
		currentSlotID = i;
	}

	public void enchant (int index) {
		enchantment [index] = 1;
	}

	public void setItemData (ItemData itemData) {
		qty = itemData.quantity;
		ID = itemData.getItem ().ID;
		level = itemData.level;
		itemHp = itemData.getItemHp ();
		cost = itemData.getCost ();
		isDiscovered = itemData.getIsDiscovered ();
	}

	public override string ToString () {
		return string.Format ("savedItemID: {0}, QTY: {1}, Level: {2}", ID, qty, level);
	}
	#endregion
	#region GAME
	/// <summary>
	/// Filled records keep their order at the front, and empty ones fill in from the back in
	/// reverse. For example, [A, empty1, B, empty2] becomes [A, B, empty2, empty1].
	/// </summary>
	public static SavedItem[] sort (SavedItem[] items) {
		int n = items.Length;
		SavedItem[] flippedArray = new SavedItem[n];
		int a = 0;
		int j = 1;
		foreach (SavedItem savedItem in items) {
			if(savedItem.ID == -1) {
				flippedArray [n - j] = savedItem;
				j++;
			} else {
				flippedArray [a] = savedItem;
				a++;
			}
		}
		return flippedArray;
	}

	/// <summary>
	/// Sorts in place by ascending cost and returns the same array. Passes repeat until none swaps.
	/// Equal costs are never swapped, so their order is kept.
	/// </summary>
	public static SavedItem[] bubbleSort (SavedItem[] array) {
		bool swapped = true;
		while (swapped) {
			swapped = false;
			for(int i = 0; i < array.Length - 1; i++) {
				if (array [i].cost > array [i + 1].cost) {
					SavedItem temp = array [i];
					array [i] = array [i + 1];
					array [i + 1] = temp;
					swapped = true;
				}
			}
		}
		return array;
	}
	#endregion
}
