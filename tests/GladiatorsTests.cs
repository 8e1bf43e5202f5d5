// Jobs 1-6 (and the services reached from the options) in the scene "Gladiators", driven through the host and the
// scene's own buttons; then the rules of the attribute points and the name that they rest on.
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

/// <summary>
/// Each fact begins a new program with FirstStart. It then drives the host with text commands
/// (click, type, wait, screen, quit) and checks the screen text, PlayerPrefs and the game status.
/// </summary>
public class GladiatorsTests
{
	// ---- helpers: a first start with no saved game, a second start of the program ----

	/// <summary>A new program: the last test's scene is torn down (it saves), the saved game wiped, Boot loaded.</summary>
	static void FirstStart()
	{
		// The engine reset comes before DeleteAll because tearing down the last scene saves.
		// Wiping afterwards, then calling Save, leaves nothing saved for the new start to find.
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		ForgetSessionName();
		Host.Start();
	}

	/// <summary>Quit and start the program again (the name held for the session goes with the old process).</summary>
	static void Restart()
	{
		// PlayerPrefs survive this restart and only the session name is cleared, so whatever the
		// facts read back after it comes from the saved prefs.
		Host.Execute("quit");
		ForgetSessionName();
		Host.Start();
	}

	static void ForgetSessionName()
	{
		// myName is a private static on GladiatorNamer, so it would outlive a scene change.
		// Setting it to an empty string by reflection acts as a new process.
		typeof(GladiatorNamer).GetField("myName", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, string.Empty);
	}

	static void NewWarriorNamedMaximus()
	{
		// Two strength points and one luck point turn the Warrior's base strength of 5 and luck of
		// 1 into 7 and 2, spending all three points. ContinueFindsTheSavedGladiator expects
		// exactly these values after the restart.
		Run("click Load", "wait 1", "click New game", "click Warrior", "click Add strength", "click Add strength",
			"click Add luck", "click Apply points", "click Change name", "type Name Maximus", "click Apply name",
			"click Start game", "wait 0.5");
	}

	// ---- one test a job ----

	[Fact]
	public void BootShowsTheMainMenu()
	{
		FirstStart();
		Run("click Load", "wait 1");
		Assert.Equal("Gladiators", SceneManager.GetActiveScene().name);
		string screen = Host.Execute("screen");
		Assert.Contains("] New game", screen);
		Assert.Contains("] Options", screen);
		// With no saved game, Continue is absent from the menu.
		Assert.DoesNotContain("] Continue", screen);
	}

	[Fact]
	public void OptionsTogglesStayOverARestart()
	{
		FirstStart();
		// Sound and music start on, so one click each stores 0; test mode starts off, so its click
		// stores 1.
		Run("click Load", "wait 1", "click Options", "click Sound", "click Music", "click Test mode");
		Assert.Equal(0, PlayerPrefs.GetInt("isSound"));
		Assert.Equal(0, PlayerPrefs.GetInt("isMusic"));
		Assert.Equal(1, PlayerPrefs.GetInt("testMode"));
		Restart();
		string screen = Run("click Load", "wait 1", "click Options", "screen");
		Assert.Contains("Test mode: on", screen);
		Assert.DoesNotContain("Sound: on", screen);
		Assert.DoesNotContain("Music: on", screen);
		// Clicking again turns sound back on and test mode off, and the Option statics follow the
		// stored values.
		Run("click Sound", "click Test mode");
		Assert.True(Option.soundOn);
		Assert.False(Option.testMode);
		Assert.Equal(0, PlayerPrefs.GetInt("testMode"));
	}

	[Fact]
	public void LanguageArrowsCycleTheLanguagesAndTheChoiceStays()
	{
		FirstStart();
		Assert.Contains("Language: English", Run("click Load", "wait 1", "click Options", "screen"));
		Assert.Contains("Language: 日本語", Run("click Next language", "screen"));
		Assert.Contains("Language: 한국어", Run("click Next language", "screen"));
		// Three steps back from 한국어 pass 日本語 and English, then wrap round to Polski.
		Assert.Contains("Language: Polski", Run("click Previous language", "click Previous language", "click Previous language", "screen"));
		Restart();
		Assert.Contains("Language: Polski", Run("click Load", "wait 1", "click Options", "screen"));
		Assert.Equal("pol", PlayerPrefs.GetString(Translator.CURRENT_LANGUAGE));
	}

