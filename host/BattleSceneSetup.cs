// Scene setup for "BattleScene" (what Unity's scene file would create): the GameStatus, the two fighters,
// the opponent's controller, the HUD with the bars and the action buttons, the bag (throw, eat, equip in
// battle), escape, the loot, game-over, game-finished and boss-dialog menus, the cinematic, and the references
// the inspector would set. The arena, bosses, critters and pooled objects are in BattlePrefabs.cs.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class BattleSceneSetup
{
	public static void Register()
	{
		SharedPrefabs.Register();
		BattlePrefabs.Register();
		SceneManager.RegisterScene("BattleScene", BuildScene);
	}

	static void BuildScene()
	{
		// The pooler first: Player.Awake takes its floating texts, dust and text bubble from it.
		ObjectPooler pooler = Build.Add<ObjectPooler>(Build.Obj("ObjectPooler"));
		pooler.pooledObjects = BattlePrefabs.PooledObjects();

		GameObject translatorObj = Build.Obj("Translator");
		translatorObj.tag = "Translator";
		Translator translator = Build.Add<Translator>(translatorObj);
		translator.textToTranslate = new Text[0];

		GameObject gsObj = Build.Obj("GameStatus");
		gsObj.tag = "GameStatus";
		GameStatus gs = Build.Add<GameStatus>(gsObj);
		gs.scene = "BattleScene";
		gs.translator = translator;
		gs.chapter = new Transform[0]; // no chapter panels here (an empty inspector array; test mode unlocks them at Start)
		gs.crowdAudioSource = Build.Add<AudioSource>(Build.Obj("CrowdSound", gsObj.transform));
		gs.currentMusicSource = Build.Add<AudioSource>(Build.Obj("Music", gsObj.transform));
		gs.clickAudioSource = Build.Add<AudioSource>(Build.Obj("ClickSound", gsObj.transform));
		gs.bossPrefab1 = BattlePrefabs.Boss(BattlePrefabs.BossKind.Gladiator);
		gs.bossPrefab2 = BattlePrefabs.Boss(BattlePrefabs.BossKind.Platformer);
		gs.bossPrefab3A = BattlePrefabs.Boss(BattlePrefabs.BossKind.TankA);
		gs.bossPrefab3 = BattlePrefabs.Boss(BattlePrefabs.BossKind.TankB);
		gs.bossPrefab4 = BattlePrefabs.Boss(BattlePrefabs.BossKind.Healer);
		gs.bossPrefab5A = BattlePrefabs.Boss(BattlePrefabs.BossKind.ExorcistA);
		gs.bossPrefab5 = BattlePrefabs.Boss(BattlePrefabs.BossKind.ExorcistB);

		// ---- the UI root ----
		GameObject canvasObj = Build.Obj("Canvas");
		canvasObj.tag = "MainCanvas";
		Build.Add<Canvas>(canvasObj);
		Build.Add<CanvasScaler>(canvasObj);
		canvasObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
		MenuManager menus = Build.Add<MenuManager>(canvasObj);
		Transform canvas = canvasObj.transform;
		gs.Canvas = canvas;
		gs.menuManager = menus;

		// ---- the fighters ----
		// The fighters stand on the arena floor, an object at the centre (the first boss walks up to it).
		Transform floor = Build.Obj("Arena floor").transform;
		GameObject playerObj = Fighter("Player", floor, -2f, gs, true);
		GameObject opponentObj = Fighter("Opponent", floor, 2f, gs, false);
		gs.Player = playerObj;
		gs.Opponent = opponentObj;
		gs.characterBuilderPlayer = playerObj.transform.GetChild(0).GetComponent<CharacterBuilder>();
		gs.characterBuilderOpponent = opponentObj.transform.GetChild(0).GetComponent<CharacterBuilder>();
		Player player = playerObj.GetComponent<Player>();
		Build.Add<OpponentController>(Build.Obj("OpponentController"));

		// ---- the HUD menu: names, bars, the action buttons, the bag and escape buttons ----
		GameObject hud = Build.Obj("BattleMenu", canvas);
		Menu hudMenu = Build.Add<Menu>(hud);
		menus.currentMenu = hudMenu;
		menus.mainMenu = hudMenu;
		gs.playerLevelText = Build.Text("PlayerLevel", hud.transform);
		gs.barHP = SharedPrefabs.Bar("PlayerHP", hud.transform);
		gs.txtHP = Build.Text("PlayerHPText", hud.transform);
		gs.barMP = SharedPrefabs.Bar("PlayerMP", hud.transform);
		gs.txtMana = Build.Text("PlayerMPText", hud.transform);
		gs.barSP = SharedPrefabs.Bar("PlayerSP", hud.transform);
		gs.txtStamina = Build.Text("PlayerSPText", hud.transform);
		gs.enemyName = Build.Text("EnemyName", hud.transform);
		gs.opponentLevelText = Build.Text("OpponentLevel", hud.transform);
		gs.opponentBarHP = SharedPrefabs.Bar("OpponentHP", hud.transform);
		gs.opponentTxtHP = Build.Text("OpponentHPText", hud.transform);
		gs.opponentBarMP = Build.Image("OpponentMP", hud.transform);
		gs.opponentTxtMana = Build.Text("OpponentMPText", hud.transform);
		gs.opponentBarSP = Build.Image("OpponentSP", hud.transform);
		gs.opponentTxtStamina = Build.Text("OpponentSPText", hud.transform);

		GameObject buttons = Build.Obj("BattleButtons", hud.transform);
		gs.actionButtonPanel = Build.Obj("ActionButtons", buttons.transform).transform;
		gs.actionButtonPrefab = BattlePrefabs.ActionButton();
		player.buttonsToHidePanel = buttons;
		GameObject dim = Build.Obj("DimBlock", hud.transform, false);
		Build.Add<Image>(dim);
		Build.Add<Cover>(dim);      // while an action runs, the dim block covers the battle buttons
		player.dimBlock = dim;

		GameObject historyObj = Build.Obj("HistoryText", canvas);
		Build.Add<Animator>(historyObj);
		HistoryText history = Build.Add<HistoryText>(historyObj);
		history.text = Build.Text("History", historyObj.transform);
		gs.historyText = history;

		// ---- the loading screen (back to the Palace; after a game over, to "Gladiators") ----
		GameObject loadObj = Build.Obj("LoadScreen", canvas, false);
		Menu loadMenu = Build.Add<Menu>(loadObj);
		LoadScreen loadScreen = Build.Add<LoadScreen>(loadObj);
		loadScreen.gameStatus = gs;
		loadScreen.sceneToLoad = "Palace";
		loadScreen.quoteText = Build.Text("Quote", loadObj.transform);
		loadScreen.loadingSlider = Build.Add<Slider>(Build.Obj("Loading", loadObj.transform));

		// ---- escape: success presses Yes (to the Palace), failure presses No (the code ends the turn) ----
		GameObject escapeObj = Build.Obj("Escape", buttons.transform);
		Build.Add<Image>(escapeObj);
		Button escapeButton = Build.Add<Button>(escapeObj);
		Build.Text("EscapeLabel", escapeObj.transform, "Escape");
		EscapeButton escape = Build.Add<EscapeButton>(escapeObj);
		escapeButton.onClick.AddCall(escape, "tryToEscape");
		escape.gameStatus = gs;
		escape.buttonYes = ToScene("EscapeYes", escapeObj.transform, menus, loadMenu, loadScreen);
		escape.buttonYes.gameObject.SetActive(false);
		escape.buttonNo = Build.Button("EscapeNo", escapeObj.transform, menus, "setSilent");
		escape.buttonNo.gameObject.SetActive(false);
		gs.quitButton = escapeButton;

		// ---- the bag in battle: its own menu; its back button returns to the HUD ----
		GameObject bag = Build.Obj("BagMenu", canvas, false);
		Menu bagMenu = Build.Add<Menu>(bag);
		Inventory inv = SharedPrefabs.Inventory(bag.transform, gs);
		inv.player = player;
		gs.inventory = inv.gameObject;
		GameObject backParent = Build.Obj("BagBack", bag.transform);
		Build.Button("Back", backParent.transform, menus, "ShowMenu", hudMenu);
		inv.menuFinder.InventoryBackButtonParent = backParent;
		Button bagButton = Build.Button("Bag", buttons.transform, menus, "ShowMenu", bagMenu);
		bagButton.onClick.AddCall(inv.menuFinder, "setInventory");
		inv.warningScreen = SharedPrefabs.WarningScreen(canvas);
		inv.readBookScreen = SharedPrefabs.BookScreen(canvas, gs, null);

		// ---- the win menu: loot count-up, the loot items with Take and Take all, back to the Palace ----
		GameObject win = Build.Obj("WinMenu", canvas, false);
		menus.winMenu = Build.Add<Menu>(win);
		LootAnimator loot = Build.Add<LootAnimator>(win);
		loot.gameStatus = gs;
		loot.nameText = LootLine("Defeated", win.transform, loot);
		loot.goldBonusText = LootLine("GoldBonus", win.transform, loot);
		loot.crowdBonusText = LootLine("CrowdBonus", win.transform, loot);
		loot.expText = LootLine("Experience", win.transform, loot);
		gs.lootAnimator = loot;
		GameObject lootItems = Build.Obj("LootItems", win.transform, false);
		Shop lootShop = LootShop(lootItems.transform, inv);
		gs.lootShop = lootShop;
		ToScene("Back to the Palace", lootItems.transform, menus, loadMenu, loadScreen);
		loot.itemsToShow = new GameObject[] { lootItems };

		// ---- game over: score, best, gems; its button starts a new game in "Gladiators" ----
		GameObject over = Build.Obj("GameOverMenu", canvas, false);
		menus.gameOverMenu = Build.Add<Menu>(over);
		GameOver gameOver = Build.Add<GameOver>(over);
		gameOver.gameStatus = gs;
		gameOver.endGameText = Build.Text("ReasonOfDeath", over.transform);
		gameOver.endGameScore = Build.Text("Score", over.transform);
		gameOver.bestTag = Build.Text("Best", over.transform, "Best score!").gameObject;
		Button newGame = Build.Button("New game", over.transform, loadScreen, "gameOverButtonClicked");
		newGame.gameObject.SetActive(false);
		gameOver.backButton = newGame.gameObject;
		gameOver.globalPointsWindow = GemWindow(canvas);

		// ---- the final boss's game-finished screen ----
		GameObject finished = Build.Obj("GameFinishedMenu", canvas, false);
		menus.gameFinishedMenu = Build.Add<Menu>(finished);
		EndGameText end = Build.Add<EndGameText>(finished);
		end.endText = Build.Text("EndText", finished.transform);
		end.sec = Build.Obj("Secret", finished.transform);
		Build.Button("Continue", end.sec.transform, end, "exitButton");
		end.org = Build.Obj("End", finished.transform);
		end.cicadaObj = Build.Obj("Cicada", finished.transform, false);
		end.button = ToScene("To the Palace", finished.transform, menus, loadMenu, loadScreen).gameObject;
		end.button.SetActive(false);

		// ---- the boss dialog and the cinematic ----
		GameObject dialog = Build.Obj("BossDialog", canvas, false);
		menus.dialogMenu = Build.Add<Menu>(dialog);
		BossScreen bossScreen = Build.Add<BossScreen>(dialog);
		bossScreen.boss1 = Build.Obj("Boss1", dialog.transform);
		bossScreen.boss2 = Build.Obj("Boss2", dialog.transform);
		bossScreen.boss3a = Build.Obj("Boss3a", dialog.transform);
		bossScreen.boss3b = Build.Obj("Boss3b", dialog.transform);
		bossScreen.boss4 = Build.Obj("Boss4", dialog.transform);
		bossScreen.dialogText = Build.Text("DialogText", dialog.transform);
		bossScreen.menuManager = menus;
		Build.Button("OK", dialog.transform, gs, "unPauseDialog").onClick.AddCall(menus, "ShowMenu", hudMenu);
		gs.bossScreen = bossScreen;

		Cinematic cinematic = SharedPrefabs.Cinematic(canvas, gs);
		menus.cinematic = Build.Add<Menu>(cinematic.gameObject);
		// The cinematic's closing brings the opponent back (GameStatus.unpauseOpponent, the loot after a boss movie).
		cinematic.GetComponent<Animator>().AddEvent("off", 0.4f, gs, "unpauseOpponent");

		// The item description is shown over the bag and over the loot, so it sits outside both menus.
		inv.menuFinder.transform.SetParent(canvas, false);
	}

	// A fighter: Player, AudioSource and the trigger box on the root (tag = name); child 0 "Sprite" with its
	// Animator and CharacterBuilder (9 sprite parts); child 1 "PlayerCanvas" (floating texts, effect icons);
	// child 2 the shadow.
	static GameObject Fighter(string name, Transform floor, float x, GameStatus gs, bool isPlayer)
	{
		GameObject obj = Build.Obj(name, floor);
		obj.tag = name;
		obj.transform.position = new Vector3(x, 0f, 0f);
		Build.Add<AudioSource>(obj);
		BoxCollider2D box = Build.Add<BoxCollider2D>(obj);
		box.isTrigger = true;
		box.size = new Vector2(1f, 1f);
		Player player = Build.Add<Player>(obj);
		player.gameStatus = gs;

		GameObject sprite = Build.Obj("Sprite", obj.transform);
		Animator animator = Build.Add<Animator>(sprite);
		CharacterBuilder cb = Build.Add<CharacterBuilder>(sprite);
		cb.gameStatus = gs;
		cb.isImage = false;
		cb.isPlayer = isPlayer;
		cb.player = player;
		foreach (string part in SharedPrefabs.CharacterParts)
			Build.Add<SpriteRenderer>(Build.Obj(part, sprite.transform));
		BattlePrefabs.AddFighterEvents(animator, cb);

		GameObject playerCanvas = Build.Obj("PlayerCanvas", obj.transform);
		GameObject shadow = Build.Obj("Shadow", obj.transform);
		Build.Add<SpriteRenderer>(shadow);
		player.spriteShaddow = shadow.transform;
		player.effectPanel = Build.Obj("Effects", playerCanvas.transform).transform;
		player.effectImagePrefab = BattlePrefabs.EffectImage();
		return obj;
	}

	// A button that shows the loading screen and loads its scene.
	static Button ToScene(string label, Transform parent, MenuManager menus, Menu loadMenu, LoadScreen loadScreen)
	{
		Button button = Build.Button(label, parent, menus, "ShowMenu", loadMenu);
		button.onClick.AddCall(loadScreen, "loadScene");
		return button;
	}

	// A loot line: a Text whose appearing clip ends with LootText.animateNext (the next count-up step).
	static Text LootLine(string name, Transform parent, LootAnimator loot)
	{
		Text text = Build.Text(name, parent);
		LootText lootText = Build.Add<LootText>(text.gameObject);
		lootText.lootAnimator = loot;
		SharedPrefabs.OnEnableClip(text.gameObject, 0.3f, lootText, "animateNext");
		text.gameObject.SetActive(false);
		return text;
	}

	// The loot Shop (isLoot): its children are the loot slots, the bag's
	// MenuFinder whose "buy" panel takes the item, and the Take all button.
	static Shop LootShop(Transform parent, Inventory inv)
	{
		GameObject obj = Build.Obj("Loot", parent);
		for (int i = 0; i < 7; i++)
		{
			GameObject slot = Build.Obj("Loot slot " + (i + 1), obj.transform);
			Build.Add<Image>(slot);
			Build.Add<ItemSlot>(slot).location = 1;
		}
		Shop shop = Build.Add<Shop>(obj);
		shop.isLoot = true;
		shop.inventory = inv;
		// One MenuFinder in battle: the bag's. A loot item opens its "buy" panel, which takes the item.
		MenuFinder finder = inv.menuFinder;
		GameObject take = Build.Obj("TakePanel", finder.descriptionPanel.transform, false);
		Button takeButton = Build.Button("Take", take.transform, inv, "grab");
		Build.Text("Price", takeButton.transform);
		Build.Button("Close", take.transform, finder, "closeItemDescription");
		finder.buttonPanelBuy = take.transform;
		shop.shopMenuFinder = finder;
		shop.takeAllButton = Build.Button("Take all", parent, shop, "grabAllLoot").gameObject;
		shop.takeAllButton.SetActive(false);  // saved hidden: the Shop's Start shows it once the loot is there
		return shop;
	}

	// The gem count-up window. It sits outside the menus and is active at load, so its Awake hides it once;
	// GameOver shows it. Its opening clip and each "addPoint" clip call ScoreAnimator.animateNextPoint.
	static GameObject GemWindow(Transform canvas)
	{
		GameObject window = Build.Obj("SoulGems", canvas);
		Animator panelAnimator = Build.Add<Animator>(window);
		GlobalPointsPanel panel = Build.Add<GlobalPointsPanel>(window);
		Build.Text("SoulGemsTitle", window.transform, "Soul gems");
		Text score = Build.Text("SoulGemCount", window.transform);
		Animator pointAnimator = Build.Add<Animator>(score.gameObject);
		ScoreAnimator scoreAnimator = Build.Add<ScoreAnimator>(score.gameObject);
		Build.Set(panel, "score", score);
		Build.Set(panel, "pointAnimator", pointAnimator);
		Build.Set(panel, "globalPanelAnimator", panelAnimator);
		SharedPrefabs.OnEnableClip(window, 0.5f, scoreAnimator, "animateNextPoint");
		pointAnimator.AddEvent("addPoint", 0.1f, scoreAnimator, "animateNextPoint");
		return window;
	}
}
