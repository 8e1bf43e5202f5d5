/*
 * Wraps one inventory item as a Unity UI component that keeps its quantity, level, durability,
 * enchantments and discovered flag, mirrors each change into a SavedItem record and refreshes the
 * level and quantity labels. addItem must run first: it sets the Item, rolls a level bonus and
 * prepares the UI. setInventoryReference supplies the Inventory and GameStatus, and setSavedItem
 * then restores stored values on top. Durability changes all pass through updateHp, which breaks
 * the item through the Inventory at zero. ShowItemDescription builds the description panel from
 * getItemStats, the wield-penalty check and the enchantment text, and prices come from getCost and
 * getSellPrice.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;
using System.Linq;

public class ItemData : MonoBehaviour {

	#region FIELDS
	/// <summary>
	/// Set once by the first addItem call; later calls only raise quantity.
	/// </summary>
	private Item item;
	public int quantity;
	public string type; //points to the item type: weapon, armor, potion, scroll, misc
	private Inventory inv;
	public MenuFinder menuFinder;
	public int level = 0;
	private string effect;
	private int location = 0; // 0 = item slot, 1 = menu
	private string glowColor;
	private bool enchanted;
	private bool cursed;
	/// <summary>
	/// Durability, capped at maxHP by updateHp; the green bar fill is itemHP / maxHP.
	/// </summary>
	private float itemHP = 200;
	private const float maxHP = 200f;
	/// <summary>
	/// Each entry is 0 or 1 and is kept equal to savedItem.enchantment by enchant(int).
	/// </summary>
	private int[] enchantment = new int[3]; //0: Fire (weapon) Evade (armor)
														//1: Energy (weapon) Return Dmg (armor)
														//2: Poison (weapon) Resist (armor)
	public int slotID;
	private Shop shop;
	private int shopPosition = 0;
	public float sellMultiplier = 0.5f;
	private float enchantmentMultiplier = 0;
	public Text qtyText, lvlText;
	public GameObject itemGlow, itemBar;
	public Image itemGreenBarImg;
	public bool isGold;
	private bool isEnchantable;
	private SavedItem savedItem;
	private string description;
	private string descriptionEnchantment;
	private string descriptionAdder;
	private string stats;
	private bool isDiscovered = false;
	private GameStatus gameStatus;
	/// <summary>
	/// Recomputed by checkForPenality on every call to hasPenality, getItemStats and
	/// getDescription.
	/// </summary>
	private bool penality = false;
	private int battleCount = 0;
	/// <summary>
	/// Levels above item.itemLevel; addItem, setLevel, setSavedItem and upgrade keep level equal to
	/// item.itemLevel + levelBonus.
	/// </summary>
	private int levelBonus = 0;
	#endregion
	#region SAVE/LOAD
	/// <summary>
	/// Changes only the local count and label; savedItem.qty is left as it is.
	/// </summary>
	public void setQuantity (int qty) {
		this.quantity = qty;
		updateText ();
	}

	/// <summary>
	/// Derives the bonus from the item's base level, e.g. base level 4 set to 6 gives levelBonus 2,
	/// which raises stats and cost.
	/// </summary>
	public void setLevel (int level) {
		this.level = level;
		levelBonus = level - item.itemLevel;
		updateText ();
	}

	public Item getItem () {
		return item;
	}

	public string getTitle () {
		return item.getTitle ();
	}

	/// <summary>
	/// item must already be set by addItem, since levelBonus uses item.itemLevel, and gameStatus
	/// must be set. An item with recorded battles but not yet discovered writes a history line and
	/// becomes discovered. getEnchantmentString must run before refreshEnchantment because it is
	/// what copies the saved flags into enchantment.
	/// </summary>
	public void setSavedItem (SavedItem savedItem) {
		this.savedItem = savedItem;
		quantity = savedItem.qty;
		level = savedItem.level;
		updateHp (savedItem.itemHp);
		levelBonus = level - item.itemLevel;
		battleCount = savedItem.battleCount;
		setDiscovered (savedItem.isDiscovered);
		if (battleCount > 0 && !isDiscovered) {
			gameStatus.updateHistoryText (string.Format(gameStatus.translator.translate("wearing_description"), name), "lime");
			setDiscovered (true);
		}
		getEnchantmentString ();
		refreshEnchantment ();
		updateText ();
	}

	/// <summary>
	/// Each call overwrites enchantment from savedItem, so savedItem must already hold the flags.
	/// The first active tag is preceded by a newline and later ones by a space, e.g. flags {1,0,1}
	/// on a weapon give "\n+Fire +Poison" inside color tags. Any type other than weapon gets the
	/// armor labels.
	/// </summary>
	private void getEnchantmentString () {
		StringBuilder desc = new StringBuilder ();
		descriptionEnchantment = string.Empty;
		int enchantmentCount = 0;
		for (int i = 0; i < enchantment.Length; i++) {
			enchantment [i] = savedItem.enchantment [i];
			if (i == 0) {
				if (enchantment [i] == 1) {
					if (enchantmentCount == 0) 
						desc.Append("\n");
					if (enchantmentCount > 0)
						desc.Append (" ");
					if (item.type == "weapon") {
						desc.Append("<color=orange>+" + gameStatus.translator.translate("Fire") +"</color>");
					} else {
						desc.Append("<color=orange>+" + gameStatus.translator.translate("Evade") +"</color>");
					}
					enchantmentCount++;
				}

			}
			if (i == 1) {
				if (enchantment [i] == 1) {
					if (enchantmentCount == 0)
						desc.Append("\n");
					if (enchantmentCount > 0)
						desc.Append (" ");
					if (item.type == "weapon") {
						desc.Append("<color=aqua>+" + gameStatus.translator.translate("Energy")+ "</color>");
					} else {
						desc.Append("<color=aqua>+" + gameStatus.translator.translate("Return Dmg") + "</color>");
					}
					enchantmentCount++;
				}

			}
			if (i == 2) {
				if (enchantment [i] == 1) {
					if (enchantmentCount == 0)
						desc.Append("\n");
					if (enchantmentCount > 0)
						desc.Append (" ");
					if (item.type == "weapon") {
						desc.Append("<color=lime>+" + gameStatus.translator.translate("Poison") + "</color>");
					} else {
						desc.Append("<color=lime>+" + gameStatus.translator.translate("Resist") + "</color>");
					}
					enchantmentCount++;
				}

			}
		}
		// Each enchantment adds 0.15 to the sell price's multiplier, on top of sellMultiplier (0.3
		// for wearable types, set by checkForPenality), e.g. two enchantments then give 0.3 + 0.3.
		enchantmentMultiplier = 0.15f * enchantmentCount;
		descriptionEnchantment = desc.ToString ();
	}

	/// <summary>
	/// True while at least one of the three slots is still 0.
	/// </summary>
	private bool canEnchant () {
		for (int i = 0; i < enchantment.Length; i++) {
			if (enchantment [i] == 0) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Reapplies the glow visuals for each set flag; enchant(int) writes 1 again, so the flags
	/// themselves don't change.
	/// </summary>
	private void refreshEnchantment () {
		for (int i = 0; i < enchantment.Length; i++) {
			if (enchantment [i] == 1) {
				enchant (i);
			}
		}
	}

	/// <summary>
	/// Draws random slots until it finds a free one. canEnchant guarantees one exists, and the miss
	/// counter ends the loop after 101 misses. With two slots taken, each draw succeeds with chance
	/// 1/3. A successful enchantment also fully repairs the item.
	/// </summary>
	public void enchant () {
		if (canEnchant ()) {
			int misses = 0;
			while (true) {
				int i = Random.Range (0, 3);
				if (enchantment [i] == 0) {
					enchant (i);
					repair ();
					break;
				} else {
					misses++;
					if (misses > 100) {
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets the flag in both arrays and shows the matching child under itemGlow's first child. When
	/// the glow was off, it is switched on with its own Image disabled, so only the enchantment
	/// child shows. The tag text and sell multiplier are then rebuilt.
	/// </summary>
	private void enchant (int id) {
		enchantment [id] = 1;
		savedItem.enchant (id);
		itemGlow.GetComponent<Transform> ().GetChild (0).GetChild(id).gameObject.SetActive (true);
		if (!itemGlow.activeSelf) {
			itemGlow.SetActive (true);
			itemGlow.GetComponent<Image> ().enabled = false;
		}
		getEnchantmentString ();
	}
	#endregion
	#region CHARACTER/STATS

	public float getItemHp () {
		return itemHP;
	}

	#endregion
	#region METHODS
	// Use this for initialization
	void Start () {
		if (isGold) {
			return;
		}
	}

	/// <summary>
	/// The GameStatus comes from the Inventory, and a menuFinder that is already assigned is kept.
	/// </summary>
	public void setInventoryReference (Inventory inv) {
		this.inv = inv;
		gameStatus = inv.gameStatus;
		if (menuFinder == null) {
			menuFinder = inv.getMenuFinder ();
		}
	}

	/// <summary>
	/// location 1 marks an item shown in a menu; it selects the buy panel and hides the copy's last
	/// child in ShowItemDescription.
	/// </summary>
	public void setMenuFinder (MenuFinder menuFinder, int location) {
		this.menuFinder = menuFinder;
		this.location = location;
	}

	/// <summary>
	/// Only the upper bound is clamped, e.g. repair passes 1000 and gets 200 and a full bar. The
	/// value is written to savedItem before the zero check, so a broken item's record holds its
	/// final HP.
	/// </summary>
	public void updateHp (float itemHP) {
		if (itemHP > maxHP) {
			itemHP = maxHP;
		}
		this.itemHP = itemHP;
		itemGreenBarImg.fillAmount = itemHP / maxHP;
		savedItem.itemHp = itemHP;
		if (itemHP <= 0) {
			breakItem ();
		}
	}

	/// <summary>
	/// Hands this item to the Inventory as the picked-up item, then asks the Inventory to break it.
	/// </summary>
	private void breakItem () {
		inv.pickUpItem (this);
		inv.breakItem ();
	}
	
	public void hideHpBar () {
		itemBar.SetActive (false);
	}
		
	/// <summary>
	/// Daggers, swords and axes lose 2 HP per call, maces and all other subtypes lose 1. A sword at
	/// full 200 HP breaks on its 100th call.
	/// </summary>
	public void degradeWeapon () {
		if (this.type == "weapon") {
			float degradeModifier = 1f;
			switch (this.item.subType) {
			case "Dagger":
				degradeModifier = 2f;
				break;
			case "Sword":
				degradeModifier = 2f;
				break;
			case "Axe":
				degradeModifier = 2f;
				break;
			case "Mace":
				degradeModifier = 1f;
				break;
			}
			itemHP = itemHP - degradeModifier;
			updateHp (itemHP);
		}
	}
	
	/// <summary>
	/// Heavy armor loses 3 HP per call and every other subtype loses 6. From 200 HP, heavy armor
	/// breaks on the 67th call and other armor on the 34th.
	/// </summary>
	public void degradeArmor () {
		if (this.type == "armor") {
			if (item.subType == "Heavy") {
				itemHP = itemHP - 3f;
			} else {
				itemHP = itemHP - 6f;
			}
            updateHp (itemHP);
		}
	}
	/// <summary>
	/// The oversized value is clamped to maxHP, so a repair always restores full durability.
	/// </summary>
	public void repair () {
		setDiscovered (true);
		updateHp (1000);
	}
		
	/// <summary>
	/// Raising level and levelBonus together keeps level = item.itemLevel + levelBonus. The upgrade
	/// also repairs the item and marks it discovered.
	/// </summary>
	public void upgrade () {
		level = level + 1;
		levelBonus++;
		savedItem.level = level;
		updateText ();
		repair ();
	}

	public void discover () {
		setDiscovered (true);
		gameStatus.updateHistoryText (string.Format(gameStatus.translator.translate("item_discovered_description"), name), "lime");
	}

	public bool getIsDiscovered () {
		return isDiscovered;
	}

	/// <summary>
	/// Passing false clears only the local flag; savedItem and the label stay as they were. Potions
	/// and scrolls also mark their shared Item definition as discovered.
	/// </summary>
	public void setDiscovered (bool discovered) {
		isDiscovered = discovered;
		if (!isDiscovered) {
			return;
		}
		if (type == "potion" || type == "scroll") {
			item.discover ();
		}
		savedItem.isDiscovered = discovered;
		updateText ();
	}

	private int getItemLevel () {
		// The table has 6 zeros, 5 ones, 4 twos and 3 threes, so the bonus chances are 6/18, 5/18,
		// 4/18 and 3/18. Random.Range with int arguments excludes the upper bound.
		int[] bonusLevels = { 0, 0, 0, 0, 0, 0, 
						 1, 1, 1, 1, 1, 
						 2, 2, 2, 2, 
						 3, 3, 3 };
		return bonusLevels[Random.Range(0, bonusLevels.Length)];
	}

	/// <summary>
	/// Only the first call initializes the slot. Child 0 holds the level text and child 1 holds the
	/// quantity text, which gold doesn't have. Base level 0 items get no bonus. Every call,
	/// including the first, adds one to quantity, so a fresh slot at 0 shows 1.
	/// </summary>
	public void addItem (Item item, GameStatus gameStatus) {
		if (this.item == null) {
			this.gameStatus = gameStatus;
			isDiscovered = item.discovered;
			itemGlow.SetActive (false);
			itemBar.SetActive (false);
			itemGreenBarImg.fillAmount = 1f;
			this.item = item;
			if(!isGold) {
				qtyText = this.GetComponent<Transform> ().GetChild (1).GetComponent<Text> ();
			}

			lvlText = this.GetComponent<Transform> ().GetChild (0).GetComponent<Text> ();
			lvlText.color = new Color (0, 1, 0);
			if (qtyText != null) { qtyText.text = string.Empty; }
			if (lvlText != null) { lvlText.text = string.Empty; }
			name = item.name;
			if (item.itemLevel == 0) {
				levelBonus = 0;
			} else {
				levelBonus = getItemLevel ();
			}
			level = item.itemLevel + levelBonus;
			type = item.type;
			if (type == "weapon" || type == "armor") {
				itemBar.SetActive (true);
				isEnchantable = true;
				// An undiscovered weapon or armor shows its base level in red; updateText replaces
				// it with the real level in lime after discovery.
				if(!isDiscovered)
					lvlText.text = string.Format ("<color=red>Lv:{0}</color>", item.itemLevel);
			}
			setEffect ();
		}
		quantity++;
		updateText ();
	}

	public bool hasPenality () {
		checkForPenality ();
		return penality;
	}

	/// <summary>
	/// -1 and -2 are codes that ItemStats reads. A penalty is checked first, so a penalized item is
	/// reported as penalized even when it is undiscovered.
	/// </summary>
	public ItemStats getItemStats () {
		checkForPenality ();
		if (penality) {
			return new ItemStats (item, null, null, -1);
		}
		if (!isDiscovered) {
			return new ItemStats (item, null, null, -2);
		}
		return new ItemStats (item, enchantment, type, levelBonus);
	}

	int getRequiredLevel () {
		if (item.itemLevel > 20) {
			return (int)System.Math.Ceiling (item.itemLevel * 2.2f);
		} else if (item.itemLevel > 10) {
			return (int)System.Math.Ceiling (item.itemLevel * 1.8f);
		} else {
			return (int)System.Math.Ceiling (item.itemLevel * 1.2f);
		}
	}

	/// <summary>
	/// Only weapons, armor, helmets and shields are checked; other types return with no penalty and
	/// leave sellMultiplier unchanged. descriptionAdder is cleared on each call, so it reflects
	/// only the current stats.
	/// </summary>
	void checkForPenality () {
		int requiredStat = 0;
		float divisor = 1f;
		descriptionAdder = string.Empty;
		penality = false;
		string statName = string.Empty;
		int characterStat = 0;
		if (type == "weapon" ) {
			// The enchantment bonus is kept apart, in enchantmentMultiplier.
			sellMultiplier = 0.3f;
			switch (item.subType) {
			case "Dagger":
				statName = "agility";
				divisor = 1;
				break;
			case "Sword":
				statName = "strength";
				divisor = 1f;
				break;
			case "Axe":
				statName = "strength";
				divisor = 1f;
				break;
			case "Mace":
				statName = "strength";
				divisor = 1.0f;
				break;
			case "Staff":
				statName = "intellect";
				break;
			}
		} else if(type == "armor") {
			sellMultiplier = 0.3f;
			switch (item.subType) {
			case "Light":
				statName = "agility";
				divisor = 0.8f;
				break;
			case "Heavy":
				statName = "strength";
				divisor = 1.0f;
				break;
			case "Magic":
				statName = "intellect";
				divisor = 1.0f;
				break;
			}
		} else if(type == "helmet") {
			sellMultiplier = 0.3f;
			switch (item.subType) {
			case "Light":
				statName = "agility";
				divisor = 0.8f;
				break;
			case "Heavy":
				statName = "strength";
				divisor = 1.0f;
				break;
			case "Magic":
				statName = "intellect";
				divisor = 1.0f;
				break;
			}
		} else if (type == "shield") {
			sellMultiplier = 0.3f;
			statName = "strength";
			divisor = 1.1f;
		} else { 
			return;
		}
		switch (statName) {
		case "strength":
			characterStat = gameStatus.getBaseStrength ();
			break;
		case "agility":
			characterStat = gameStatus.getBaseAgility ();
			break;
		case "intellect":
			characterStat = gameStatus.getBaseIntellect ();
			break;
		}
		// Unknown subtypes leave statName empty and characterStat 0, so any positive requiredStat
		// sets a penalty.
		requiredStat = (int)(item.itemLevel * divisor);
		if (requiredStat > characterStat) {
			penality = true;
			descriptionAdder = string.Format(gameStatus.translator.translate("item_requires_this_much"), requiredStat, gameStatus.translator.translate(statName), requiredStat - characterStat);
		}
	}

	/// <summary>
	/// Stats are built first because several branches use them. The spear and bomb format uses only
	/// argument {1}, giving e.g. "12 DMG".
	/// </summary>
	string constructDescription () {
		constructStats ();
		if (type == "weapon") {
			description = string.Format ("<color=white>{0}</color>{1}"
									   				   , item.getSubType ()
									  				   , (stats == string.Empty ? string.Empty : ("\n\n" + stats)));
		} else if (type == "armor" || type == "helmet") {
			description = string.Format ("<color=white>{0} - {1}</color>\n\n{2}"
									   						, gameStatus.translator.translate ("Armor")
									   						, item.getSubType ()
															, stats);
		} else if (type == "spear" || type == "bomb") {
			description = string.Format ("{1} DMG", item.getType (), item.dmg);
		}else if (type == "potion" || type == "scroll")  {
			description = string.Format ("{0}\n\n<color=lime>{1}</color>"
									   ,item.getDescription (), gameStatus.translator.translate(item.effectName));
		}else {
			description = string.Format ("{0}<color=lime>{1}</color>"
									   ,item.getDescription (), stats == string.Empty ? string.Empty : ("\n\n" + stats));
		}
		return description;
	}

	/// <summary>
	/// Uses getItemStats, so a penalized item gets all-zero stats and shows no stat lines. Each
	/// nonzero stat adds one colored line ending in a newline.
	/// </summary>
	private void constructStats () {
		ItemStats iStats = getItemStats ();
		Translator translator = gameStatus.translator;
		StringBuilder statsBuilder = new StringBuilder ();
		if (iStats.dmg != 0) {
			statsBuilder.Append(string.Format("<color=yellow>+{0} {1}</color>\n", iStats.dmg, translator.translate("Attack")));
		} if(iStats.def != 0){ 
			statsBuilder.Append(string.Format("<color=yellow>+{0} {1}</color>\n", iStats.def, translator.translate("Armor")));
		} if(iStats.bounce != 0){
			statsBuilder.Append(string.Format("<color=yellow>+{0}% {1}</color>\n", iStats.bounce, translator.translate("Magic Armor")));
		} if(iStats.strength != 0){
			statsBuilder.Append(string.Format("<color=lime>+{0} {1}</color>\n",iStats.strength, translator.translate("strength").ToLower()));
		} if(iStats.agility != 0){
			statsBuilder.Append(string.Format("<color=lime>+{0} {1}</color>\n", iStats.agility, translator.translate("agility").ToLower()));
		} if(iStats.intellect != 0){
			statsBuilder.Append(string.Format("<color=lime>+{0} {1}</color>\n",iStats.intellect, translator.translate("intellect").ToLower()));
		} if(iStats.luck != 0){
			statsBuilder.Append(string.Format("<color=lime>+{0} {1}</color>\n",iStats.luck, translator.translate("luck").ToLower()));
		} if(iStats.hp != 0){
			statsBuilder.Append(string.Format("<color=yellow>+{0} {1}</color>\n",iStats.hp, translator.translate("health")));
		} if(iStats.mp != 0){
			statsBuilder.Append(string.Format("<color=yellow>+{0} {1}</color>\n",iStats.mp, translator.translate("mana")));
		} if(iStats.sp != 0){
			statsBuilder.Append(string.Format("<color=yellow>+{0} {1}</color>\n",iStats.sp, translator.translate("stamina")));
		} if(iStats.ability != 0){
			statsBuilder.Append(string.Format("<color=yellow>+{0} {1}</color>\n",iStats.ability, translator.translate("ability")));
		} if(iStats.stun != 0){
			statsBuilder.Append(string.Format("<color=yellow>+{0}% {1}</color>\n",iStats.stun, translator.translate("stun")));
		} if(iStats.bleed != 0){
			statsBuilder.Append(string.Format("<color=yellow>+{0}% {1}</color>\n",iStats.bleed, translator.translate("bleed")));
		} if(iStats.crit != 0){
			statsBuilder.Append(string.Format("<color=yellow>+{0}% {1}</color>\n",iStats.crit, translator.translate("critical")));
		} if(iStats.evade != 0){
			statsBuilder.Append(string.Format("<color=yellow>+{0}% {1}</color>\n",iStats.evade, translator.translate("evade")));
		} if(iStats.lifesteal != 0){
			statsBuilder.Append(string.Format("<color=yellow>+{0}% {1}</color>\n",iStats.lifesteal, translator.translate("lifesteal")));
		} if(item.isPotion){
			statsBuilder.Append(string.Format("<color=white>{0}</color>\n", translator.translate(item.effectName)));
		} if (item.resistance != 0) {
			statsBuilder.Append(string.Format("<color=yellow>+{0}% {1}</color>\n", iStats.resistance, translator.translate("Resistance")));
		}
		stats = statsBuilder.ToString ();
	}


	/// <summary>
	/// The saved counter is raised too, so setSavedItem can discover worn items on load.
	/// </summary>
	public void addBattle () {
		battleCount++;
		savedItem.battleCount++;
	}

	public int getBattleCount () {
		return battleCount;
	}

	/// <summary>
	/// The level label is shown for weapon and armor only once they are discovered and above level
	/// 0. The quantity is shown only above 1, e.g. 1 gives a blank label and 3 gives "3".
	/// </summary>
	public void updateText () {
		if (type == "weapon" || type == "armor") {
			if (lvlText != null) {
                if (isDiscovered)
                    lvlText.text = level > 0 ? string.Format("<color=lime>{0}</color>", "Lv:" + level) : string.Empty;
			}
		}
		if (qtyText != null) {
			qtyText.text = quantity > 1 ? string.Empty + quantity : string.Empty;
		}
	}

	/// <summary>
	/// At zero the saved record is reset and the GameObject is destroyed. Unity's Destroy takes
	/// effect at the end of the frame, so the updateText call below still runs.
	/// </summary>
	public void discard () {
		quantity--;
		savedItem.qty--;
		if (quantity <= 0) {
			savedItem.reset ();
			Destroy (this.gameObject);
		}
		updateText ();
	}
		

	public string getDescription () {
		// Run first so descriptionAdder is current before it is appended.
		checkForPenality ();
		if (isDiscovered) {
			Debug.Log ("Is discovered: " + isDiscovered);
			return constructDescription () + descriptionEnchantment + descriptionAdder;
		} else {
			return gameStatus.translator.translate("item_unknown");
		}
	}

	public void closeItemDescription () {
		menuFinder.closeItemDescription ();
	}
		
	/// <summary>
	/// The checks run in order: sell mode overrides everything, then a menu location means buy,
	/// then consumable and misc types use their own panel. Anything else is equip or unequip
	/// depending on the parent ItemSlot's location.
	/// </summary>
	private string determineButtonPanel () {
		// Check if sell
		if (menuFinder.sellID == 1 || menuFinder.sellID == 2) {
			return "sell";
		}
		// Check if buy
		if (location == 1) {
			return "buy";
		}
		// Check if shop description
		switch(item.type) {
		case "potion":
			return item.type;
		case "spear":
			return item.type;
		case "bomb":
			return item.type;
		case "food":
			return item.type;
		case "scroll":
			return item.type;
		case "book":
			return item.type;
		case "misc":
			return item.type;
		case "usable":
			return item.type;
		}
		// Check if equip/unequip
		switch(this.transform.parent.GetComponent<ItemSlot>().location) {
		case 0:
			return "equip";
		case 1:
			return "unequip";
		default:
			Debug.Log ("Error");
			return string.Empty;
		}
	}
	// Called when button is pressed
	public void ShowItemDescription () {
		// Stops unless the Inventory accepts this item as picked up. A copy of this object is
		// shown in the description slot, and its Button is removed so the copy can't be clicked.
		if (!inv.pickUpItem (this)) {
			return;
		}
		GameObject itemCopy = Instantiate (this.gameObject);
		Transform itemCopyTransform = itemCopy.transform;
		if (location == 1) {
			itemCopyTransform.GetChild (itemCopyTransform.childCount - 1).gameObject.SetActive (false);
		}
		string usedButtonPanel = determineButtonPanel ();
		Transform buttonPanelSlot = menuFinder.openItemDescription (usedButtonPanel);
		Transform itemDescSlot = menuFinder.itemDescriptionSlot;
		menuFinder.itemTitle.GetComponent<Text> ().text = item.getTitle();
		menuFinder.itemDescription.GetComponent<Text> ().text = getDescription ();
		if (usedButtonPanel == "buy") {
			try {
				Text costText = buttonPanelSlot.GetChild(0).GetChild(1).GetComponent<Text> ();
				costText.text = string.Format("{0}", getCost());
			} catch (System.Exception e) {
				Debug.Log (e);
			}
		} else if (usedButtonPanel == "sell") {
			Text costText = buttonPanelSlot.GetChild(0).GetChild(1).GetComponent<Text> ();
			costText.text = string.Format("{0}", getSellPrice());
		}
		Destroy (itemCopyTransform.GetComponent<Button> ());
		itemCopyTransform.SetParent (itemDescSlot);
		itemCopyTransform.localScale = itemDescSlot.localScale;
		itemCopyTransform.position = itemDescSlot.position;
	}

	/// <summary>
	/// isEnchantable is set only by addItem, for weapon and armor.
	/// </summary>
	public bool getEnchantableWeapon () {
		if (type == "weapon") {
			return isEnchantable;
		}
		return false;
	}

	public bool getEnchantableArmor () {
		if (type == "armor") {
			return isEnchantable;
		}
		return false;
	}

	public void setEffect () {
		effect = item.getEffect ();
	}

	public string getEffect () {
		return effect;
	}



	public int getCost () {
		if (isDiscovered) {
			// A discovered item gains 10% per bonus level, rounded down to a multiple of 5, e.g.
			// cost 120 with bonus 2 gives 144, then 140.
			int tempCost = (int)(item.cost * (1 + (levelBonus * 10f) / 100));
			return tempCost - tempCost % 5;
		} else {
			// An undiscovered potion or scroll costs a flat 50; any other undiscovered item costs
			// 75%, e.g. 120 gives 90.
			if (type == "potion" || type == "scroll") {
				return 50;
			} else {
				return (int)(item.cost * 0.75f);
			}
		}
	}

	public int getSellPrice () {
		// sellMultiplier stays at 0.5 until checkForPenality sets 0.3 for wearable types. For
		// example, a 140 cost weapon with one enchantment after that check sells for (int)(140 *
		// 0.45) = 63, rounded down to 60.
		int sell = (int)(getCost () * (sellMultiplier + enchantmentMultiplier));
		return sell - sell % 5;
	}

	/// <summary>
	/// Returns 1 or 2 by type; staffs and magic armor or helmets go to 2, and unknown types give 0.
	/// </summary>
	public int getShopLocation () {
		switch (type) {
		case "spear":	return 1;
		case "bomb":	return 1;
		case "food":	return 1;
		case "weapon":	if (item.subType == "Staff") { return 2; } return 1;
		case "armor":	if (item.subType == "Magic") { return 2; } return 1;
		case "helmet":	if (item.subType == "Magic") { return 2; } return 1;     
		case "shield":	return 1;     
		case "potion":	return 2;
		case "scroll":	return 2;
		case "ring":	return 2;
		case "misc":	return 1;
		}
		return 0;
	}

	/// <summary>
	/// A non-null shop marks the item discovered, so shop stock always shows real stats and full
	/// cost.
	/// </summary>
	public void setShop (Shop shop) {
		this.shop = shop;
		if (this.shop != null) {
			setDiscovered (true);
			savedItem.isDiscovered = isDiscovered;
		}
	}

	public void setShopPosition (int shopPosition) {
		this.shopPosition = shopPosition;
	}

	public int getShopPosition () {
		return shopPosition;
	}

	public Shop getShop () {
		return shop;
	}
	#endregion
}