	[Fact]
	public void NewGameBuildsTheGladiatorAndAsksForThePalace()
	{
		FirstStart();
		Run("click Load", "wait 1", "click New game", "click Rogue", "click Change look", "click Body 3", "click Red hair", "click Done");
		GameStatus gs = Gs();
		// Body 3 is stored as bodyID 2, and Red hair as hairColorID 1.
		Assert.Equal(2, gs.getPlayerSavedCharacter().bodyID);
		Assert.Equal(1, gs.getPlayerSavedCharacter().hairColorID);
		// Reset returns all three points and undoes the unapplied strength, leaving the Rogue's
		// base strength of 2.
		Run("click Add strength", "click Add luck", "click Add luck", "click Reset points");
		Assert.Equal(3, gs.getPointsToAllocate());
		Assert.Equal(2, gs.getStrength());
		// Three agility points over a base of 5 give 8, and the label shows it once the points are
		// applied.
		string screen = Run("click Add agility", "click Add agility", "click Add agility", "click Apply points", "screen");
		Assert.Equal(8, gs.getAgility());
		Assert.Contains("AgiValue: 8", screen);
		Assert.Contains("StaminaValue: 36", screen);
		Assert.Contains("Class: Rogue", screen);
		Run("click Change name", "type Name Maximus", "click Apply name");
		Assert.Equal("Maximus", PlayerPrefs.GetString("gname"));
		Assert.Equal("the Rogue", PlayerPrefs.GetString("gtitle"));
		// The screen is read before the wait, while the Gladiators scene is still showing. A Rogue
		// starts with 350 gold; the Warrior in ContinueFindsTheSavedGladiator starts with 400.
		screen = Run("click Start game", "screen", "wait 0.5");
		Assert.Contains("LoadGoldAmount: 350", screen);
		Assert.Equal(350, PlayerPrefs.GetInt("gold"));
		Assert.Equal(1, PlayerPrefs.GetInt("gameStarted"));
		Assert.Equal("Palace", SceneManager.lastRequested);
	}

	[Fact]
	public void ContinueFindsTheSavedGladiator()
	{
		FirstStart();
		NewWarriorNamedMaximus();
		Restart();
		string screen = Run("click Load", "wait 1", "screen");
		Assert.Contains("GladiatorName: Maximus the Warrior", screen);
		Assert.Contains("GoldAmount: 400", screen);
		GameStatus gs = Gs();
		Assert.Equal("Warrior", gs.getClass());
		Assert.Equal(7, gs.getStrength());
		Assert.Equal(2, gs.getLuck());
		Assert.Equal(0, gs.getPointsToAllocate());
		Run("click Continue", "wait 0.5");
		Assert.Equal("Palace", SceneManager.lastRequested);
	}

	[Fact]
	public void GameOverOnStartShowsTheResetScreenAndStartsAfresh()
	{
		FirstStart();
		NewWarriorNamedMaximus();
		// What a lost battle leaves behind (Player.setGameOverScreen, GameOver.OnEnable).
		Host.Execute("quit");
		PlayerPrefs.SetInt(GameStatus.GAME_TO_RESET, 1);
		PlayerPrefs.SetInt("restartGame", 1);
		PlayerPrefs.Save();
		ForgetSessionName();
		Host.Start();
		string covered = Run("click Load", "wait 1", "screen");
		Assert.Contains("Your gladiator has fallen", covered);
		Assert.DoesNotContain("] New game", covered);          // the reset screen covers the main menu
		Run("click Start afresh", "wait 1");
		Assert.Equal("Gladiators", SceneManager.lastRequested);
		Assert.Equal(0, PlayerPrefs.GetInt(GameStatus.GAME_TO_RESET));
		Assert.DoesNotContain("Your gladiator has fallen", Host.Execute("screen"));
		GameStatus gs = Gs();
		// Starting afresh keeps the name but clears the title and the started flag, and gives back
		// the three starting points.
		Assert.Equal(3, gs.getPointsToAllocate());
		Assert.Equal(0, PlayerPrefs.GetInt("gameStarted"));
		Assert.Equal("Maximus", PlayerPrefs.GetString("gname"));
		Assert.False(PlayerPrefs.HasKey("gtitle"));
	}

