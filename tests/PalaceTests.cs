// Jobs 7-19 (the scene "Palace"), each run from a new game through the host and the scene's own buttons, and the
// rules they rest on (prices and gold, equipment slots, stacking, a full bag, enchant/repair/identify, learned
// slots, gem prices).
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PalaceTests
{
	// ---- a new run, started as a user does (Gladiators: class, points, start), then the palace ----

	static GameStatus gs;
	static Inventory inv;

	static string Run(string command)
	{
		return Host.Execute(command);
	}

	/// <summary>A new game of the class; the palace's day card is shown (not yet continued).</summary>
	static void NewRun(string playerClass = "Warrior", bool keepSaved = false)
	{
		Engine.Reset();                                      // the last test's scene saves as it goes
		if (!keepSaved)
		{
			System.Array.Clear(Option.savedItems);           // a fresh program owns no gem items
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
		}
		Host.Start();
		Run("click Load");
		Run("click New game");
		Run("click " + playerClass);
		for (int i = 0; i < 3; i++)
			Run("click Add strength");
		Run("click Apply points");
		Run("click Start game");
		Run("wait 1");
		Assert.Equal("Palace", SceneManager.GetActiveScene().name);
		Find();
	}

	static void Find()
	{
		gs = GameObject.Find("GameStatus").GetComponent<GameStatus>();
		inv = GameObject.Find("Inventory").GetComponent<Inventory>();
	}

	/// <summary>A new game, the day card continued and the intro's Begin pressed (first book, tutorial); the book,
	/// which covers the palace, is closed unless kept open.</summary>
	static void InPalace(string playerClass = "Warrior", bool keepSaved = false, bool keepBook = false)
	{
		NewRun(playerClass, keepSaved);
		Run("click Continue");
		Run("click Begin");
		if (!keepBook)
		{
			Run("click 1");
			Run("click Close book");
		}
	}

	/// <summary>The palace loaded again (as after a fight or a restart of the program).</summary>
	static void Reload()
	{
		SceneManager.LoadScene("Palace");
		Engine.RunSeconds(0.1f);
		Find();
	}

	static T Comp<T>(string objectName) where T : Component
	{
		return GameObject.Find(objectName).GetComponent<T>();
	}

	static int BagCount(int id)
	{
		int n = 0;
		for (int i = 0; i < 30; i++)
		{
			Transform slot = inv.getInventorySlot(i);
			for (int c = 0; c < slot.childCount; c++)
			{
				ItemData data = slot.GetChild(c).GetComponent<ItemData>();
				if (data != null && data.getItem().ID == id)
					n += data.quantity;
			}
		}
		return n;
	}

	/// <summary>The items under a shop's slots (or any panel), in slot order.</summary>
	static ItemData[] Items(Transform panel)
	{
		return Enumerable.Range(0, panel.childCount).Select(i => panel.GetChild(i))
			.Where(s => s.childCount > 0).Select(s => s.GetChild(0).GetComponent<ItemData>()).Where(d => d != null).ToArray();
	}

	static int SlotOf(int id)
	{
		return Enumerable.Range(0, 30).First(i => inv.getInventorySlot(i).childCount > 0 && Held(i) != null && Held(i).getItem().ID == id);
	}

	static ItemData Held(int slot)
	{
		Transform t = inv.getInventorySlot(slot);
		return t.GetChild(t.childCount - 1).GetComponent<ItemData>();
	}

	// ---- jobs ----

	[Fact]
	public void Job07_DayCardContinueStartsTheDay()
	{
		NewRun();
		string card = Run("screen");
		Assert.True(card.Contains("It begins"), card);
		gs.updateHealth(-60);
		gs.setHunger(160);
		Assert.True(gs.currentHealth < gs.health);
		Run("click Continue");
		string screen = Run("screen");
		Assert.Equal(gs.health, gs.currentHealth);             // the first day heals fully (isrecovering)
		Assert.Contains("IntroText", screen);                    // first game: the intro menu
		Assert.Single(gs.getPlayer().getEffectList());  // hunger 160: the hunger effect
	}

	[Fact]
	public void Job08_CameraViews()
	{
		InPalace();
		CameraController cam = Camera.main.GetComponent<CameraController>();
		string[][] views = { new[] { "Shop", "ShopView" }, new[] { "Magic shop", "MagicView" }, new[] { "Lanista", "MasterView" },
			new[] { "Trainer", "TrainerView" }, new[] { "Gladiator", "PlayerView" } };
		foreach (string[] v in views)
		{
			Run("click " + v[0]);
			Run("wait 3");
			Assert.True(Vector2.Distance(cam.transform.position, GameObject.Find(v[1]).transform.position) < 0.05f, v[0]);
			Run("click Back");
		}
		Run("click Palace");
		Run("wait 3");
		Assert.True(Vector2.Distance(cam.transform.position, GameObject.Find("PalaceView").transform.position) < 0.05f);
		Run("click Overview");
		Run("wait 3");
		Assert.True(Vector2.Distance(cam.transform.position, GameObject.Find("PlayerView").transform.position) < 0.05f);
		// The canvas size is in canvas units, so a button stays over its bubble whatever the canvas's scale factor.
		Vector2 over = cam.playerButtonTransform.anchoredPosition;
		cam.getCanvas().scaleFactor = 2f;
		Run("wait 0.1");
		Assert.Equal(over, cam.playerButtonTransform.anchoredPosition);
	}

	[Fact]
	public void Job09_PointsAfterALevelUp()
	{
		InPalace();
		gs.addExperience(30);
		Assert.Equal(2, gs.getLevel());
		Assert.Equal(3, gs.getPointsToAllocate());
		int strength = gs.getStrength();
		Run("click Gladiator");
		Run("click + Strength");
		Assert.Equal(2, gs.getPointsToAllocate());
		Run("click Reset points");
		Assert.Equal(3, gs.getPointsToAllocate());
		Assert.Equal(strength, gs.getStrength());
		Run("click + Strength");
		Run("click + Agility");
		Run("click + Luck");
		Run("click Apply points");
		Assert.Equal(0, gs.getPointsToAllocate());
		Assert.Equal(strength + 1, gs.getStrength());
	}

	[Fact]
	public void Job10_ChaptersEnemiesAndAFight()
	{
		InPalace();
		int day = gs.getDayCount(), hunger = gs.getHunger();
		Run("click Lanista");
		Run("click Chapter I");
		string list = Run("screen");
		Assert.Contains("Locked enemy", list);
		Run("click Locked enemy");                      // a locked enemy refuses
		Assert.Equal(day, gs.getDayCount());
		string name = gs.getEnemy(0).enemyName;
		Run("click Fight " + name);
		Assert.Equal(day + 1, gs.getDayCount());
		Assert.Equal(hunger + 20, gs.getHunger());
		Engine.RunSeconds(0.5f);
		Assert.Equal("BattleScene", SceneManager.lastRequested);
		Assert.Equal(0, gs.getCurrentOpponentIndex());
	}

	[Fact]
	public void Job10_ChapterAndEnemyPages()
	{
		InPalace();
		gs.getChapters()[1] = 1;                      // chapter II unlocked (as a boss win does), saved on leaving
		Reload();
		Run("click Continue");
		Run("click Lanista");
		Run("click Next chapters");
		Assert.Contains("] Previous chapters", Run("screen"));
		Run("click Previous chapters");
		Run("click Chapter II");
		Assert.Equal(2, gs.getChapterId());
		Assert.Equal(12, Run("screen").Split('\n').Count(l => l.Contains("] Fight ") || l.Contains("] Locked enemy")));
		Run("click Next enemies");                    // the page past the chapter's 12: the boss alone
		string boss = Run("screen");
		Assert.Contains("] Previous enemies", boss);
		Assert.DoesNotContain("] Locked enemy", boss);
		Run("click Previous enemies");
		Assert.Contains("] Locked enemy", Run("screen"));
	}

	[Fact]
	public void Job11_ShopBuyWarnSell()
	{
		InPalace();
		Run("click Shop");
		Shop shop = Comp<Shop>("Shelves");
		ItemData ware = Items(shop.transform).First(d => d.getCost() > 0);
		int gold = gs.getGold(), cost = ware.getCost(), id = ware.getItem().ID, before = BagCount(id);
		Run("click Next page");
		Run("click Page 1");
		Run("click " + ware.name);
		Assert.Contains("Price: " + cost, Run("screen"));
		Run("click Buy");
		Assert.Equal(gold - cost, gs.getGold());
		Assert.Equal(before + 1, BagCount(id));
		// Too little gold: the warning shows, nothing is bought.
		gs.AddGold(-gs.getGold());
		ItemData next = Items(shop.transform).First(d => d.getCost() > 0);
		Run("click " + next.name);
		Run("click Buy");
		string warned = Run("screen");
		Assert.Contains("WarningText", warned);
		Assert.Equal(0, gs.getGold());
		Run("click OK");
		// Sell the bought item (the bag, in selling mode).
		Run("click Sell items");
		int slot = SlotOf(id);
		int price = Held(slot).getSellPrice();
		Run("click " + Held(slot).name);
		Run("click Sell");
		Assert.Equal(price, gs.getGold());
		Assert.Equal(before, BagCount(id));
	}

	/// <summary>The scroll id whose effect (shuffled per run) is the given one.</summary>
	static int Scroll(string effect)
	{
		return Enumerable.Range(11, 7).First(id => inv.fetchItemByID(id).effectName == effect);
	}

	/// <summary>Puts an item in the bag (as loot would) and returns its slot.</summary>
	static int Give(int id, bool discovered = true)
	{
		int slot = inv.addItemToInventory(id);
		if (discovered)
			Held(slot).setDiscovered(true);
		return slot;
	}

	[Fact]
	public void Job12_InventoryEquipDrinkReadEat()
	{
		InPalace();
		Run("click Gladiator");
		float attack = gs.attack;
		Give(41);
		Run("click Short Sword");
		Run("click Equip");
		Assert.Equal(41, Held(24).getItem().ID);           // the weapon slot
		Assert.True(gs.attack > attack);
		Run("click Short Sword");
		Run("click Unequip");
		Assert.Equal(attack, gs.attack);
		// Worn and sold: its attack goes with it.
		Run("click Short Sword");
		Run("click Equip");
		Run("click Back");
		Run("click Shop");
		Run("click Sell items");
		Run("click Short Sword");
		Run("click Sell");
		Assert.Equal(attack, gs.attack);
		Run("click Back");
		Run("click Gladiator");
		// A potion: drunk (a missile at oneself), used up and known from now on.
		Give(1, false);
		Run("click Red Potion");
		Run("click Use");
		Assert.Equal(0, BagCount(1));
		Assert.True(inv.fetchItemByID(1).discovered);
		// A stat scroll: a permanent point.
		int strength = gs.getStrength();
		Give(Scroll("Strength"));
		Run("click " + inv.fetchItemByID(Scroll("Strength")).name);
		Run("click Read scroll");
		Assert.Equal(strength + 1, gs.getStrength());
		// Discovery: 3 to 5 locked enemies become known.
		int locked = gs.getEnemyList().Take(GameStatus.enemyCount).Count(e => e.getSavedCharacter().locked);
		Give(Scroll("Discovery"));
		Run("click " + inv.fetchItemByID(Scroll("Discovery")).name);
		Run("click Read scroll");
		Assert.InRange(locked - gs.getEnemyList().Take(GameStatus.enemyCount).Count(e => e.getSavedCharacter().locked), 3, 5);
		// Food: hunger goes down.
		gs.setHunger(150);
		Give(101);
		Run("click Cheese");
		Run("click Eat");
		Assert.Equal(0, gs.getHunger());
		// A book: the book screen with three abilities.
		Give(105);
		Run("click Tome of Telum");
		Run("click Read book");
		Assert.True(Comp<BookScreen>("BookScreen").gameObject.activeSelf);
		Assert.Equal(0, BagCount(105));
	}

	[Fact]
	public void Job13_AbilitiesLibraryLearnUnlearnBook()
	{
		InPalace(keepBook: true);
		string book = Run("screen");
		Assert.DoesNotContain("] Lanista", book);                 // the book covers the palace until one is picked
		string first = book.Split('\n').First(l => l.Contains("] Book: ")).Split("] ")[1];
		Run("click " + first);
		Run("click Add to library");
		string title = first.Substring("Book: ".Length);
		SavedAction added = gs.getSavedActionList()[4];
		Assert.Equal(title, gs.getActionByID(added.getActionID()).getTitle());
		Run("click Abilities");
		Run("click Library: " + title);
		Run("click Learn");
		Assert.True(added.isLearned);
		Assert.Contains("Learned: " + title, Run("screen"));
		Run("click Learned: " + title);
		Run("click Unlearn");
		Assert.False(added.isLearned);
		Run("click Library: Attack");
		Run("click Forget");                          // the four base actions stay
		Assert.True(gs.getSavedActionList()[0].isLearned);
	}

	[Fact]
	public void Job14_SleepNightCritter()
	{
		InPalace();
		int day = gs.getDayCount();
		Run("click Sleep");
		Run("wait 1.2");
		Assert.Contains("IntroText", Run("screen"));   // the night screen
		Run("wait 2.5");
		Assert.Equal("BattleScene", SceneManager.lastRequested);
		Assert.InRange(gs.getCurrentOpponentIndex(), GameStatus.critterID[0], GameStatus.critterID[7]);
		Assert.Equal(day + 1, gs.getDayCount());
		Assert.Equal(1, PlayerPrefs.GetInt("isrecovering"));
		Run("wait 0.5");
		Assert.Contains("You start the fight.", Run("screen"));   // against a critter the player starts
	}

	[Fact]
	public void Job15_TrainingWithThePunchingBag()
	{
		InPalace();
		Run("click Trainer");
		Run("click Train");                            // no punching bag: back to the palace
		Assert.DoesNotContain("Tap", Run("screen"));
		Give(141);
		Run("click Trainer");
		Run("click Train");
		for (int i = 0; i < 5; i++)
			Run("click Tap");
		Run("wait 6");
		Assert.Equal((int)(5 * 3 * (1 + gs.getLuck() / 50f)), gs.getExpRatio() * 25, 3);   // level 1 spans 0..25
		Assert.Equal(0, BagCount(141));
		Give(141);                                     // a second session lasts as long as the first: 5 s + level/8
		Run("click Trainer");
		Run("click Train");
		Assert.Contains("TimeLeft: 5.13", Run("screen"));
	}

	[Fact]
	public void Job16_GemShopBuyToggleAndNextRun()
	{
		InPalace();
		Option.addGems(100 - Option.getGemCount());
		Run("click Gem shop");
		Run("click Next gem items");
		Run("click Previous gem items");
		Run("click Gem item: " + inv.fetchItemByID(41).name);   // slot 1: Short Sword, 95 gems
		Assert.Contains("GemItemPrice: 95", Run("screen"));
		Run("click Buy with gems");
		Assert.Equal(5, Option.getGemCount());
		Assert.Equal(1, Option.savedItems[1]);
		Assert.DoesNotContain("] Gem item: " + inv.fetchItemByID(41).name, Run("screen"));   // owned: not for sale again
		Run("click Gem item: " + inv.fetchItemByID(60).name);   // 95 gems: too few, refused
		Run("click Buy with gems");
		Assert.Equal(5, Option.getGemCount());
		Assert.Equal(0, Option.savedItems[2]);
		Run("click Close item");
		Run("click Use next run");                            // the bought item: off, then on again
		Assert.Equal(2, Option.savedItems[1]);
		Run("click Use next run");
		Assert.Equal(1, Option.savedItems[1]);
		// The next run (the program started again, a new game) starts with it, equipped.
		InPalace("Warrior", true);
		Assert.Equal(41, Held(24).getItem().ID);
	}

	[Fact]
	public void Job17_TrophyDescriptionAndUnlockPopUp()
	{
		InPalace();
		Run("click Trophies");
		Run("click Trophy 1");
		Assert.Contains("TrophyTitle: " + GameStatus.trophyList[0].getTitle(), Run("screen"));
		Run("click Close trophy");
		GameStatus.unlockTrophy(0);
		Reload();
		Run("click Continue");
		Assert.Contains("TrophyUnlocked: " + GameStatus.trophyList[0].getTitle(), Run("screen"));
		Run("wait 4");                                         // the pop-up closes by itself
		Assert.DoesNotContain("TrophyUnlocked", Run("screen"));
	}

	[Fact]
	public void Job18_CinematicAndTutorial()
	{
		InPalace();
		Assert.Contains("Welcome to the palace.", Run("screen"));
		Run("click Next tip");
		Run("click Next tip");
		Run("click Next tip");
		Assert.DoesNotContain("TutorialText", Run("screen"));
		Run("click Tutorial");
		Assert.Contains("Welcome to the palace.", Run("screen"));
		// After a win over the first enemy the next day opens with the Lanista's cinematic.
		PlayerPrefs.SetInt("lastOpp", 0);
		Reload();
		Assert.True(gs.hasCinematic("palace_chapter_1_1"));     // asked before any cinematic has played
		Run("click Continue");
		Run("wait 1");
		string first = Run("screen");
		Assert.Contains("Welcome to the school, Gladiator.", first);
		Run("click Next");
		Run("wait 0.5");
		Assert.Contains("I am Morphus.", Run("screen"));
		Run("click Skip");
		Run("wait 1");
		Assert.False(GameObject.Find("Cinematic") != null);
		Assert.Equal(1, PlayerPrefs.GetInt("cinematic_0"));
		Assert.Contains("] Lanista", Run("screen"));
	}

	[Fact]
	public void Job19_RoamAfterTheGameIsFinished()
	{
		InPalace();
		Assert.DoesNotContain("] Roam", Run("screen"));
		PlayerPrefs.SetInt("gameFinished", 1);
		Reload();
		Run("click Continue");
		string screen = Run("screen");
		Assert.Contains("] Roam", screen);
		Assert.DoesNotContain("] Lanista", screen);
		Run("click Roam");
		Assert.Equal(GameStatus.enemyCount - 1, gs.getCurrentOpponentIndex());
		Engine.RunSeconds(0.5f);
		Assert.Equal("BattleScene", SceneManager.lastRequested);
	}

	// ---- the rules the jobs rest on ----

	static void Equip(int slot)
	{
		Run("click " + Held(slot).name);
		Run("click Equip");
	}

	[Fact]
	public void Rule_PricesByKnowledgeAndLevelAndGoldNeverBelowZero()
	{
		InPalace();
		ItemData sword = Held(Give(41));                    // Short Sword, cost 30
		sword.setLevel(sword.getItem().itemLevel + 2);      // +2 levels: +20 %, down to a multiple of 5
		Assert.Equal(35, sword.getCost());
		Assert.Equal(22, Held(Give(40, false)).getCost());  // unknown gear: 75 % of 30
		Assert.Equal(50, Held(Give(2, false)).getCost());   // unknown potion: 50
		Assert.Equal(0, sword.getSellPrice() % 5);
		gs.AddGold(-100000);
		Assert.Equal(0, gs.getGold());
	}

	[Fact]
	public void Rule_EquipmentSlotsByTypeAndClass()
	{
		InPalace("Rogue");
		Run("click Gladiator");
		Equip(Give(20));                                      // helmet
		Equip(Give(112));                                     // armor
		Equip(Give(92));                                      // ring: first ring slot
		Equip(Give(93));                                      // ring: second ring slot
		Assert.Equal(new[] { 20, 112, 92, 93 }, new[] { 25, 27, 28, 29 }.Select(i => Held(i).getItem().ID));
		int shield = Give(70);
		Equip(shield);                                        // a Rogue has no shield slot
		Assert.Equal(70, Held(shield).getItem().ID);
		InPalace("Warrior");
		Run("click Gladiator");
		Equip(Give(70));
		Assert.Equal(70, Held(26).getItem().ID);
		Equip(Give(92));
		int second = Give(93);
		Equip(second);                                        // a Warrior has one ring slot: the second is refused
		Assert.Equal(92, Held(28).getItem().ID);
		Assert.Equal(93, Held(second).getItem().ID);
	}

	[Fact]
	public void Rule_StackingAndAFullBag()
	{
		InPalace();
		Assert.Equal(Give(1), Give(1));                      // potions stack in one slot
		Assert.Equal(2, BagCount(1));
		Assert.NotEqual(Give(40), Give(40));                 // gear does not
		Run("click Gladiator");
		Give(41);
		Run("click Short Sword");
		Run("click Equip");
		while (inv.getEmptyInventoryIndex() != -1)
			Give(40);
		Assert.Equal(-1, inv.addItemToInventory(41));        // full: refused with the warning
		Assert.Contains("WarningText: Inventory is full.", Run("screen"));
		Run("click OK");
		Run("click Short Sword");
		Run("click Unequip");                                // nowhere to put it: it stays worn, not on the gold slot
		Assert.Contains("WarningText: Your bag is full.", Run("screen"));
		Assert.Equal(41, Held(24).getItem().ID);             // slot 24: the weapon slot
	}

	[Fact]
	public void Rule_EnchantRepairIdentify()
	{
		InPalace();
		Run("click Gladiator");
		int sword = Give(41), armor = Give(112), unknown = Give(113, false);
		Give(Scroll("Enchant Weapon"));
		Run("click " + inv.fetchItemByID(Scroll("Enchant Weapon")).name);
		Run("click Read scroll");
		Run("click Short Sword");                             // the armed enchant goes to the next item clicked
		Assert.True(Held(sword).itemGlow.activeSelf);
		int level = Held(armor).level;
		Give(135);
		Run("click Hammer");
		Run("click Use");
		Run("click Cloth Tunic");                             // hammer: armor repaired and one level up
		Assert.Equal(level + 1, Held(armor).level);
		Assert.Equal(200f, Held(armor).getItemHp());
		Give(Scroll("Identification"));
		Run("click " + inv.fetchItemByID(Scroll("Identification")).name);
		Run("click Read scroll");
		Assert.DoesNotContain("] Short Sword", Run("screen"));   // known items are greyed out: no click
		Run("click Leather Vest");
		Assert.True(Held(unknown).getIsDiscovered());
		Give(132);
		Run("click Sharpening Stone");
		Run("click Use");
		Run("click Back");                                    // leaving cancels the armed repair: it fails
		Assert.Contains("That cannot be enchanted.", Run("screen"));
		Assert.Equal(0, BagCount(132));
		Held(sword).setLevel(Held(sword).getItem().itemLevel);   // cost 30
		int gold = gs.getGold();
		Run("click Shop");
		Run("click Sell items");
		Run("click Short Sword");
		Run("click Sell");
		Assert.Equal(gold + 10, gs.getGold());                // cost 30 at 0.3 + 0.15 for its enchantment
	}

	[Fact]
	public void Rule_LearnedSlotsLimitedByAbility()
	{
		InPalace(keepBook: true);
		string first = Run("screen").Split('\n').First(l => l.Contains("] Book: ")).Split("] ")[1];
		Run("click " + first);
		Run("click Add to library");
		Run("click Gladiator");
		Give(106);
		Run("click Tome of Salutem");
		Run("click Read book");
		string second = Run("screen").Split('\n').First(l => l.Contains("] Book: ") && !l.EndsWith(first)).Split("] ")[1];
		Run("click " + second);
		Run("click Add to library");
		Assert.Equal(1, (int)gs.ability);                    // ability 1: one learned slot beyond the base four
		Run("click Abilities");
		Run("click Library: " + first.Substring(6));
		Run("click Learn");
		Run("click Library: " + second.Substring(6));
		Run("click Learn");
		SavedAction[] saved = gs.getSavedActionList();
		Assert.True(saved[4].isLearned);
		Assert.False(saved[5].isLearned);
		Assert.NotNull(GameObject.Find("Learned: locked"));   // shown locked, and (empty) it takes no click
	}
}
