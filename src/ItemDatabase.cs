/*
 * Loads the item definitions from the JSON text asset Setup/Items, builds one Item per entry, and
 * uses PlayerPrefs to keep which items have been discovered and which effect each potion and
 * scroll slot was given. Awake parses the JSON and loads the discovered flags, then the saved
 * effect names and the created flag. It fills the static effect pools only when no assignment
 * exists yet, and builds the items last, because each Item constructor reads the discovered flags
 * and either draws from the pools or reads the saved names. Item keeps static counters (position,
 * potionID, scrollID) that index those arrays, so they are reset before or after a build.
 * OnDestroy writes all of it back.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Linq;

public class ItemDatabase : MonoBehaviour{
    /// <summary>
    /// Pool of potion effect names not yet handed out; createPotionEffect draws a random entry and
    /// removes it, so no two potion slots share an effect. Being static, it outlives any one
    /// ItemDatabase.
    /// </summary>
    public static List<string> potionEffectList = new List<string>();
    public static List<string> scrollEffectList = new List<string>();
    /// <summary>
    /// Effect name per potion slot, indexed by Item.potionID in construction order; its ten entries
    /// match the ten names in constructPotionEffects, and slots never saved load as "n/a".
    /// </summary>
    public static string[] savedEffectList = new string[10];
    /// <summary>
    /// Effect name per scroll slot, indexed by Item.scrollID; seven entries to match the seven
    /// scroll names.
    /// </summary>
    public static string[] savedScrollList = new string[7];
    /// <summary>
    /// When true, items read their effect from the saved arrays instead of drawing one; mirrored in
    /// PlayerPrefs under potionListCreated.
    /// </summary>
    public static bool isCreated = false;

    /// <summary>
    /// Parsed JSON array; each element becomes one Item, and its Count also sizes itemsDiscovered.
    /// </summary>
    LitJson.JsonData itemData;
    private List<Item> database = new List<Item>();
    /// <summary>
    /// Every sprite under Sprites/Unit/inventory; Item picks its own by the name "inventory_" plus
    /// its ID.
    /// </summary>
    private Sprite[] inventorySprite;
    /// <summary>
    /// Indexed by an item's row in the JSON (Item.itemIndex), not by its ID.
    /// </summary>
    private bool[] itemsDiscovered;

    /// <summary>
    /// Clears the created flag and both slot counters and stores 0 under potionListCreated, since
    /// isCreated has just been set false, so the next Awake draws fresh effects.
    /// </summary>
    public static void resetDataBase()
    {
        ItemDatabase.isCreated = false;
        Item.potionID = 0;
        Item.scrollID = 0;
        PlayerPrefs.SetInt("potionListCreated", isCreated == false ? 0 : 1);
    }

    void Awake(){
        string filePath = "Setup/Items";
        TextAsset textAsset = Resources.Load<TextAsset>(filePath);
        itemData = LitJson.JsonMapper.ToObject(textAsset.text);

        inventorySprite = Resources.LoadAll<Sprite>("Sprites/Unit/inventory");
        // Needs itemData already parsed, because the flag array is sized from its Count, and must
        // run before constructItemDatabase because each Item reads its flag.
        loadItemsDiscovered();
        // Overwrites isCreated from PlayerPrefs, so the check below follows the saved state rather
        // than a static value left from an earlier scene.
        load();
        if (isCreated == false)
        {
            // The pools are only read while effects are being drawn; with isCreated true the items
            // read the saved arrays instead.
            constructPotionEffects();
        }

        constructItemDatabase();
        // Set after the build so every item in this first build has drawn from the pools; later
        // builds reuse the saved names.
        if (isCreated == false)
        {
            isCreated = true;
        }
    }

    /// <summary>
    /// id is the item's row index (Item.itemIndex), not its ID. The flag is written to PlayerPrefs
    /// only on OnDestroy.
    /// </summary>
    public void discoverItem(int id)
    {
        itemsDiscovered[id] = true;
    }

    public bool isItemDiscovered(int id)
    {
        return itemsDiscovered[id];
    }

    /// <summary>
    /// Reads keys savedPotionEffect0 to savedPotionEffect9 and savedScrollEffect0 to
    /// savedScrollEffect6; any key never written gives "n/a".
    /// </summary>
    void load()
    {
        for (int i = 0; i < savedEffectList.Length; i++)
        {
            savedEffectList[i] = PlayerPrefs.GetString("savedPotionEffect" + i, "n/a");
        }

        for (int i = 0; i < savedScrollList.Length; i++)
        {
            savedScrollList[i] = PlayerPrefs.GetString("savedScrollEffect" + i, "n/a");
        }

        ItemDatabase.isCreated = PlayerPrefs.GetInt("potionListCreated", 0) == 0 ? false : true;
    }

    void loadItemsDiscovered()
    {
        // Key is "itemDiscoveredDatabase" plus the row index; stored 0 means undiscovered, any
        // other value discovered.
        itemsDiscovered = new bool[itemData.Count];
        for (int i = 0; i < itemsDiscovered.Length; i++)
        {
            itemsDiscovered[i] = PlayerPrefs.GetInt("itemDiscoveredDatabase" + i, 0) == 0 ? false : true;
        }
    }

    void saveItemsDiscovered()
    {
        for (int i = 0; i < itemsDiscovered.Length; i++)
        {
            PlayerPrefs.SetInt("itemDiscoveredDatabase" + i, itemsDiscovered[i] ? 1 : 0);
        }
    }

    /// <summary>
    /// Resetting the counters matters for the next build: after ten potions potionID is 10, and
    /// without the reset the next first-time draw would write savedEffectList[10] and go out of
    /// range.
    /// </summary>
    void OnDestroy()
    {
        save();
        Item.potionID = 0;
        Item.scrollID = 0;
        saveItemsDiscovered();
    }

    /// <summary>
    /// Writes with the same keys load reads, so a later Awake restores these exact slots.
    /// </summary>
    void save()
    {
        for(int i = 0; i < savedEffectList.Length; i++)
        {
            PlayerPrefs.SetString("savedPotionEffect" + i, savedEffectList[i]);
        }

        for(int i = 0; i < savedScrollList.Length; i++)
        {
            PlayerPrefs.SetString("savedScrollEffect" + i, savedScrollList[i]);
        }

        PlayerPrefs.SetInt("potionListCreated", ItemDatabase.isCreated == false ? 0 : 1);
    }

    /// <summary>
    /// Linear search returning the first item with that ID, or null when none matches.
    /// </summary>
    public Item FetchItemByID(int id){
		for(int i = 0; i < database.Count; i++){
			if(database[i].ID == id){
				return database[i];
			}
		}
		return null;

	}

    /// <summary>
    /// Only helmets, weapons, shields and armor read a sprite ID; every other item keeps -1, so a
    /// lookup of -1 returns the first such item.
    /// </summary>
    public Item FetchItemBySpriteID(int spriteID){
		for(int i = 0; i < database.Count; i++){
			if(database[i].spriteID == spriteID){
				return database[i];
			}
		}
		return null;

	}

    /// <summary>
    /// Returns the item's position in the database list, which equals its JSON row, not its ID; -1
    /// when no item has that effect name.
    /// </summary>
    public int getEffectID(string effectName)
    {
        for(int i = 0; i < database.Count; i++)
        {
            if(database[i].getEffectName() == effectName)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Resetting position makes itemIndex restart at 0 on each build, so the indices line up with
    /// itemsDiscovered.
    /// </summary>
    void constructItemDatabase(){
        //put current position back at 0

        Item.position = 0;
		for (int i = 0; i < itemData.Count; i++){
			database.Add(new Item(itemData[i], inventorySprite, this));
		}
	}

    /// <summary>
    /// Order here does not decide which slot gets which effect, since every draw is random; the
    /// counts, ten and seven, equal the lengths of the saved arrays.
    /// </summary>
    void constructPotionEffects()
    {
        potionEffectList.Add("Heal");
        potionEffectList.Add("Mana");
        potionEffectList.Add("Cure");
        potionEffectList.Add("Stamina");
        potionEffectList.Add("Poison");
        potionEffectList.Add("Burn");
        potionEffectList.Add("Weaken");
        potionEffectList.Add("Frost");
        potionEffectList.Add("Experience");
        potionEffectList.Add("Power");

        //constructScrollEffect

        scrollEffectList.Add("Strength");
        scrollEffectList.Add("Intellect");
        scrollEffectList.Add("Agility");
        scrollEffectList.Add("Enchant Weapon");
        scrollEffectList.Add("Enchant Armor");
        scrollEffectList.Add("Identification");
        scrollEffectList.Add("Discovery");
    }
}

/// <summary>
/// One item built from a JSON entry, with stats, sprite, discovered state and, for potions and
/// scrolls, an effect drawn once and then reused.
/// </summary>
public class Item{

    /// <summary>
    /// Running counter that gives each constructed item its row index; ItemDatabase resets it
    /// before a build.
    /// </summary>
    public static int position = 0;
    public int itemLevel;
    
    public string name{get;set;}
    public int ID{get;set;}
    public string type{get;set;}
    public string description{get;set;}
    public string effectName;
    private string effect;
    public bool usable{get;set;}
    public bool stackable{get;set;}
    public bool hidesHair;
    public string stats;
    /// <summary>
    /// Count of potions built so far, used as the next potion's slot in savedEffectList; scrollID
    /// does the same for scrolls.
    /// </summary>
    public static int potionID;
    public static int scrollID;

    public int strength{get;set;}
    public int agility{get;set;}
    public int intellect{get;set;}
    public int luck{get;set;}
    public int hp{get;set;}
    public int mp{get;set;}
    public int sp{get;set;}
    public int dmg{get;set;}
    public int def{get;set;}
    public int accuracy;
    public int ability{ get; set; }
    public int stun { get; set; }
    public int bleed { get; set; }
    public int critical { get; set; }
    public int evade { get; set; }
    public int lifesteal { get; set; }
    public int block { get; set; }
    public int resistance { get; set; }
    public int bounce { get; set; }
    public int rarity { get; set; }
    public float perLevel { get; set; }
    public string subType;
    public int cost { get; set; }

    /// <summary>
    /// Stays -1 unless the type is helmet, weapon, shield or armor.
    /// </summary>
    public int spriteID = -1;
    public Sprite Sprite { get; private set; }
    public Sprite throwableSprite { get; set; }

    public bool isPotion { get; private set; }
    public bool discovered;
    private ItemDatabase itemDatabase;
    /// <summary>
    /// Row of this item in the JSON, used to read and write its discovered flag.
    /// </summary>
    public int itemIndex;

    private LitJson.JsonData jsonData;

    public Item(LitJson.JsonData item, Sprite[] spriteArray, ItemDatabase itemDatabase){
        jsonData = item;
        // Postfix increment: the first item built gets 0 and position becomes 1.
        itemIndex = position++;
        this.itemDatabase = itemDatabase;
		name = item["name"].ToString();
		ID = (int)item["id"];
        // Must follow the itemIndex assignment, since the flag is looked up by that index.
        discovered = itemDatabase.isItemDiscovered(itemIndex);
		type = item["type"].ToString();
		description = item["description"].ToString();
		usable = (bool)item["usable"];
		stackable = (bool)item["stackable"];
		strength = (int)item["strength"];
		agility = (int)item["agility"];
		intellect = (int)item["intellect"];
		luck = (int)item["luck"];
		hp = (int)item["hp"];
		mp = (int)item["mp"];
		sp = (int)item["sp"];
		dmg = (int)item["dmg"];
		def = (int)item["def"];
        ability = (int)item["ability"];
        stun = (int)item["stun"];
        bleed = (int)item["bleed"];
        critical = (int)item["critical"];
        evade = (int)item["evade"];
        lifesteal = (int)item["life steal"];
        block = (int)item["block"];
        bounce = (int)item["bounce"];
        cost = (int)item["cost"];
        resistance = (int)item["resistance"];
        subType = item["subtype"].ToString();
        if (type.Equals("helmet"))
        {
            spriteID = (int)item["spriteid"];
            hidesHair = (bool)item["hidehair"];
            perLevel = float.Parse(item["perLevel"].ToString());
            // Helmets and armor with no defense are raised to 1; weapons and shields keep 0.
            if (def == 0)
            {
                def = 1;
            }
        }
        else
        if (type.Equals("weapon") || type.Equals("shield") || type.Equals("armor"))
        {
            spriteID = (int)item["spriteid"];
            perLevel = float.Parse(item["perLevel"].ToString());
            if (type.Equals("weapon"))
            {
                // The data stores precision as a hit chance; accuracy keeps the rest, which
                // ItemStats and Enemy add to the miss chance: precision 85 gives accuracy 15.
                accuracy = 100 - (int)item["precision"];
            } else if (type.Equals("armor"))
            {
                if (def == 0)
                {
                    def = 1;
                }
            }
        }

        // Single throws unless exactly one sprite has this name, so each ID needs exactly one
        // sprite: ID 12 needs "inventory_12".
        Sprite = spriteArray.Single(s => s.name == "inventory_" + ID.ToString());


        if (type.Equals("spear") || type.Equals("bomb"))
        {
            discovered = true;
            // The thrown sprite sits five IDs on: an item with ID 40 uses "inventory_45".
            throwableSprite = spriteArray.Single(s => s.name == "inventory_" + (ID + 5).ToString());
        }
        else
        {
            if (type.Equals("potion"))
            {
                isPotion = true;
                createPotionEffect();
                // Incremented after the draw, so the first potion uses slot 0 and the next one
                // slot 1.
                ++potionID;
            }
            else
                if (type.Equals("scroll"))
            {
                createScrollEffect();
                ++scrollID;
            }
            else
           if (type.Equals("food"))
            {
                discovered = true;
                effectName = "Food";
                effect = "food";
            } else if (type.Equals("book") || type.Equals("misc"))
            {
                discovered = true;
            }
           else if (type.Equals("usable"))
            {
                discovered = true;
            }
            else
            {
                // Reached by helmets, weapons, shields, armor and any other type not listed above,
                // all of which need a "level" key.
                itemLevel = (int)item["level"];
            }
        }
    }
    
    // FOR EMPTY ITEM
    public Item()
    {
        ID = -1;
    }

    // FOR LOOT ITEM
    public Item(string gold)
    {
        ID = 1000;
    }

    
    /// <summary>
    /// Sets both the local flag and the database flag, so the discovery is saved on OnDestroy.
    /// </summary>
    public void discover()
    {
        discovered = true;
        itemDatabase.discoverItem(itemIndex);
    }


    public override string ToString()
    {
        return stats;
    }

    /// <summary>
    /// On a first build, picks a random remaining name, stores it in this scroll's slot and removes
    /// it from the pool: with seven names, index 3 gives "Enchant Weapon" for slot 0 and leaves
    /// six. On later builds, reads the slot's saved name.
    /// </summary>
    void createScrollEffect()
    {
        int scrollNumber = Random.Range(0, ItemDatabase.scrollEffectList.Count);
        if (ItemDatabase.isCreated == false)
        {
            effectName = ItemDatabase.scrollEffectList[scrollNumber];
            ItemDatabase.savedScrollList[scrollID] = effectName;
            ItemDatabase.scrollEffectList.RemoveAt(scrollNumber);
        }
        else
        {
            effectName = ItemDatabase.savedScrollList[scrollID];
        }

        // These prices replace the JSON cost; a name not listed, such as "n/a", keeps the JSON
        // cost. Scrolls set no effect string.
        switch (effectName)
        {
            case "Enchant Armor":
                cost = 200;
                break;
            case "Enchant Weapon":
                cost = 200;
                break;
            case "Discovery":
                cost = 50;
                break;
            case "Agility":
                cost = 120;
                break;
            case "Strength":
                cost = 120;
                break;
            case "Intellect":
                cost = 120;
                break;
            case "Identification":
                cost = 50;
                break;
        }
    }

    public string getDescription()
    {
        return getItemString("description");
    }

    public string getTitle()
    {
        return getItemString("name");
    }

    public string getType()
    {
        return getItemString("type");
    }

    public string getSubType()
    {
        return getItemString("subtype");
    }

    /// <summary>
    /// Builds the JSON key for the current language: English uses the plain key, any other language
    /// appends "_" and its code, so "description" becomes "description_fr". If getLanguage throws
    /// UnityException, the plain key is used. Values come from the raw JSON, not from the
    /// properties.
    /// </summary>
    string getItemString(string value)
    {
        string itemString = value;
        try
        {
            switch (Translator.getLanguage())
            {
                case "en":
                    itemString = value;
                    break;
                default:
                    itemString = value + "_" + Translator.getLanguage();
                    break;
            }
        }
        catch (UnityException)
        {
            itemString = null;
        }
        if (itemString == null)
            itemString = value;

        return jsonData[itemString].ToString();
    }
    
    /// <summary>
    /// Same draw-or-reuse scheme as createScrollEffect, indexed by potionID into savedEffectList.
    /// </summary>
    void createPotionEffect()
    {
        

        int potionNumber = Random.Range(0, ItemDatabase.potionEffectList.Count);
        if (ItemDatabase.isCreated == false)
        {
            effectName = ItemDatabase.potionEffectList[potionNumber];
            ItemDatabase.savedEffectList[potionID] = effectName;
            ItemDatabase.potionEffectList.RemoveAt(potionNumber);
        }
        else
        {
            effectName = ItemDatabase.savedEffectList[potionID];
        }

        // Maps the effect name to the effect key and price: "Burn" gives effect "fireball" and
        // cost 75. Unlisted names keep the JSON cost and a null effect.
        switch(effectName)
        {
            case "Heal":
                effect = "heal";
                cost = 40;
                break;
            case "Mana": 
                effect = "mana";
                cost = 30;
                break;
            case "Cure":
                effect = "cure";
                cost = 25;
                break;
            case "Stamina":
                effect = "stamina";
                cost = 200;
                break;
            case "Poison":
                effect = "poisonball";
                cost = 50;
                break;
            case "Burn":
                effect = "fireball";
                cost = 75;
                break;
            case "Weaken":
                effect = "weaken";
                cost = 150;
                break;
            case "Frost":
                effect = "frostball";
                cost = 200;
                break;
            case "Experience":
                effect = "experience";
                cost = 250;
                break;
            case "Power":
                effect = "power";
                cost = 150;
                break;
        }
    }

    public string getEffectName()
    {
        return effectName;
    }

    public string getEffect()
    {
        return effect;
    }
}