	[Fact]
	public void OptionServicesAnswerAsServicesThatAreNotThere()
	{
		FirstStart();
		Run("click Load", "wait 1", "click Options");
		// With no store present, the donation ends on the error screen instead of in a purchase.
		string error = Run("click Donate 1", "screen");
		Assert.Contains("The purchase could not be completed.", error);
		Assert.DoesNotContain("] Donate 1", error);            // the error screen covers the options
		Assert.DoesNotContain("could not be completed", Run("click OK", "screen"));
		// These services change neither the gem count nor the signed-in flag.
		Run("click Google Play", "click Achievements", "click Leaderboard", "click Invite a friend", "wait 0.5");
		Assert.Equal(0, Option.getGemCount());
		Assert.Equal(0, PlayerPrefs.GetInt("isSignedIn"));
		Assert.DoesNotContain("signed in", Host.Execute("screen"));
		// After the wait, rating pays 25 gems, records gameRated and hides the Rate button.
		Run("click Rate", "wait 2.5");
		Assert.Equal(25, Option.getGemCount());
		Assert.Equal(1, PlayerPrefs.GetInt("gameRated"));
		Assert.DoesNotContain("] Rate", Host.Execute("screen"));
		// Only a test's own completed purchase pays: the second donation's gems, and no more ads.
		Assert.True(UnityEngine.Purchasing.StoreStandIn.CompletePurchase(Purchaser.kProductIDConsumable_1));
		// The completed purchase adds 100 gems on top of the 25 from rating, giving 125, and turns
		// ads off.
		Assert.Equal(125, Option.getGemCount());
		Assert.False(Option.adsOn);
	}

	// ---- the rules the jobs rest on ----

	[Fact]
	public void PointsCannotGoPastWhatIsLeftToAllocate()
	{
		FirstStart();
		Run("click Load", "wait 1", "click New game", "click Warrior");
		GameStatus gs = Gs();
		// Five calls with only three points: the last two change nothing, so strength goes from 5
		// to 8 and the Add strength button disappears.
		for (int i = 0; i < 5; i++)
			gs.addPoint("strength");
		Assert.Equal(0, gs.getPointsToAllocate());
		Assert.Equal(8, gs.getStrength());
		Assert.DoesNotContain("] Add strength", Host.Execute("screen"));
	}

	[Fact]
	public void ResetReturnsOnlyThePointsNotYetApplied()
	{
		FirstStart();
		Run("click Load", "wait 1", "click New game", "click Mage");
		GameStatus gs = Gs();
		gs.addPoint("intellect");
		gs.applyAttribute();
		gs.addPoint("luck");
		// Intellect was already applied, so only the pending luck point comes back. The second
		// reset finds nothing pending, leaving 2 points, intellect 6 and luck 2.
		gs.resetAttributes();
		gs.resetAttributes();
		Assert.Equal(2, gs.getPointsToAllocate());
		Assert.Equal(6, gs.getIntellect());
		Assert.Equal(2, gs.getLuck());
	}

	[Fact]
	public void AnEmptyNameStaysGladiator()
	{
		FirstStart();
		// "type Name" with no text submits an empty name, which keeps the default Gladiator in
		// prefs, in the namer and on screen.
		string screen = Run("click Load", "wait 1", "click New game", "click Warrior", "click Change name", "type Name", "click Apply name", "screen");
		Assert.Equal("Gladiator", PlayerPrefs.GetString("gname"));
		Assert.Equal("Gladiator", GladiatorNamer.getName());
		Assert.Contains("CharacterName: Gladiator", screen);
	}
}
