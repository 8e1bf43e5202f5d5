// Tests for the shipped data files: they hold every code, name and id that the code looks up by literal, in every
// language the game cycles through.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One fact reads the shipped resources in a fixed order: actions, trophies, items, names,
/// cinematics, then a loop over language codes. The trophy and item objects built early are reused
/// inside that loop, so their titles and descriptions are checked once per language.
/// </summary>
public class DataTests
{
	/// <summary>
	/// Parses a TextAsset under Resources into a LitJson tree. Every caller indexes the result by
	/// position and reads Count, so each file is read as a top-level JSON array.
	/// </summary>
	static JsonData load(string path)
	{
		return JsonMapper.ToObject(Resources.Load<TextAsset>(path).text);
	}

	/// <summary>
	/// Adds the component to a new GameObject named after its type. With startInactive the object
	/// is switched off first, so Unity holds back the component's Awake and OnEnable until the
	/// caller activates it, which leaves room to set fields beforehand.
	/// </summary>
	static T make<T>(bool startInactive = false) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		if (startInactive)
			go.SetActive(false);
		return go.AddComponent<T>();
	}

	[Fact]
	public void ShippedDataParsesIntoTheGameClassesAndHoldsEveryLiteralCode()
	{
		// Both resets run before any data is built, so static state from an earlier fact does not
		// feed into the lookups below.
		Engine.Reset();
		ItemDatabase.resetDataBase();

		// Actions: ids 0..3 the base actions, 22 resurrect, 29 Rogue, 30 Mage; the names the fights cast by literal.
		JsonData actionData = load("Setup/Actions");
		List<Action> actions = new List<Action>();
		// Actions are built in file order with a null second argument, so list position matches
		// the id, and positions 22, 29 and 30 below are checked by index.
		for (int i = 0; i < actionData.Count; i++)
			actions.Add(new Action(actionData[i], null));
		List<string> actionNames = actions.Select(a => a.getName()).ToList();
		Assert.Equal(new[] { "attack_normal", "block", "shout", "sleep" }, actionNames.Take(4));
		Assert.Equal(new[] { "resurrect", "rogue", "charge" }, new[] { actionNames[22], actionNames[29], actionNames[30] });
		// Requiring a count of exactly 1 fails both when a name is missing and when it appears
		// twice.
		foreach (string name in new[] { "fireball", "poisonball", "energyball", "frostball", "greenfireball", "slash", "heal",
			"pierce", "bash", "berserk", "strenghten", "cure", "magicshield", "regen", "breakshield", "manasteal", "haste", "weaken" })
			Assert.Equal(1, actionNames.Count(n => n == name));
		for (int type = 0; type < 3; type++)
			Assert.True(Enumerable.Range(4, actions.Count - 4).Count(i => i != 22 && actions[i].type == type) >= 3);
		// The icon sheet must hold at least as many sprites as there are actions and never fewer
		// than 65: with 40 actions it still needs 65.
		Assert.True(Resources.LoadAll<Sprite>("Sprites/action_icons").Length >= System.Math.Max(actions.Count, 65));

		// Trophies: every code unlocked by literal, a sprite for each.
		JsonData trophyData = load("Setup/Trophies");
		List<Trophy> trophies = new List<Trophy>();
		// Trophy keeps a private static count. Its value is captured here and written back after
		// the loop, so whatever building these trophies does to it is undone for later code.
		FieldInfo trophyCount = typeof(Trophy).GetField("count", BindingFlags.NonPublic | BindingFlags.Static);
		object countBefore = trophyCount.GetValue(null);
		for (int i = 0; i < trophyData.Count; i++)
			trophies.Add(new Trophy(trophyData[i], null));
		trophyCount.SetValue(null, countBefore);
		string[] trophyCodes = { "boss_0", "boss_1", "boss_2", "boss_3", "boss_4", "die_fire", "die_poison", "die_wildfire", "die_bleed",
			"explode", "impale", "instakill", "untouchable", "rampage", "first_death", "first_blood", "hour_0", "hour_1", "hour_2",
			"play_games_1", "play_games_10", "play_games_33", "play_games_100", "kill_10", "kill_100", "kill_1000", "play_warrior",
			"play_mage", "play_rogue", "play_all", "finish_game", "finish_game_warrior", "finish_game_mage", "finish_game_rogue", "finish_game_all" };
		// Except leaves only the literal codes that are absent from the data; extra trophies in
		// the file are allowed.
		Assert.Empty(trophyCodes.Except(trophies.Select(t => t.getName())));
		// Sprite ids index the trophy sheet from zero, so the sheet needs more sprites than the
		// highest id: a highest id of 34 needs 35.
		Assert.True(Resources.LoadAll<Sprite>("Sprites/trophies").Length > trophies.Max(t => t.getSpriteId()));

		// Items through the game's own reader: id = position, the ids and types of the inventory tables, every effect drawn.
		ItemDatabase database = make<ItemDatabase>();
		JsonData itemData = load("Setup/Items");
		Sprite[] inventorySprites = Resources.LoadAll<Sprite>("Sprites/Unit/inventory");
		// Every position in the items file must come back from FetchItemByID with that id. The
		// inventory sheet must also hold, at the same index, a sprite named inventory_ followed by
		// that number.
		for (int i = 0; i < itemData.Count; i++)
		{
			Assert.Equal(i, database.FetchItemByID(i).ID);
			Assert.Equal("inventory_" + i, inventorySprites[i].name);
		}
		// Each Inventory id table is jagged, so SelectMany flattens it below. A null subtype
		// accepts any subtype of the given type.
		var tables = new (int[][] ids, string type, string subType)[] { (Inventory.daggerID, "weapon", "Dagger"), (Inventory.swordID, "weapon", "Sword"),
			(Inventory.axeID, "weapon", "Axe"), (Inventory.maceID, "weapon", "Mace"), (Inventory.staffID, "weapon", "Staff"),
			(Inventory.shieldID, "shield", null), (Inventory.lightArmorID, "armor", "Light"), (Inventory.heavyArmorID, "armor", "Heavy"),
			(Inventory.magicArmorID, "armor", "Magic"), (Inventory.lightHelmetID, "helmet", "Light"), (Inventory.heavyHelmetID, "helmet", "Heavy"),
			(Inventory.magicHelmetID, "helmet", "Magic"), (Inventory.ringID, "ring", null) };
		foreach (var table in tables)
			foreach (int id in table.ids.SelectMany(ids => ids))
			{
				Item item = database.FetchItemByID(id);
				Assert.Equal(table.type, item.type);
				// The failure message carries the id and its actual subtype.
				Assert.True(table.subType == null || table.subType == item.subType, id + " " + item.subType);
			}
		foreach (int id in new[] { 100, 101, 102, 103, 104 })
			Assert.Equal("food", database.FetchItemByID(id).type);
		foreach (int id in new[] { 80, 81, 82, 83 })
			Assert.Contains(database.FetchItemByID(id).type, new[] { "spear", "bomb" });
		Assert.Equal("Tome of Power", database.FetchItemByID(109).name);
		Assert.Equal(new[] { "Tome of Telum", "Tome of Salutem", "Tome of Infernum" }, new[] { 105, 106, 107 }.Select(id => database.FetchItemByID(id).name));
		Assert.Equal(new[] { "Sharpening Stone", "Hammer" }, new[] { 132, 135 }.Select(id => database.FetchItemByID(id).name));
		Assert.Equal(new[] { "usable", "usable", "misc", "misc" }, new[] { 132, 135, 141, 162 }.Select(id => database.FetchItemByID(id).type));
		// -1 is read as an unknown effect name.
		foreach (string effect in new[] { "Heal", "Mana", "Cure", "Stamina", "Poison", "Burn", "Weaken", "Frost", "Experience", "Power",
			"Strength", "Intellect", "Agility", "Enchant Weapon", "Enchant Armor", "Identification", "Discovery" })
			Assert.NotEqual(-1, database.getEffectID(effect));
		// The sheet name adds an s to the type, e.g. character_items_helmets. It must hold more
		// sprites than the highest spriteID among items of that type.
		foreach (string type in new[] { "helmet", "weapon", "shield", "armor" })
			Assert.True(Resources.LoadAll<Sprite>("Sprites/Unit/character_items_" + type + "s").Length >
				Enumerable.Range(0, itemData.Count).Select(database.FetchItemByID).Where(item => item.type == type).Max(item => item.spriteID));

		// Names: at least 64 distinct ones, or the name generation never ends.
		string[] names = Resources.Load<TextAsset>("Setup/names").text.Split('\n').Select(n => n.Trim()).Where(n => n != "").ToArray();
		Assert.True(names.Distinct().Count() >= 64);

		// Cinematics: every entry parses; the boss and palace codes the code builds.
		JsonData cinematicData = load("Setup/Cinematics");
		List<CurrentCinematic> cinematics = new List<CurrentCinematic>();
		for (int i = 0; i < cinematicData.Count; i++)
			cinematics.Add(CurrentCinematic.createFromJSON(cinematicData[i]));
		// Every speaker of every cinematic must carry a non-empty dialog.
		Assert.All(cinematics, c => Assert.All(c.speakers, s => Assert.NotEmpty(s.dialog)));
		Assert.Empty(new[] { "boss_1_start", "boss_2_start", "boss_3a_start", "boss_3b_start", "boss_4_start", "boss_5a_start_0",
			"boss_1_finish", "boss_2_finish", "boss_3_finish", "boss_4_finish", "boss_5_finish", "palace_chapter_1_1" }.Except(cinematics.Select(c => c.code)));

		// Every language the game cycles through: dialog lines, the translated codes with their arguments, and the
		// suffixed keys of trophies, items and the global shop.
		string[] dialogCodes = { "quote", "crowd_dialog", "boss_dialog", "public_dialog", "shop_dialog", "trainer_dialog", "magic_shop_dialog",
			"gladiator_attack", "gladiator_cast", "gladiator_self", "gladiator_charge", "gladiator_sleep", "gladiator_block" };
		// Each value is how many format arguments go with the code; zero marks codes that are used
		// as plain text.
		var translated = new Dictionary<string, int> {
			{ "successful_learned", 1 }, { "day", 1 }, { "chest_gold", 1 }, { "chest_contained", 1 }, { "intro_text", 3 }, { "start_the_game_with", 2 },
			{ "game_total_specs", 3 }, { "item_requires_this_much", 3 }, { "wearing_description", 1 }, { "item_discovered_description", 1 },
			{ "item_break", 1 }, { "you_enchant", 1 }, { "item_repair", 1 }, { "you_equip", 1 }, { "item_throw", 1 }, { "you_unequip", 1 },
			{ "you_eat", 1 }, { "you_read", 1 }, { "successful_purchase", 1 }, { "not_enough_gold", 1 }, { "not_enough_stamina", 1 },
			{ "you_get_point", 1 }, { "you_discover", 1 }, { "you_consume_potion", 2 }, { "earn_exp", 1 }, { "you_sell", 2 }, { "you_recover", 1 },
			{ "opponent_recover", 1 }, { "opponent_start", 1 }, { "you_charge", 1 }, { "you_cast", 1 }, { "hunger_0", 1 }, { "hunger_1", 1 },
			{ "hunger_2", 1 }, { "opponent_shout", 1 }, { "opponent_adopt_defense", 1 }, { "opponent_rest", 1 }, { "opponent_miss", 1 },
			{ "opponent_evade", 1 }, { "opponent_crit", 1 }, { "you_receive_damage", 1 }, { "you_defeat", 1 }, { "you_steal", 1 },
			{ "opponent_charge", 2 }, { "opponent_cast", 2 }, { "opponent_receive_damage", 2 }, { "you_shout", 0 }, { "you_adopt_defense", 0 },
			{ "you_rest", 0 }, { "language", 0 }, { "it begins", 0 }, { "chapter", 0 }, { "ad_failed", 0 }, { "could_not_open", 0 },
			{ "run_away", 0 }, { "run_away_fail", 0 }, { "you_dead_hunger", 0 }, { "you_dead", 0 }, { "night_description", 0 },
			{ "inventory_full", 0 }, { "not_enough_gold_short", 0 }, { "fail_enchant", 0 }, { "item_unknown", 0 }, { "you_start", 0 },
			{ "missile_bounce", 0 }, { "you_miss", 0 }, { "you_evade", 0 }, { "you_crit", 0 }, { "level_up", 0 },
			{ "Dire Rat", 0 }, { "Bat", 0 }, { "Undead Warrior", 0 }, { "Spooky Ghost", 0 }, { "Terror Goblin", 0 }, { "Angry Cyclope", 0 },
			{ "Goblin Slinger", 0 }, { "Goblin Mage", 0 }, { "warrior", 0 }, { "rogue", 0 }, { "mage", 0 } };
		JsonData translationData = load("Setup/Translations");
		// Codes are lower-cased on both sides, so a file entry that differs only in case still
		// counts as present.
		HashSet<string> codes = new HashSet<string>();
		for (int i = 0; i < translationData.Count; i++)
			codes.Add(Translation.createFromJSON(translationData[i]).code.ToLower());
		Assert.Empty(translated.Keys.Select(code => code.ToLower()).Except(codes));
		// Take(n) on these three strings yields exactly n arguments for each code.
		object[] args = { "a", "b", "c" };
		foreach (string language in new[] { "ja", "ko", "sp", "br", "ru", "pol", "en" })
		{
			// The language is stored before the Translator exists, and getLanguage must then
			// report it back.
			PlayerPrefs.SetString(Translator.CURRENT_LANGUAGE, language);
			// Built inactive so that textToTranslate can be set to an empty array before
			// activation runs its Awake and OnEnable.
			Translator translator = make<Translator>(true);
			translator.textToTranslate = new Text[0];
			translator.gameObject.SetActive(true);
			Assert.Equal(language, Translator.getLanguage());
			foreach (string code in dialogCodes)
				Assert.NotEmpty(translator.getGladiatorStringArray(code));
			foreach (var entry in translated)
			{
				// The result is discarded. string.Format throws FormatException when a translation
				// refers to an index beyond its argument count, e.g. {1} with one argument, so the
				// call itself is the check.
				string.Format(translator.translate(entry.Key), args.Take(entry.Value).ToArray());
			}
			// Title and description are joined, so an entry passes when either one is non-empty.
			Assert.All(trophies, t => Assert.NotEmpty(t.getTitle() + t.getDescription()));
			for (int i = 0; i < itemData.Count; i++)
			{
				Item item = database.FetchItemByID(i);
				Assert.NotEmpty(item.getTitle() + item.getDescription() + item.getType() + item.getSubType());
			}
			// globalItemsAvailable and globalItemsQty are read as parallel arrays at the same
			// index i.
			for (int i = 0; i < Option.globalItemsAvailable.Length; i++)
				Assert.NotEmpty(new GlobalItemData(itemData, Option.globalItemsAvailable[i], Option.globalItemsQty[i], 1, "{0}{1}", i).getDescription());
		}
	}
}
