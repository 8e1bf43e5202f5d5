// Jobs 20-27 in the scene "BattleScene", driven from the start (a new game in Gladiators, the Palace, a fight
// picked there) with the host's commands and the scene's own buttons; then the rules the battle rests on.
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class BattleTests
{
	// ---- helpers ----

	/// <summary>A first start with no saved game: a new Warrior (or class) in Gladiators, into the Palace.</summary>
	static void NewRunInPalace(string gladiatorClass = "Warrior", int seed = 1, bool keepBook = false)
	{
		Engine.Reset();
		System.Array.Clear(Option.savedItems); // a fresh program owns no gem items
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		typeof(GladiatorNamer).GetField("myName", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, string.Empty);
		Host.Start();
		Random.InitState(seed);
		Run("click Load", "wait 1", "click New game", "click " + gladiatorClass, "click Add strength", "click Add strength",
			"click Add luck", "click Apply points", "click Start game", "wait 1", "click Continue", "wait 1", "click Begin", "wait 1");
		if (!keepBook)
			Run("click 1", "click Close book");               // the starting book covers the palace until closed
		Assert.Equal("Palace", SceneManager.GetActiveScene().name);
	}

	/// <summary>The Lanista's first chapter, its first enemy: the fight starts.</summary>
	static GameStatus FightFirstEnemy(int seed = 1)
	{
		Run("click Lanista", "wait 0.5", "click Chapter I", "wait 0.5", "screen");
		Random.InitState(seed);
		Run("click 1", "wait 1.5");
		Assert.Equal("BattleScene", SceneManager.GetActiveScene().name);
		return Gs();
	}

	static GameStatus NewFight(string gladiatorClass = "Warrior", int seed = 1)
	{
		NewRunInPalace(gladiatorClass, seed);
		return FightFirstEnemy(seed);
	}

	/// <summary>A new run, then a fight with enemy i as the Lanista's slot starts it.</summary>
	static GameStatus NewFightWith(int enemy)
	{
		NewRunInPalace();
		Gs().startFightWith(enemy);
		Run("wait 1.5");
		return Gs();
	}

	/// <summary>Back in the Palace: the day card, trophy pop-ups and cinematics are closed until the main menu shows.</summary>
	static void ToPalaceMainMenu()
	{
		for (int i = 0; i < 20; i++)
		{
			string screen = Host.Execute("screen");
			if (screen.Contains("] Lanista"))
				return;
			foreach (string button in new[] { "OK", "Continue", "Skip" })
				if (screen.Contains("] " + button))
				{
					Run("click " + button);
					break;
				}
			Run("wait 1");
		}
		Assert.Contains("] Lanista", Host.Execute("screen"));
	}

	/// <summary>Waits until it is the player's turn again (the opponent's turn runs by itself).</summary>
	static void UntilPlayersTurn(GameStatus gs)
	{
		for (int i = 0; i < 60 && !gs.getPlayer().isTurn(); i++)
			Host.Execute("wait 0.5");
		Assert.True(gs.getPlayer().isTurn());
	}

	static float Cost(GameStatus gs, string action)
	{
		return gs.getAction(action).getStaminaCost();
	}

	/// <summary>The number after label on the screen.</summary>
	static int Shown(string screen, string label)
	{
		int at = screen.IndexOf(label);
		Assert.True(at >= 0, label + " not on screen");
		string rest = screen.Substring(at + label.Length);
		int end = 0;
		while (end < rest.Length && char.IsDigit(rest[end]))
			end++;
		return int.Parse(rest.Substring(0, end));
	}

	// ---- one test a job ----

	[Fact]
	public void FightStartsInTheChaptersArenaWithTheLearnedActions()
	{
		GameStatus gs = NewFight();
		Assert.NotNull(GameObject.Find("SceneCamera1(Clone)"));
		string screen = Host.Execute("screen");
		Assert.Contains("] Attack", screen);
		Assert.Contains("] Block", screen);
		Assert.Contains("] Shout", screen);
		Assert.Contains("] Rest", screen);
		Assert.Contains("EnemyName: " + gs.currentEnemy.enemyName, screen);
		Assert.Equal(0, gs.getCurrentOpponentIndex());
		// The first turn went by the roll: the player's turn now either way (the opponent's first turn has run).
		UntilPlayersTurn(gs);
	}

	[Fact]
	public void AttackWalksHitsThroughTheTriggerAndCostsStamina()
	{
		GameStatus gs = NewFight();
		UntilPlayersTurn(gs);
		float stamina = gs.currentStamina;
		float enemyHP = gs.currentEnemy.currentHP;
		Run("click Attack", "wait 0.5");
		Assert.True(gs.getPlayer().isMoving());
		Assert.DoesNotContain("] Attack", Host.Execute("screen")); // the dim block covers the buttons meanwhile
		Run("wait 4");
		Assert.Equal(stamina - Cost(gs, "attack_normal"), gs.currentStamina);
		Assert.True(gs.currentEnemy.currentHP < enemyHP || Host.Execute("screen").Contains("MISS") || Host.Execute("screen").Contains("EVADE"));
		// An attack does not pass the turn.
		Assert.True(gs.getPlayer().isTurn());
	}

	[Fact]
	public void HoldingAnActionShowsItsDescriptionAndUnaffordableOnesAreDisabled()
	{
		GameStatus gs = NewFight();
		UntilPlayersTurn(gs);
		Run("press Attack", "wait 0.3");
		Assert.Contains("Title: Attack", Host.Execute("screen"));
		Run("release Attack");
		Assert.DoesNotContain("Title: Attack", Host.Execute("screen"));
		for (int i = 0; i < 10 && Host.Execute("screen").Contains("] Attack"); i++)
			Run("click Attack", "wait 4");
		Assert.True(gs.currentStamina < Cost(gs, "attack_normal"));
		string screen = Host.Execute("screen");
		Assert.DoesNotContain("] Attack", screen);
		Assert.Contains("] Rest", screen);
	}

	[Fact]
	public void BlockEndsTheTurnAndTheOpponentTakesItsTurn()
	{
		GameStatus gs = NewFight();
		UntilPlayersTurn(gs);
		int turns = gs.getPlayer().getTurnCount();
		Run("click Block");
		Assert.False(gs.getPlayer().isTurn());
		Assert.True(gs.getOpp().turn);
		UntilPlayersTurn(gs);
		Assert.Equal(turns + 1, gs.getPlayer().getTurnCount());
		Assert.Contains(gs.currentEnemy.enemyName, Host.Execute("screen"));
	}

	[Fact]
	public void RestRecoversStaminaAndEndsTheTurn()
	{
		GameStatus gs = NewFight();
		UntilPlayersTurn(gs);
		Run("click Attack", "wait 4");
		float stamina = gs.currentStamina;
		Run("click Rest");
		Assert.False(gs.getPlayer().isTurn());
		Assert.True(gs.currentStamina > stamina);
	}

	[Fact]
	public void ShoutIsUsedOncePerFightAndChargeTurnsStaminaIntoMana()
	{
		GameStatus gs = NewFight();
		UntilPlayersTurn(gs);
		float stamina = gs.currentStamina;
		Run("click Shout", "wait 1");
		Assert.Equal(stamina - Cost(gs, "shout"), gs.currentStamina);
		Assert.Contains("You shout", Host.Execute("screen"));
		UntilPlayersTurn(gs);
		Assert.DoesNotContain("] Shout", Host.Execute("screen"));    // its button stays locked

		gs = NewFight("Mage");
		UntilPlayersTurn(gs);
		stamina = gs.currentStamina;
		gs.updateMana(-gs.currentMana);
		Run("click Charge", "wait 2");
		Assert.Equal(stamina - Cost(gs, "charge"), gs.currentStamina);
		Assert.Equal((int)(Cost(gs, "charge") * (1f + gs.getIntellect() / 100f)), gs.currentMana);
	}

	[Fact]
	public void ALearnedSpellFliesAtTheOpponentAsAMissile()
	{
		NewRunInPalace("Mage", keepBook: true);
		// The first book (seed 1) holds Slash: into the library, learned, then a fight.
		Run("click Book: Slash", "click Add to library", "wait 1", "click Abilities", "wait 0.5", "click Library: Slash",
			"click Learn", "click Back", "wait 0.5");
		ToPalaceMainMenu();
		GameStatus gs = FightFirstEnemy();
		UntilPlayersTurn(gs);
		float enemyHP = gs.currentEnemy.currentHP;
		float stamina = gs.currentStamina;
		Run("click Slash");
		Assert.Single(Missile.missileList);
		Run("wait 1");
		Assert.Empty(Missile.missileList);
		Assert.Equal(stamina - Cost(gs, "slash"), gs.currentStamina);
		Assert.True(gs.currentEnemy.currentHP < enemyHP);
		Assert.Contains("You use Slash.", Host.Execute("screen"));
	}

	[Fact]
	public void AChargedSpellChargesForATurnAndLandsAtTheStartOfTheNext()
	{
		NewRunInPalace("Mage", 2, true);
		// The first book (seed 2) holds Thunder Ball, whose charging time is one turn.
		Run("click Book: Thunder Ball", "click Add to library", "wait 1", "click Abilities", "wait 0.5",
			"click Library: Thunder Ball", "click Learn", "click Back", "wait 0.5");
		ToPalaceMainMenu();
		GameStatus gs = FightFirstEnemy();
		UntilPlayersTurn(gs);
		Animator sprite = gs.getPlayer().spriteTransform.GetComponent<Animator>();
		float mana = gs.currentMana;
		Run("click Thunder Ball");
		// Charging: the mana is paid, nothing flies yet, the turn passes.
		Assert.Equal(mana - gs.getAction("thunderball").getManaCost(), gs.currentMana);
		Assert.Empty(Missile.missileList);
		Assert.True(sprite.GetBool("isCharging"));
		Assert.False(gs.getPlayer().isTurn());
		Assert.Contains("Charging!", Host.Execute("screen"));
		UntilPlayersTurn(gs);
		// The next turn opens with the charged spell: it flies, unpaid, and the turn is the player's.
		Assert.Single(Missile.missileList);
		Assert.False(sprite.GetBool("isCharging"));
		Assert.Equal(mana - gs.getAction("thunderball").getManaCost(), gs.currentMana);
		Run("wait 1.5");
		Assert.Contains("] Attack", Host.Execute("screen"));
		Assert.True(gs.getPlayer().isTurn());
	}

	[Fact]
	public void EscapeSucceedsBackToThePalace()
	{
		GameStatus gs = NewFight();
		UntilPlayersTurn(gs);
		Random.InitState(1); // the roll 24 < 70 + luck 2 + agility 3
		Run("click Escape", "wait 1");
		Assert.Equal("Palace", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void EscapeFailsAndEndsTheTurn()
	{
		GameStatus gs = NewFight();
		UntilPlayersTurn(gs);
		Random.InitState(4); // the roll 81 >= 75
		Run("click Escape");
		Assert.Equal("BattleScene", SceneManager.GetActiveScene().name);
		Assert.False(gs.getPlayer().isTurn());
		Assert.Contains("You could not get away!", Host.Execute("screen"));
	}

	[Fact]
	public void WinCountsTheLootLevelsUpAndUnlocksTheNextOpponent()
	{
		GameStatus gs = NewFight();
		UntilPlayersTurn(gs);
		int gold = gs.getGold();
		Assert.Equal(1, PlayerPrefs.GetInt("locked2"));
		gs.getPlayer().killOpponent();
		// The gold counts up step by step (10 or more a frame) until the loot shows.
		System.Collections.Generic.List<int> counted = new System.Collections.Generic.List<int>();
		string screen = "";
		for (int i = 0; i < 200 && !screen.Contains("] Take all"); i++)
		{
			screen = Run("wait 0.02", "screen");
			if (screen.Contains("GoldBonus: Gold: +"))
				counted.Add(Shown(screen, "GoldBonus: Gold: +"));
		}
		Assert.Contains("Defeated: You defeated " + gs.getEnemyName() + "!", screen);
		int goldBonus = Shown(screen, "GoldBonus: Gold: +");
		Assert.Contains(counted, g => g > 0 && g < goldBonus);
		int crowdBonus = Shown(screen, "CrowdBonus: Crowd Bonus: +");
		int experience = Shown(screen, "Experience: Experience: +");
		Assert.Equal(gold + goldBonus + crowdBonus, gs.getGold());
		Assert.Equal(2, gs.getLevel());
		// Take one item (its description, Take), then the rest.
		Run("click 1");
		Assert.Contains("] Take\n", Host.Execute("screen") + "\n");
		Run("click Take", "click Take all");
		Assert.DoesNotContain("] Take all", Host.Execute("screen"));
		Run("click Back to the Palace", "wait 1");
		Assert.Equal("Palace", SceneManager.GetActiveScene().name);
		Assert.Equal(0, PlayerPrefs.GetInt("locked2", 1)); // enemy 1 (slot 0 is the player)
		Assert.Equal(2, PlayerPrefs.GetInt("level"));
		Assert.Equal(experience, PlayerPrefs.GetInt("exp"));
	}

	[Fact]
	public void LootOfALevelNineEnemyComesFromTheSecondTier()
	{
		GameStatus gs = NewFightWith(11);         // chapter II's third enemy (as its slot starts it)
		Assert.Equal(9, gs.currentEnemy.level);           // chapter I has 9 enemies: level 9 is the second tier's first
		UntilPlayersTurn(gs);
		Random.InitState(2);                              // a loot with a staff
		gs.getPlayer().killOpponent();
		Run("wait 4");
		Transform loot = gs.lootShop.transform;
		int[] ids = new int[loot.childCount];
		for (int i = 0; i < ids.Length; i++)
			ids[i] = loot.GetChild(i).childCount > 0 ? loot.GetChild(i).GetChild(0).GetComponent<ItemData>().getItem().ID : -1;
		Assert.Contains(ids, id => System.Array.IndexOf(Inventory.staffID[1], id) >= 0);
	}

	[Fact]
	public void LoseShowsScoreBestAndGemsThenANewGame()
	{
		GameStatus gs = NewFight();
		UntilPlayersTurn(gs);
		gs.getPlayer().killOpponent();
		Run("wait 4", "click Take all", "click Back to the Palace", "wait 1");
		ToPalaceMainMenu();
		gs = FightFirstEnemy();
		int gems = Option.getGemCount();
		gs.getOpp().killOpponent();
		Run("wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt(GameStatus.GAME_TO_RESET));
		int score = Trophy.getGameScore();
		Assert.True(score >= 125);
		Assert.Equal(gems + score / 125, Option.getGemCount());
		// With ads on, after a first game, the game-over screen asks for an ad (job 29): none is ready, so it goes on
		// to New game and gives nothing beyond the soul gems.
		Assert.True(Option.adsOn && Trophy.getGameCount() >= 1);
		Assert.DoesNotContain("exception", Run("wait 8"));
		Assert.Equal(gems + score / 125, Option.getGemCount());
		string screen = Host.Execute("screen");
		Assert.Contains("Score: " + score, screen);
		Assert.Contains("Best: Best score!", screen);
		Assert.Contains("SoulGemCount: " + score / 125, screen);
		Run("click New game", "wait 1");
		Assert.Equal("Gladiators", SceneManager.GetActiveScene().name);
		Assert.Equal(0, PlayerPrefs.GetInt(GameStatus.GAME_TO_RESET));
	}

	[Fact]
	public void LoseWithASmallScoreCountsItUpToTheEnd()
	{
		// A sold hammer's 20 gold make the whole score; the count-up must still reach it.
		NewRunInPalace();
		Run("click Shop", "wait 1", "click Hammer", "click Buy", "click Sell items", "click Hammer", "click Sell",
			"click Back", "wait 1");
		ToPalaceMainMenu();
		int score = Trophy.getGameScore();
		Assert.InRange(score, 1, 99);
		GameStatus gs = FightFirstEnemy();
		gs.getOpp().killOpponent();
		Run("wait 4");
		string screen = Host.Execute("screen");
		Assert.Contains("Score: " + score, screen);
		Assert.Contains("] New game", screen);
	}

	[Fact]
	public void ThrowEatAndEquipInBattle()
	{
		NewRunInPalace();
		Run("click Shop", "wait 1", "click Throwing Stone", "click Buy", "click Cheese", "click Buy", "click Leather Cap", "click Buy",
			"click Pot Helm", "click Buy", "click Back", "wait 1");
		ToPalaceMainMenu();
		GameStatus gs = FightFirstEnemy();
		UntilPlayersTurn(gs);
		float stamina = gs.currentStamina;
		Run("click Bag", "click Throwing Stone", "click Throw", "wait 2");
		Assert.Contains("You throw Throwing Stone", Host.Execute("screen"));
		Assert.True(gs.currentStamina < stamina);
		Assert.Contains("] Attack", Host.Execute("screen"));
		int hunger = gs.getHunger();
		Run("click Bag", "click Cheese", "click Eat");
		Assert.False(gs.getPlayer().isTurn());
		Assert.True(gs.getHunger() < hunger);
		UntilPlayersTurn(gs);
		float armor = gs.armor;
		// The cap was put on when bought; the helm goes on in battle in its place.
		Run("click Bag", "click Pot Helm", "click Equip");
		Assert.False(gs.getPlayer().isTurn());
		Assert.True(gs.armor > armor);
	}

	/// <summary>Closes the cinematics (Skip) until none is on screen.</summary>
	static void SkipCinematics()
	{
		for (int i = 0; i < 12; i++)
		{
			if (Host.Execute("screen").Contains("] Skip"))
				Run("click Skip");
			Run("wait 1");
		}
	}

	[Fact]
	public void BossFightOpensWithItsDialogAndEndsWithItsMovieAndTheNextChapter()
	{
		GameStatus gs = NewFightWith(GameStatus.bossID[0]); // what the Lanista's boss slot calls once the chapter is done
		Assert.True(gs.getOpp().isBoss);
		Run("wait 3");
		Assert.Contains("BubbleRightText: ", Host.Execute("screen"));
		SkipCinematics();
		UntilPlayersTurn(gs);
		Assert.Equal(1, PlayerPrefs.GetInt("locked" + (GameStatus.chapterCount[0] + 1)));
		gs.getPlayer().killOpponent();
		Run("wait 2");
		Assert.Contains("] Skip", Host.Execute("screen"));
		Run("click Skip", "wait 1");
		Assert.Contains("Defeated: You defeated", Host.Execute("screen"));
		Run("wait 3", "click Back to the Palace", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("unlockedChap1"));
		Assert.Equal(0, PlayerPrefs.GetInt("locked" + (GameStatus.chapterCount[0] + 1), 1)); // chapter 2's first enemy
	}

	[Fact]
	public void EachSpriteOfABossComesToTheFrontOnItsTurn()
	{
		GameStatus gs = NewFightWith(GameStatus.bossID[0]);
		// A boss of two sprite parts, as its prefab would hold them.
		Boss boss = GameObject.Find("BossGladiator(Clone)").GetComponent<Boss>();
		SpriteRenderer body = boss.transform.GetChild(0).GetComponent<SpriteRenderer>();
		SpriteRenderer arm = Build.Add<SpriteRenderer>(Build.Obj("Arm", boss.transform));
		boss.initiate(gs.getCurrentOpponentIndex());
		gs.bringToFront(false);
		Assert.Equal("GladiatorFront", body.sortingLayerName);
		Assert.Equal("GladiatorFront", arm.sortingLayerName);
		gs.bringToFront(true);
		Assert.Equal("Gladiator", arm.sortingLayerName);
	}

	[Fact]
	public void TheSecondBossAtLowHealthAlwaysUsesItsUltimate()
	{
		GameStatus gs = NewFightWith(GameStatus.bossID[1]);
		SkipCinematics();
		Animator sprite = gs.getOpp().spriteTransform.GetComponent<Animator>();
		for (int turn = 0; turn < 8; turn++)
		{
			UntilPlayersTurn(gs);
			Assert.False(sprite.GetBool("Charging"));
			gs.currentEnemy.currentHP = gs.currentEnemy.HP * 0.3f;
			gs.health = 100000; // the player outlasts the ultimates
			gs.updateHealth(100000);
			Run("click Block");
		}
	}

	[Fact]
	public void TheThirdBossChargesAndTransformsIntoItsSecondForm()
	{
		GameStatus gs = NewFightWith(GameStatus.bossID[2]);
		Assert.Equal(2, gs.getBossFace());
		for (int i = 0; i < 40 && gs.getBossFace() != 3; i++)
		{
			string screen = Host.Execute("screen");
			if (screen.Contains("] Skip"))
				Run("click Skip");
			else if (screen.Contains("] Block"))
				Run("click Block");
			Run("wait 1");
		}
		Assert.Equal(3, gs.getBossFace());
		Assert.StartsWith("BossTankB", gs.getOpp().spriteTransform.name); // the second form's prefab (bossPrefab3)
	}

	[Fact]
	public void TheFinalBossTransformsAndItsDefeatShowsTheGameFinishedScreen()
	{
		GameStatus gs = NewFightWith(GameStatus.bossID[4]);
		SkipCinematics();
		Assert.Equal("EnemyName: Demonus the Game Master", Host.Execute("screen").Split('\n')[4]);
		gs.getPlayer().killOpponent();
		Run("wait 0.7");
		Assert.Equal(14, gs.getBossFace());
		Assert.True(gs.getOpp().isPlayerAlive());
		gs.getPlayer().killOpponent();
		Run("wait 2", "click Skip", "wait 30");
		Assert.Equal(1, PlayerPrefs.GetInt("gameFinished"));
		string screen = Host.Execute("screen");
		Assert.Contains("EndText: ", screen);
		Assert.Contains("] To the Palace", screen);
	}

	// ---- the rules the battle rests on ----

	/// <summary>Damage the player takes from `damage` points of the given kind, at full health.</summary>
	static int Taken(GameStatus gs, int damage, int isMagic)
	{
		gs.updateHealth(1000);
		float before = gs.currentHealth;
		gs.getPlayer().applyDamage(damage, "red", "hit", isMagic);
		return (int)(before - gs.currentHealth);
	}

	[Fact]
	public void ArmourReducesPhysicalDamageMagicArmourSpellsAndBlockingHalves()
	{
		GameStatus gs = NewFight();
		UntilPlayersTurn(gs);
		gs.armor = 0;
		Assert.Equal(100, Taken(gs, 100, 0));
		gs.armor = 100;
		Assert.Equal(33, Taken(gs, 100, 0));  // 0.00003x^2 - 0.0097x + 1.0097 up to 134
		gs.armor = 200;
		Assert.Equal(23, Taken(gs, 100, 0));  // 1 - 0.05x / (1 + 0.06x) above
		Assert.Equal(100, Taken(gs, 100, 2)); // armour-piercing (the rogue's bonus)
		gs.magicArmor = 50;
		Assert.Equal(15, Taken(gs, 30, 1));   // 1 - 0.04x / (1 + 0.06x)
		gs.armor = 0;
		Run("click Block");
		Assert.Equal(20, Taken(gs, 40, 0));   // halved before armour while blocking
	}

	[Fact]
	public void CriticalHitsAndEvasionRollAgainstTheirChancesEvasionCappedAt65()
	{
		GameStatus gs = NewFight();
		UntilPlayersTurn(gs);
		gs.chanceToCrit = 30;
		Random.InitState(1); // roll 24
		Assert.True(gs.getPlayer().isCritical());
		Random.InitState(0); // roll 72
		Assert.False(gs.getPlayer().isCritical());
		gs.chanceToEvade = 100;
		Random.InitState(0); // 72 > the cap of 65
		Assert.False(gs.getPlayer().isEvade());
		Random.InitState(1);
		Assert.True(gs.getPlayer().isEvade());
	}

	[Fact]
	public void AnActionThatCannotBePaidIsRefused()
	{
		GameStatus gs = NewFight("Mage");
		UntilPlayersTurn(gs);
		gs.currentStamina = Cost(gs, "attack_normal") - 1;
		gs.getPlayer().attack();
		Assert.Equal(Cost(gs, "attack_normal") - 1, gs.currentStamina);
		Assert.False(gs.getPlayer().isMoving());
		Assert.Contains("Need stamina!", Host.Execute("screen"));
		gs.currentStamina = 24;
		gs.currentMana = 0;
		gs.getPlayer().cast(1f, "fireball", gs.getActionId("fireball"), false);
		Assert.Equal(24, gs.currentStamina);
		Assert.Contains("Need Mana!", Host.Execute("screen"));
	}

	[Fact]
	public void AnEffectTicksAtTheStartOfEachTurnAndEndsAfterItsTurns()
	{
		GameStatus gs = NewFight();
		UntilPlayersTurn(gs);
		Player player = gs.getPlayer();
		gs.magicArmor = 0; // the bleeding is magic damage
		player.setEffect("pierce", 1);
		Assert.True(player.hasEffect("pierce"));
		Run("click Block");
		UntilPlayersTurn(gs);
		// Bleeding took 5% of the maximum health at the turn's start, then its one turn was over.
		Assert.Contains("You take " + (int)(gs.health * 0.05f) + " damage.", Host.Execute("screen"));
		Assert.False(player.hasEffect("pierce"));
	}

	[Fact]
	public void AnOpponentKilledByItsBleedingDiesOnce()
	{
		GameStatus gs = NewFight();
		UntilPlayersTurn(gs);
		int turns = gs.getPlayer().getTurnCount();
		gs.currentEnemy.chanceToResist = 0;
		gs.currentEnemy.luck = 0;
		gs.getOpp().setEffect("pierce", 2);
		gs.currentEnemy.currentHP = 1; // the bleeding at the start of its turn kills it
		Run("click Block", "wait 1");
		Assert.False(gs.getOpp().isPlayerAlive());
		// Its death ended its turn once: the player's turn began once.
		Assert.Equal(turns + 1, gs.getPlayer().getTurnCount());
	}

	[Fact]
	public void ALandedStunOrFreezeCostsTheOpponentItsNextTurn()
	{
		foreach (string spell in new[] { "bash", "frostball" })
		{
			GameStatus gs = NewFight("Mage");
			UntilPlayersTurn(gs);
			gs.getAction(spell).chance = 100; // the roll lands and is not resisted
			gs.currentEnemy.chanceToResist = 0;
			gs.currentEnemy.luck = 0;
			gs.getPlayer().cast(1f, spell, gs.getActionId(spell), false);
			Run("wait 1.5", "click Block");
			UntilPlayersTurn(gs);
			// The opponent's turn went by without a strike: a stunned one adds nothing after the block, a frozen one rests.
			string screen = Host.Execute("screen");
			string lastLine = screen.Substring(screen.IndexOf("History: ")).Split('\n')[0];
			Assert.Equal(gs.health, gs.currentHealth);
			Assert.Contains(spell == "bash" ? "You rest." : gs.currentEnemy.enemyName + " rests.", lastLine);
		}
	}

	[Fact]
	public void TheOpponentRanksItsActionsByPriority()
	{
		GameStatus gs = NewFight();
		Enemy enemy = gs.currentEnemy;
		AvailableAction attack = new AvailableAction(0, 0, new Action(gs.getActionByID(0), enemy), enemy, gs.getOpp());
		AvailableAction block = new AvailableAction(1, 1, new Action(gs.getActionByID(1), enemy), enemy, gs.getOpp());
		enemy.currentHP = enemy.HP;
		Assert.True(attack.initialize());
		Assert.False(block.initialize()); // healing or blocking is not wanted at full health
		Assert.Equal(150, attack.getPriority());
		enemy.currentHP = enemy.HP * 0.4f;
		Assert.True(block.initialize());
		System.Collections.Generic.List<AvailableAction> list = new System.Collections.Generic.List<AvailableAction> { attack, block };
		list.Sort();
		Assert.Same(block, list[0]); // 200 at or below half health, above the attack's 150
		block.cast();
		Assert.False(block.initialize()); // used this turn
	}

	[Fact]
	public void TheOpponentTakesItsTurnsWithOnlyOneActionUsable()
	{
		// At full health only its attack is usable; a roll for the second-ranked action must still pick it.
		GameStatus gs = NewFight();
		string output = "";
		for (int turn = 0; turn < 12; turn++)
		{
			for (int i = 0; i < 60 && !gs.getPlayer().isTurn(); i++)
				output += Run("wait 0.5");
			output += Run(turn % 2 == 0 ? "click Block" : "click Rest");
		}
		Assert.DoesNotContain("exception", output);
	}

	[Fact]
	public void FightMusicFollowsTheOpponentsChapter()
	{
		NewRunInPalace();
		GameStatus gs = FightFirstEnemy();
		Assert.Equal("MusicGladiators", gs.currentMusicSource.clip.name);
		gs = NewFightWith(GameStatus.chapterCount[0] + GameStatus.chapterCount[1] + GameStatus.chapterCount[2]);
		Assert.Equal("MusicBoss0", gs.currentMusicSource.clip.name); // from the fourth chapter on
	}
}
