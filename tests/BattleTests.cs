// Jobs 20-27 in the scene "BattleScene", driven from the start (a new game in Gladiators, the Palace, a fight
// picked there) with the host's commands and the scene's own buttons; then the rules the battle rests on.
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BattleTests
{
	// ---- helpers ----

	static string Run(params string[] commands)
	{
		string output = "";
		foreach (string c in commands)
			output += Host.Execute(c) + "\n";
		return output;
	}

	static GameStatus Gs()
	{
		return GameObject.Find("GameStatus").GetComponent<GameStatus>();
	}

	/// <summary>A first start with no saved game: a new Warrior (or class) in Gladiators, into the Palace.</summary>
	static void NewRunInPalace(string gladiatorClass = "Warrior", int seed = 1)
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		typeof(GladiatorNamer).GetField("myName", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, string.Empty);
		Host.Start();
		Random.InitState(seed);
		Run("click Load", "wait 1", "click New game", "click " + gladiatorClass, "click Add strength", "click Add strength",
			"click Add luck", "click Apply points", "click Start game", "wait 1", "click Continue", "wait 1", "click Begin", "wait 1");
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
		Run("wait 3");
		Assert.Equal(stamina - 10, gs.currentStamina);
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
		Run("click Attack", "wait 3", "click Attack", "wait 3");
		Assert.True(gs.currentStamina < 10);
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
		Run("click Attack", "wait 3");
		float stamina = gs.currentStamina;
		Run("click Rest");
		Assert.False(gs.getPlayer().isTurn());
		Assert.True(gs.currentStamina > stamina);
	}

	[Fact]
	public void ShoutCostsStaminaAndHitsTheOpponentsNerve()
	{
		GameStatus gs = NewFight();
		UntilPlayersTurn(gs);
		float stamina = gs.currentStamina;
		Run("click Shout", "wait 1");
		Assert.Equal(stamina - 10, gs.currentStamina);
		Assert.Contains("You shout", Host.Execute("screen"));
	}

	[Fact]
	public void MagesChargeTurnsStaminaIntoMana()
	{
		GameStatus gs = NewFight("Mage");
		UntilPlayersTurn(gs);
		float stamina = gs.currentStamina;
		Run("click Charge", "wait 2");
		Assert.Equal(stamina - 20, gs.currentStamina);
		Assert.Contains("You use Charge", Host.Execute("screen"));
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
		gs.getPlayer().killOpponent();
		Run("wait 4");
		string screen = Host.Execute("screen");
		Assert.Contains("Defeated: You defeated " + gs.getEnemyName() + "!", screen);
		int goldBonus = Shown(screen, "GoldBonus: Gold: +");
		int crowdBonus = Shown(screen, "CrowdBonus: Crowd Bonus: +");
		int experience = Shown(screen, "Experience: Experience: +");
		Assert.Equal(gold + goldBonus + crowdBonus, gs.getGold());
		Assert.Equal(2, gs.getLevel());
		// Take one item (its description, Take), then the rest.
		Run("click 1");
		Assert.Contains("] Take", Host.Execute("screen"));
		Run("click Take", "click Take all");
		Assert.DoesNotContain("] Take all", Host.Execute("screen"));
		Run("click Back to the Palace", "wait 1");
		Assert.Equal("Palace", SceneManager.GetActiveScene().name);
		Assert.Equal(0, PlayerPrefs.GetInt("locked1", 1));
		Assert.Equal(2, PlayerPrefs.GetInt("level"));
		Assert.Equal(experience, PlayerPrefs.GetInt("exp"));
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
		Run("wait 8");
		string screen = Host.Execute("screen");
		Assert.Contains("Score: " + score, screen);
		Assert.Contains("Best: Best score!", screen);
		Assert.Contains("SoulGemCount: " + score / 125, screen);
		Run("click New game", "wait 1");
		Assert.Equal("Gladiators", SceneManager.GetActiveScene().name);
		Assert.Equal(0, PlayerPrefs.GetInt(GameStatus.GAME_TO_RESET));
	}
}
