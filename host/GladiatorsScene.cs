// Scene setup for the scene "Gladiators" (what Unity's scene file would create): the GameStatus (outside battle and
// palace), the Translator, the Canvas with its MenuManager and menus (main menu, class choice, character creation,
// look, naming, options, load screen), the game-over reset screen, the options' services (purchases, sign-in, rating,
// invites) and the buttons wired to the game's handlers, as the scene's buttons are.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GladiatorsScene
{
	public static void Register()
	{
		// Instantiated by GameStatus.createPointAnimation when a point is added (also registered by the Palace setup).
		Resources.RegisterPrefab("Misc/PointAddedAnimation", () => Build.Obj("PointAddedAnimation"));
		SceneManager.RegisterScene("Gladiators", BuildScene);
	}

	// Objects several parts of the setup refer to.
	static GameStatus gs;
	static MenuManager menus;
	static Translator translator;
	static System.Collections.Generic.List<Text> labels;

	static void BuildScene()
	{
		labels = new System.Collections.Generic.List<Text>();

		// ---- the game's own singletons ----
		GameObject translatorObj = Build.Obj("Translator");
		translatorObj.tag = "Translator";
		translator = Build.Add<Translator>(translatorObj);

		GameObject gsObj = Build.Obj("GameStatus");
		gsObj.tag = "GameStatus";
		gs = Build.Add<GameStatus>(gsObj);
		gs.scene = "Gladiators";
		gs.translator = translator;
		gs.currentMusicSource = Build.Add<AudioSource>(gsObj);
		gs.clickAudioSource = Build.Add<AudioSource>(Build.Obj("ClickSound", gsObj.transform));
		// Arrays the inspector leaves empty (Unity serializes them as empty, never null).
		gs.chapter = new Transform[0];

		gs.backgroundScroller = Build.Add<scroll>(Build.Obj("Background"));

		// ---- the UI root ----
		GameObject canvasObj = Build.Obj("Canvas");
		canvasObj.tag = "MainCanvas";
		Build.Add<Canvas>(canvasObj);
		Build.Add<CanvasScaler>(canvasObj);
		menus = Build.Add<MenuManager>(canvasObj);
		Transform canvas = canvasObj.transform;
		gs.Canvas = canvas;

		Menu mainMenu = MenuObj("MainMenu", canvas, true);
		Menu classMenu = MenuObj("ClassMenu", canvas, false);
		Menu characterMenu = MenuObj("CharacterMenu", canvas, false);
		Menu lookMenu = MenuObj("LookMenu", canvas, false);
		Menu nameMenu = MenuObj("NameMenu", canvas, false);
		Menu optionsMenu = MenuObj("OptionsMenu", canvas, false);
		Menu loadMenu = MenuObj("LoadScreen", canvas, false);
		menus.mainMenu = mainMenu;
		menus.currentMenu = mainMenu;

		// ---- the load screen: LoadScreen on the menu's object, on to the Palace ----
		LoadScreen load = Build.Add<LoadScreen>(loadMenu.gameObject);
		load.gameStatus = gs;
		load.sceneToLoad = "Palace";
		load.loadingSlider = Build.Add<Slider>(Build.Obj("Loading", loadMenu.transform));
		load.GladiatorSpecsObject = Build.Obj("GladiatorSpecs", loadMenu.transform);
		Text loadName = Build.Text("LoadGladiatorName", load.GladiatorSpecsObject.transform);
		GoldDisplay("LoadGold", load.GladiatorSpecsObject.transform);
		load.QuoteObject = Build.Obj("Quote", loadMenu.transform, false);
		load.quoteText = Build.Text("QuoteText", load.QuoteObject.transform);
		gs.loadScreen = loadMenu;

		// ---- the main menu: the saved run (shown by MenuManager.setNewGame), new game, options ----
		Transform main = mainMenu.transform;
		Build.Text("Title", main, "Gladiators");
		GameObject saved = Build.Obj("SavedGladiator", main, false);
		menus.continueButton = saved;
		gs.characterBuilderPlayerImage = SharedPrefabs.CharacterImage("GladiatorPortrait", saved.transform, gs, true, null);
		Text mainName = Build.Text("GladiatorName", saved.transform);
		GoldDisplay("Gold", saved.transform);
		Button continueButton = Build.Button("Continue", saved.transform, menus, "ShowMenu", loadMenu);
		continueButton.onClick.AddCall(load, "loadScene");
		Build.Button("New game", main, menus, "ShowMenu", classMenu);
		Build.Button("Options", main, menus, "ShowMenu", optionsMenu);

		// ---- the class choice ----
		Transform classes = classMenu.transform;
		Label("Choose your class", classes);
		foreach (string playerClass in new string[] { "Warrior", "Rogue", "Mage" })
		{
			Button b = Build.Button(playerClass, classes, gs, "setClass", playerClass);
			b.onClick.AddCall(menus, "ShowMenu", characterMenu);
		}
		Build.Button("Back", classes, menus, "ShowMenu", mainMenu);

		// ---- character creation: look, attribute points, name, start ----
		Transform creation = characterMenu.transform;
		gs.txtClassName = Build.Text("Class", creation);
		gs.txtLevel = Build.Text("Level", creation);
		Text creationName = Build.Text("CharacterName", creation);
		gs.characterBuilderPlayer = SharedPrefabs.CharacterImage("Gladiator", creation, gs, true, null);

		Build.Button("Change look", creation, menus, "ShowMenu", lookMenu);
		Transform look = lookMenu.transform;
		Label("Choose your look", look);
		// One button a sprite of Sprites/Unit/character (4), hair (8) and beard (6); the index goes straight in.
		for (int i = 0; i < 4; i++)
			Build.Button("Body " + (i + 1), look, gs, "changeBody", i);
		for (int i = 0; i < 8; i++)
			Build.Button("Hair " + (i + 1), look, gs, "changeHair", i);
		for (int i = 0; i < 6; i++)
			Build.Button("Beard " + (i + 1), look, gs, "changeBeard", i);
		// GameStatus.hairColors order.
		string[] colours = { "Black", "Red", "Blue", "Green", "Brown", "Blonde", "White", "Pink" };
		for (int i = 0; i < colours.Length; i++)
			Build.Button(colours[i] + " hair", look, gs, "changeHairColor", i);
		Build.Button("Random look", look, gs, "generateRandomCharacter");
		Build.Button("Done", look, menus, "ShowMenu", characterMenu);

		GameObject stats = Build.Obj("Stats", creation);
		gs.txtHP = StatRow("Health", stats.transform);
		gs.txtMana = StatRow("Mana", stats.transform);
		gs.txtStamina = StatRow("Stamina", stats.transform);
		gs.txtAttack = StatRow("Attack", stats.transform);
		gs.txtArmor = StatRow("Armor", stats.transform);
		gs.txtAbility = StatRow("Ability", stats.transform);

		GameObject attributes = Build.Obj("Attributes", creation);
		gs.txtStr = AttributeRow("Str", "strength", attributes.transform, out gs.strButton);
		gs.txtAgi = AttributeRow("Agi", "agility", attributes.transform, out gs.agiButton);
		gs.txtInt = AttributeRow("Int", "intellect", attributes.transform, out gs.intButton);
		gs.txtLuck = AttributeRow("Luc", "luck", attributes.transform, out gs.luckButton);
		Label("Points to allocate", attributes.transform);
		gs.txtPointsToAllocate = Build.Text("Points", attributes.transform);
		gs.resetButton = Build.Button("Reset points", attributes.transform, gs, "resetAttributes").gameObject;
		gs.applyButton = Build.Button("Apply points", attributes.transform, gs, "applyAttribute").gameObject;
		gs.resetButton.SetActive(false);
		gs.applyButton.SetActive(false);

		Button nameButton = Build.Button("Change name", creation, menus, "ShowMenu", nameMenu);
		Button start = Build.Button("Start game", creation, gs, "instantiateGold");
		start.onClick.AddCall(menus, "ShowMenu", loadMenu);
		start.onClick.AddCall(load, "loadScene");
		start.gameObject.SetActive(false);
		gs.startButton = start.gameObject;
		Build.Button("Back", creation, menus, "ShowMenu", classMenu);

		// ---- naming: the GladiatorNamer, its field, and every text showing the name ----
		Transform naming = nameMenu.transform;
		Label("Name your gladiator", naming);
		GladiatorNamer namer = Build.Add<GladiatorNamer>(Build.Obj("GladiatorNamer", canvas));
		GameObject fieldObj = Build.Obj("Name", naming);
		Build.Add<Image>(fieldObj);
		InputField field = Build.Add<InputField>(fieldObj);
		field.textComponent = Build.Text("NameText", fieldObj.transform);
		field.onValueChanged.AddCall(namer, "updateText");
		namer.textField = field;
		namer.nameText = new Text[] { mainName, creationName, loadName };
		namer.hasTitle = new bool[] { true, false, true };
		Build.Button("Apply name", naming, namer, "apply");
		Button nameBack = Build.Button("Back", naming, namer, "revert");
		nameBack.onClick.AddCall(menus, "ShowMenu", characterMenu);
		namer.backButton = nameBack;
		nameButton.onClick.AddCall(namer, "refreshTextField");

		// ---- options, language and the services reached from them ----
		BuildOptions(optionsMenu, mainMenu);

		// ---- the purchase indicator (dim and error screens), over every menu ----
		GameObject indicatorObj = Build.Obj("PurchaseIndicator", canvas);
		PurchaseIndicatorScreen indicator = Build.Add<PurchaseIndicatorScreen>(indicatorObj);
		GameObject purchaseScreen = Build.Obj("PurchaseScreen", indicatorObj.transform);
		indicator.PurchaseScreenAnimator = Build.Add<Animator>(purchaseScreen);
		Build.Text("PurchaseText", purchaseScreen.transform, "Purchasing...");
		// The "hide" clip ends with the dim screen gone (the game's TurnOff, for animation and UI events).
		indicator.PurchaseScreenAnimator.AddEvent("hide", 0.25f, Build.Add<TurnOff>(purchaseScreen), "turnOff");
		indicator.PurchaseScreen = purchaseScreen;
		GameObject errorScreen = Build.Obj("ErrorScreen", indicatorObj.transform);
		indicator.ErrorScreenAnimator = Build.Add<Animator>(errorScreen);
		Build.Add<Cover>(errorScreen);
		Build.Text("ErrorText", errorScreen.transform, "The purchase could not be completed.");
		Button ok = Build.Button("OK", errorScreen.transform, indicator, "hideErrorScreen");
		ok.onClick.AddCall(Build.Add<TurnOff>(errorScreen), "turnOff");
		indicator.ErrorScreen = errorScreen;
		BuildPurchaser(indicator);

		// ---- the reset screen after a game over (shown by CheckIfGameOver when the reset flag is set) ----
		GameObject resetScreen = Build.Obj("ResetScreen", canvas);
		Build.Add<CheckIfGameOver>(resetScreen);
		Build.Add<Cover>(resetScreen);
		Label("Your gladiator has fallen", resetScreen.transform);
		Build.Button("Start afresh", resetScreen.transform, load, "gameOverButtonClicked");

		translator.textToTranslate = labels.ToArray();
	}

	static GameObject optionsObj;
	static Option option;

	static void BuildOptions(Menu optionsMenu, Menu mainMenu)
	{
		Transform opts = optionsMenu.transform;
		optionsObj = optionsMenu.gameObject;
		option = Build.Add<Option>(optionsObj);
		option.gameStatus = gs;
		gs.options = option;
		Label("Options", opts);

		Build.Button("Sound", opts, option, "toggleSound");
		option.soundOnToggle = Build.Text("SoundOn", opts, "Sound: on").gameObject;
		Build.Button("Music", opts, option, "toggleMusic");
		option.musicOnToggle = Build.Text("MusicOn", opts, "Music: on").gameObject;
		Build.Button("Test mode", opts, option, "ToggleTestMode");
		option.testModeToggle = Build.Text("TestModeOn", opts, "Test mode: on").gameObject;
		option.adsToggle = Build.Text("AdsOn", opts, "Ads: on").gameObject;

		// Language: the current language's name and the arrows.
		translator.main_language = Build.Text("Language", opts);
		Build.Button("Previous language", opts, translator, "changeLanguage", "left");
		Build.Button("Next language", opts, translator, "changeLanguage", "right");

		// Google Play (sign-in toggle, achievements, leaderboard); the Game Center panel is hidden off iOS.
		GameObject googlePlay = Build.Obj("GooglePlay", opts);
		Build.Button("Google Play", googlePlay.transform, option, "toggleGooglePlay");
		option.GooglePlayToggle = Build.Text("SignedIn", googlePlay.transform, "Google Play: signed in").gameObject;
		Build.Button("Achievements", googlePlay.transform, gs, "ShowAchievementsUI");
		Build.Button("Leaderboard", googlePlay.transform, gs, "ShowLeaderboardUI");
		option.GooglePlay = googlePlay;
		GameObject gameCenter = Build.Obj("GameCenter", opts);
		option.GameCenterToggle = Build.Text("GameCenterSignedIn", gameCenter.transform, "Game Center: signed in").gameObject;
		option.GameCenter = gameCenter;

		// The sign-in status line, shown in test mode only.
		Text testText = Build.Text("TestText", opts);
		Build.Add<TestObject>(testText.gameObject);
		option.testText = testText;
		option.gemGameObject = Build.Text("NewGems", opts, "New gems!").gameObject;
		option.gemGameObject.SetActive(false);

		// Rate: RateButton on the button itself (it hides once the game is rated).
		GameObject rateObj = Build.Obj("Rate", opts);
		Build.Add<Image>(rateObj);
		RateButton rate = Build.Add<RateButton>(rateObj);
		rate.menuManager = menus;
		Build.Add<Button>(rateObj).onClick.AddCall(rate, "press");
		Build.Text("RateLabel", rateObj.transform, "Rate");

		// Invite a friend: FirebaseInvite swaps the button for the "invited" note once a friend is invited.
		FirebaseInvite invite = Build.Add<FirebaseInvite>(optionsObj);
		Button inviteButton = Build.Button("Invite a friend", opts, invite, "sendInvite");
		GameObject invited = Build.Text("FriendInvited", opts, "Friend invited").gameObject;
		invited.SetActive(false);
		Build.Set(invite, "gameStatus", gs);
		Build.Set(invite, "option", option);
		Build.Set(invite, "buttonToHide", inviteButton.gameObject);
		Build.Set(invite, "buttonToUnhide", invited);

		Build.Button("Back", opts, menus, "ShowMenu", mainMenu);
	}

	/// <summary>The donation and remove-ads buttons of the options, and the Purchaser they call.</summary>
	static void BuildPurchaser(PurchaseIndicatorScreen indicator)
	{
		Purchaser purchaser = Build.Add<Purchaser>(optionsObj);
		purchaser.option = option;
		Build.Set(purchaser, "dimScreenIndicator", indicator);
		Transform opts = optionsObj.transform;
		Build.Button("Donate 1", opts, purchaser, "BuyConsumable", 0);
		Build.Button("Donate 2", opts, purchaser, "BuyConsumable", 1);
		Build.Button("Donate 3", opts, purchaser, "BuyConsumable", 2);
		option.toggleAd = Build.Button("Remove ads", opts, purchaser, "BuyNonConsumable").gameObject;
		Build.Button("Restore purchases", opts, purchaser, "RestorePurchases");
	}

	// ---- helpers ----

	static Menu MenuObj(string name, Transform parent, bool active)
	{
		return Build.Add<Menu>(Build.Obj(name, parent, active));
	}

	/// <summary>A label whose design-time text is its translation code (in Translator.textToTranslate).</summary>
	static Text Label(string code, Transform parent)
	{
		Text t = Build.Text(code.Replace(" ", "") + "Label", parent, code);
		labels.Add(t);
		return t;
	}

	/// <summary>A stat row: its label and the value Text, whose parent has the Animator that a new point's "glow"
	/// triggers (GameStatus.createPointAnimation).</summary>
	static Text StatRow(string code, Transform parent)
	{
		GameObject row = Build.Obj(code + "Row", parent);
		Build.Add<Animator>(row);
		Label(code, row.transform);
		return Build.Text(code + "Value", row.transform);
	}

	/// <summary>An attribute row: label, value and the button that adds a point to it.</summary>
	static Text AttributeRow(string code, string attribute, Transform parent, out GameObject button)
	{
		GameObject row = Build.Obj(code + "Row", parent);
		Label(code, row.transform);
		Text value = Build.Text(code + "Value", row.transform);
		button = Build.Button("Add " + attribute, row.transform, gs, "addPoint", attribute).gameObject;
		return value;
	}

	/// <summary>The gold of the run: its label and a Gold component whose child 0 Text it fills every frame.</summary>
	static Text GoldDisplay(string name, Transform parent)
	{
		Label("Gold", parent);
		GameObject goldObj = Build.Obj(name, parent);
		Build.Add<Gold>(goldObj);
		return Build.Text(name + "Amount", goldObj.transform);
	}
}
