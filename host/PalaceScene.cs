// Scene setup for the scene "Palace" (what Unity's scene file would create): the GameStatus, the player, the
// palace camera with its views, the inventory, the two shops, the ability panel, chapters and enemy list, the
// day card, sleep and night, training, trophies, the gem shop, the cinematic, the tutorial and the menus that
// hold them, with the buttons wired to the game's handlers and the animation events that carry the flows on.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds every object of the "Palace" scene in one pass. The static fields below carry the shared
/// objects from Build to the helpers, so Build must set canvas, menus, cam and mainMenu before any
/// helper that reads them runs. For example, MenuObj needs canvas, Nav needs menus and cam, and
/// Back and ShopIn need mainMenu.
/// </summary>
public static class PalaceScene
{
	/// <summary>
	/// Prefab factories are registered at once, but the scene builder is only stored under "Palace"
	/// and runs when that scene is loaded. By then every prefab path that Build loads through
	/// Resources has its factory.
	/// </summary>
	public static void Register()
	{
		// The shared prefabs are registered here as well as by the other scene setups, so the
		// Palace can load them whichever scene registered first.
		SharedPrefabs.Register();
		PalacePrefabs.Register();
		SceneManager.RegisterScene("Palace", Build);
	}

	// Objects several parts of the setup refer to.
	static GameStatus gs;
	/// <summary>
	/// These are overwritten on each build of the scene, so the helpers always work on the objects
	/// of the latest build.
	/// </summary>
	static MenuManager menus;
	static CameraController cam;
	static Transform canvas;
	static Menu mainMenu;

	/// <summary>
	/// Inside this class the simple name Build means this method, which hides the setup helper
	/// type; that is why every helper call is written global::Build.
	/// </summary>
	static void Build()
	{
		// ---- the game's own singletons ----
		GameObject translatorObj = global::Build.Obj("Translator");
		translatorObj.tag = "Translator";
		Translator translator = global::Build.Add<Translator>(translatorObj);
		// An empty array, not null, because the palace has no design-time labels for the
		// Translator to translate.
		translator.textToTranslate = new Text[0];

		GameObject gsObj = global::Build.Obj("GameStatus");
		gsObj.tag = "GameStatus";
		gs = global::Build.Add<GameStatus>(gsObj);
		gs.scene = "Palace";
		gs.translator = translator;
		gs.currentMusicSource = global::Build.Add<AudioSource>(gsObj);
		gs.clickAudioSource = global::Build.Add<AudioSource>(global::Build.Obj("ClickSound", gsObj.transform));

		ObjectPooler pooler = global::Build.Add<ObjectPooler>(global::Build.Obj("ObjectPooler"));
		// The pooler receives prefab assets keyed by their object names, such as "dust" or
		// "levelUpPrefab", built by PalacePrefabs.
		pooler.pooledObjects = PalacePrefabs.PooledObjects();

		GameObject scroller = global::Build.Obj("Background");
		gs.backgroundScroller = global::Build.Add<scroll>(scroller);

		// ---- the UI root ----
		GameObject canvasObj = global::Build.Obj("Canvas");
		canvasObj.tag = "MainCanvas";
		global::Build.Add<Canvas>(canvasObj);
		global::Build.Add<CanvasScaler>(canvasObj);
		// The canvas here gets an explicit 1280 by 720 size on its RectTransform, which the
		// Gladiators setup does not set.
		canvasObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
		menus = global::Build.Add<MenuManager>(canvasObj);
		canvas = canvasObj.transform;
		gs.Canvas = canvas;
		// Unlike the Gladiators setup, GameStatus here also gets the MenuManager.
		gs.menuManager = menus;

		// ---- the world: views of the palace camera and the player ----
		Transform shopView = World("ShopView", -6, 0);
		Transform magicView = World("MagicView", 6, 0);
		Transform masterView = World("MasterView", -3, 1);
		Transform trainerView = World("TrainerView", 3, 1);
		Transform playerView = World("PlayerView", 0, 0);
		Transform introView = World("IntroView", 0, 3);
		Transform palaceView = World("PalaceView", 0, 2);
		Transform trainingSpot = World("TrainingSpot", 3.5f, 0);

		GameObject playerObj = global::Build.Obj("Player");
		// The player stands at y −0.5, and its shadow is a separate top-level object at y −0.6,
		// just below it.
		playerObj.transform.position = new Vector3(0, -0.5f, 0);
		global::Build.Add<AudioSource>(playerObj);
		Animator playerAnimator = global::Build.Add<Animator>(playerObj);
		global::Build.Obj("Sprite", playerObj.transform);
		Player player = global::Build.Add<Player>(playerObj);
		player.gameStatus = gs;
		player.isPalace = true;
		player.spriteShaddow = World("Shadow", 0, -0.6f);
		gs.Player = playerObj;

		// ---- the camera ----
		GameObject camObj = global::Build.Obj("Main Camera");
		camObj.tag = "MainCamera";
		global::Build.Add<Camera>(camObj);
		global::Build.Add<AudioSource>(camObj);
		// The bounds object is created with no parent and holds a 20 by 10 box. Every view point
		// above lies within x −6 to 6 and y −0.6 to 3.
		BoxCollider2D bounds = global::Build.Add<BoxCollider2D>(global::Build.Obj("Bounds", null));
		bounds.size = new Vector2(20, 10);
		cam = global::Build.Add<CameraController>(camObj);
		cam.isPalace = true;
		cam.Bounds = bounds;
		cam.playerScript = player;
		cam.shopTransform = shopView;
		cam.magicTransform = magicView;
		cam.masterTransform = masterView;
		cam.trainerTransform = trainerView;
		cam.playerTransform = playerView;
		cam.introTransform = introView;
		cam.palaceZoomTransform = palaceView;
		// Each bubble point sits above its view. For example, ShopBubble is at (−6, 0.5) over
		// ShopView at (−6, 0), and TrainerBubble is at (3, 1.5) over TrainerView at (3, 1).
		cam.playerBubbleTransform = World("PlayerBubble", 0, 0.5f);
		cam.battleBubbleTransform = World("BattleBubble", -3, 1.5f);
		cam.shopBubbleTransform = World("ShopBubble", -6, 0.5f);
		cam.magicBubbleTransform = World("MagicBubble", 6, 0.5f);
		cam.trainerBubbleTransform = World("TrainerBubble", 3, 1.5f);
		gs.cameraController = cam;

		// ---- the player's parts outside battle ----
		GameObject playerCanvas = global::Build.Obj("PlayerCanvas", canvas);
		characterPicture picture = global::Build.Add<characterPicture>(playerCanvas);
		picture.playerCanvas = playerCanvas.transform;
		// Nine part images, the same count as the portraits built for enemies in PalacePrefabs.
		picture.parts = new Image[9];
		for (int i = 0; i < 9; i++)
			picture.parts[i] = global::Build.Image("PicturePart" + i, playerCanvas.transform);
		player.characterPicture = picture;
		player.effectPanel = global::Build.Obj("EffectPanel", canvas).transform;
		// The effect image is created as an asset rather than a scene object, for the player to
		// instantiate into the effect panel.
		player.effectImagePrefab = Engine.CreateAsset(() => { GameObject e = global::Build.Obj("EffectImage"); global::Build.Add<Image>(e); return e; });

		// ---- the menus ----
		mainMenu = MenuObj("MainMenu", false);
		Menu gladiatorMenu = MenuObj("GladiatorMenu", false);
		Menu shopMenu = MenuObj("ShopMenu", false);
		Menu magicMenu = MenuObj("MagicShopMenu", false);
		Menu chapterMenu = MenuObj("ChapterMenu", false);
		Menu enemyMenu = MenuObj("EnemyMenu", false);
		Menu trainerMenu = MenuObj("TrainerMenu", false);
		Menu abilityMenu = MenuObj("AbilityMenu", false);
		Menu trophyMenu = MenuObj("TrophyMenu", false);
		Menu gemMenu = MenuObj("GemShopMenu", false);
		Menu introMenu = MenuObj("IntroMenu", false);
		Menu emptyMenu = MenuObj("EmptyMenu", true);
		Menu loadMenu = MenuObj("LoadScreen", false);

		// Stats and attributes (in the gladiator menu).
		Transform stats = gladiatorMenu.transform;
		gs.txtLevel = global::Build.Text("Level", stats);
		gs.txtClassName = global::Build.Text("Class", stats);
		gs.playerLevelText = global::Build.Text("LevelShort", stats);
		gs.txtHP = StatText("HP", stats);
		gs.txtMana = StatText("Mana", stats);
		gs.txtStamina = StatText("Stamina", stats);
		gs.txtAttack = StatText("Attack", stats);
		gs.txtArmor = StatText("Armor", stats);
		gs.txtAbility = StatText("Ability", stats);
		gs.txtStr = global::Build.Text("Strength", stats);
		gs.txtAgi = global::Build.Text("Agility", stats);
		gs.txtInt = global::Build.Text("Intellect", stats);
		gs.txtLuck = global::Build.Text("Luck", stats);
		gs.txtPointsToAllocate = global::Build.Text("Points", stats);
		gs.barHP = SharedPrefabs.Bar("HPBar", stats);
		gs.barMP = SharedPrefabs.Bar("MPBar", stats);
		gs.barSP = SharedPrefabs.Bar("SPBar", stats);
		gs.strButton = global::Build.Button("+ Strength", stats, gs, "addPoint", "strength").gameObject;
		gs.agiButton = global::Build.Button("+ Agility", stats, gs, "addPoint", "agility").gameObject;
		gs.intButton = global::Build.Button("+ Intellect", stats, gs, "addPoint", "intellect").gameObject;
		gs.luckButton = global::Build.Button("+ Luck", stats, gs, "addPoint", "luck").gameObject;
		gs.resetButton = global::Build.Button("Reset points", stats, gs, "resetAttributes").gameObject;
		gs.applyButton = global::Build.Button("Apply points", stats, gs, "applyAttribute").gameObject;
		gs.resetButton.SetActive(false);
		gs.applyButton.SetActive(false);
		gs.arrowStats = global::Build.Obj("PointsArrow", mainMenu.transform);
		// Unlike the Gladiators setup, the portrait is given the Player.
		gs.characterBuilderPlayer = SharedPrefabs.CharacterImage("Gladiator", stats, gs, true, player);
		// Inactive at load; the gladiator button switches it off and on on each click.
		GameObject statsPanel = global::Build.Obj("StatsPanel", stats, false);
		StatsUpdater statsUpdater = global::Build.Add<StatsUpdater>(statsPanel);
		statsUpdater.gameStatus = gs;
		// One background image per main attribute, in strength, agility and intellect order. The
		// three sprites below and the first three plus signs follow the same order.
		statsUpdater.attributeBackgroundImage = new Image[] { global::Build.Image("StrBack", statsPanel.transform), global::Build.Image("AgiBack", statsPanel.transform), global::Build.Image("IntBack", statsPanel.transform) };
		statsUpdater.mainAttributeImage = global::Build.Image("MainAttribute", statsPanel.transform);
		statsUpdater.sprite = new Sprite[] { new Sprite(), new Sprite(), new Sprite() };
		statsUpdater.hungerText = global::Build.Text("Hunger", statsPanel.transform);
		// The plus signs are the four attribute buttons above, in the same order as GameStatus
		// holds them.
		statsUpdater.plusSigns = new GameObject[] { gs.strButton, gs.agiButton, gs.intButton, gs.luckButton };

		// Warning, book screen, history (overlays on the canvas).
		WarningScreen warning = SharedPrefabs.WarningScreen(canvas);
		GameObject historyObj = global::Build.Obj("HistoryText", canvas);
		HistoryText history = global::Build.Add<HistoryText>(historyObj);
		global::Build.Add<Animator>(historyObj);
		history.text = global::Build.Text("History", historyObj.transform);
		gs.historyText = history;

		// The ability panel (inactive at load) and its description overlay.
		// The ability menu is the AbilityPanel object (inactive at load; GameStatus.Start wakes it): the library
		// slots are its children.
		GameObject abilityObj = abilityMenu.gameObject;
		AbilityPanel abilityPanel = global::Build.Add<AbilityPanel>(abilityObj);
		abilityPanel.gameStatus = gs;
		abilityPanel.cameraController = cam;
		abilityPanel.actionSlotPrefab = PalacePrefabs.ActionSlotPrefab();
		abilityPanel.learnedSlotPanel = global::Build.Obj("LearnedSlots", abilityMenu.transform).transform;
		abilityPanel.emptySprite = new Sprite();
		abilityPanel.lockedSprite = new Sprite();
		abilityPanel.abilityButtonArrow = global::Build.Obj("AbilityArrow", mainMenu.transform, false);
		gs.abilityPanelObj = abilityObj;
		// The book screen covers the palace; the description and its buttons draw over it.
		BookScreen book = SharedPrefabs.BookScreen(canvas, gs, abilityPanel);
		// The description and both button groups start inactive. They are created on the canvas
		// after the ability menu and book screen, so in hierarchy order they come after them.
		GameObject descObj = global::Build.Obj("ActionDescription", canvas, false);
		ActionDescription desc = global::Build.Add<ActionDescription>(descObj);
		desc.actionTitle = global::Build.Text("ActionTitle", descObj.transform);
		desc.actionDescription = global::Build.Text("ActionText", descObj.transform);
		desc.actionCost = global::Build.Text("ActionCost", descObj.transform);
		abilityPanel.actionDescriptionObject = descObj;
		GameObject abilityButtons = global::Build.Obj("AbilityButtons", canvas, false);
		global::Build.Button("Learn", abilityButtons.transform, abilityPanel, "learn");
		global::Build.Button("Unlearn", abilityButtons.transform, abilityPanel, "unlearn");
		global::Build.Button("Forget", abilityButtons.transform, abilityPanel, "forget");
		global::Build.Button("Close ability", abilityButtons.transform, abilityPanel, "hideDescription");
		abilityPanel.buttonPanel = abilityButtons;
		GameObject bookButtons = global::Build.Obj("BookButtons", canvas, false);
		global::Build.Button("Add to library", bookButtons.transform, abilityPanel, "addToLibrary");
		global::Build.Button("Close book", bookButtons.transform, abilityPanel, "cancelBook");
		global::Build.Button("Back to book", bookButtons.transform, abilityPanel, "hideDescriptionBook");
		abilityPanel.bookButtonPanel = bookButtons;

		// The inventory ("Inventory": Inventory + ItemDatabase), its bag and equipment in the gladiator menu.
		// One item description (MenuFinder) over every menu: the bag's and the shops' items open it, and buying
		// or selling closes it through the inventory. As the full-screen panel in Unity keeps the menu beneath from
		// being left while it shows, each button that leaves the bag or a shop closes it.
		Inventory inv = SharedPrefabs.Inventory(stats, gs, canvas);
		inv.player = player;
		inv.warningScreen = warning;
		inv.readBookScreen = book;
		gs.inventory = inv.gameObject;

		// The two shops.
		Shop shop = ShopIn(shopMenu, inv, false);
		Shop magicShop = ShopIn(magicMenu, inv, true);
		// The first gold Text comes from the inventory setup, so it must hold at least one entry.
		// One array then lists three texts: that one, the shop's and the magic shop's.
		inv.goldText = new Text[] { inv.goldText[0], global::Build.Text("Gold", shopMenu.transform), global::Build.Text("Gold", magicMenu.transform) };

		// ---- the main menu: the palace buttons over the camera's bubbles ----
		Transform main = mainMenu.transform;
		Button gladiatorButton = Nav("Gladiator", main, gladiatorMenu, "player");
		// The panel is first switched off, then on, after the menu and camera calls. Each click
		// therefore activates it afresh, not only the first time it is shown.
		Call(gladiatorButton, statsPanel, "SetActive", false);
		Call(gladiatorButton, statsPanel, "SetActive", true);
		Button battleButton = Nav("Lanista", main, chapterMenu, "master");
		Button shopButton = Nav("Shop", main, shopMenu, "shop");
		Call(shopButton, shop, "enterShop");
		Button magicButton = Nav("Magic shop", main, magicMenu, "magic");
		Call(magicButton, magicShop, "enterShop");
		Button trainerButton = Nav("Trainer", main, trainerMenu, "trainer");
		// With no menu, Nav makes a button that only moves the camera, here to the "palace" and
		// "initial" views.
		Nav("Palace", main, null, "palace");
		Nav("Overview", main, null, "initial");
		// An Abilities button is made both in the main menu and in the gladiator menu. Each one
		// shows the ability menu, refreshes the slots, hides the pointer arrow and closes any open
		// item description.
		foreach (Transform holder in new Transform[] { main, stats })
		{
			Button abilities = Nav("Abilities", holder, abilityMenu, "player");
			Call(abilities, abilityPanel, "refreshSlots");
			Call(abilities, abilityPanel, "hideButtonArrow");
			Call(abilities, inv.menuFinder, "closeItemDescription");
		}
		// Leaving the gladiator menu returns the item description to plain inventory mode, in case
		// a shop had set selling, and closes it.
		Button statsBack = Back(stats);
		Call(statsBack, inv.menuFinder, "setInventory");
		Call(statsBack, inv.menuFinder, "closeItemDescription");
		Call(Back(abilityMenu.transform), abilityPanel, "hideDescription");
		Nav("Trophies", main, trophyMenu, null);
		Nav("Gem shop", main, gemMenu, null);
		// The five palace buttons' RectTransforms are handed to the camera, paired with the five
		// bubble points set earlier: player, battle, shop, magic and trainer.
		cam.playerButtonTransform = gladiatorButton.GetComponent<RectTransform>();
		cam.battleButtonTransform = battleButton.GetComponent<RectTransform>();
		cam.shopButtonTransform = shopButton.GetComponent<RectTransform>();
		cam.magicShopButtonTransform = magicButton.GetComponent<RectTransform>();
		cam.trainerButtonTransform = trainerButton.GetComponent<RectTransform>();
		// Created with no target and hidden. Its fight handler is added below, once the enemy
		// panel exists, and the Lanista is given it as roamButton.
		Button roam = global::Build.Button("Roam", main, null, null);
		roam.gameObject.SetActive(false);

		// ---- chapters and the enemy list ----
		EnemySlotPanel enemyPanel = EnemyList(enemyMenu, chapterMenu);
		ChapterList(chapterMenu, enemyMenu);
		Call(roam, enemyPanel, "startFightWithLastEnemy");
		GameObject lanistaObj = global::Build.Obj("Lanista", main);
		Lanista lanista = global::Build.Add<Lanista>(lanistaObj);
		lanista.battleButton = battleButton.gameObject;
		lanista.roamButton = roam.gameObject;
		lanista.lanista = global::Build.Obj("LanistaFigure", lanistaObj.transform);

		// The load screen used to start a fight, with the versus panel.
		LoadScreen load = global::Build.Add<LoadScreen>(loadMenu.gameObject);
		load.gameStatus = gs;
		load.quoteText = global::Build.Text("Quote", loadMenu.transform);
		load.loadingSlider = global::Build.Add<Slider>(global::Build.Obj("Loading", loadMenu.transform));
		load.sceneToLoad = "BattleScene";
		gs.loadScreen = loadMenu;
		// The same versus loader serves the enemy panel and, below, the intro screen.
		enemyPanel.imageLoader = ImageLoaderIn(loadMenu.transform);

		// ---- day card, sleep and night ----
		GameObject dayObj = global::Build.Obj("DayDisplay", canvas);
		DayDisplay day = global::Build.Add<DayDisplay>(dayObj);
		day.gameStatus = gs;
		day.menuManger = menus;
		day.mainMenu = mainMenu;
		day.introMenu = introMenu;
		day.text = global::Build.Text("Day", dayObj.transform);
		global::Build.Button("Continue", dayObj.transform, day, "showMainMenu");
		cam.dayDisplay = dayObj;

		GameObject transitionObj = global::Build.Obj("TransitionScreen", canvas);
		Animator fade = global::Build.Add<Animator>(transitionObj);
		TransitionScreen transition = global::Build.Add<TransitionScreen>(transitionObj);
		transition.animator = fade;
		transition.gameStatus = gs;
		transition.canvasGroup = global::Build.Add<CanvasGroup>(transitionObj);
		transition.menuManager = menus;
		transition.MainCameraController = cam;
		transition.introMenu = introMenu;
		transition.initialPositionMenu = mainMenu;
		transition.emptyMenu = emptyMenu;
		transition.dayDisplay = dayObj;
		// The fade-in clip ends with the step that sleep or awaken chose.
		fade.AddEvent("turnOn", 1f, transition, "doNextAction");
		gs.transitionScreen = transition;
		gs.dayDisplay = day;
		// Nav with neither menu nor view makes a button that does nothing by itself; the added
		// call to sleep is its only action.
		Call(Nav("Sleep", main, null, null), transition, "sleep");

		IntroScreen intro = global::Build.Add<IntroScreen>(introMenu.gameObject);
		intro.gameStatus = gs;
		intro.text = global::Build.Text("IntroText", introMenu.transform);
		intro.imageLoader = enemyPanel.imageLoader;
		intro.transitionScreen = transitionObj;
		// The first day: the intro's button goes to the palace, and the run's starting items and first book are
		// given and the book opened.
		Button begin = Nav("Begin", introMenu.transform, mainMenu, "initial");
		Call(begin, inv, "readFirstBook", 0);
		Call(begin, inv, "readFirstBook");
		intro.skipButton = begin.gameObject;

		// ---- training ----
		TrainerIn(trainerMenu, player, playerAnimator, trainingSpot);

		// ---- trophies, gem shop, cinematic, tutorial, greetings ----
		TrophiesIn(trophyMenu);
		GemShopIn(gemMenu);
		Cinematic cinematic = SharedPrefabs.Cinematic(canvas, gs);
		// The cinematic gets its own Menu component so the MenuManager can show it like any other
		// menu.
		menus.cinematic = global::Build.Add<Menu>(cinematic.gameObject);
		TutorialIn(canvas);
		// The flags choose the greeting kind: the shop gets neither flag, the magic shop gets
		// isMagic, and the trainer greeting built in TrainerIn gets isTrainer.
		cam.greetingBubbleShop = Greeting("ShopGreeting", shopMenu.transform, false, false);
		cam.greetingBubbleMagicShop = Greeting("MagicGreeting", magicMenu.transform, false, true);

		menus.mainMenu = mainMenu;
		// The main menu is recorded as the menu to return to, but EmptyMenu, the only menu active
		// at load, is the current one.
		menus.currentMenu = emptyMenu;
		// Escape on the main menu presses the quit button: here it only leaves the main menu as it is.
		gs.quitButton = global::Build.Button("Quit", main, menus, "goToMainMenu");
		gs.quitButton.gameObject.SetActive(false);
	}

	// ---- helpers ----

	static Transform World(string name, float x, float y)
	{
		GameObject go = global::Build.Obj(name);
		go.transform.position = new Vector3(x, y, 0);
		return go.transform;
	}

	/// <summary>
	/// Every menu becomes a child of the canvas, so canvas must already be set.
	/// </summary>
	static Menu MenuObj(string name, bool active)
	{
		GameObject go = global::Build.Obj(name, canvas, active);
		return global::Build.Add<Menu>(go);
	}

	/// <summary>A stat Text whose parent has the Animator the "glow" of a new point triggers.</summary>
	static Text StatText(string name, Transform parent)
	{
		GameObject holder = global::Build.Obj(name + "Stat", parent);
		global::Build.Add<Animator>(holder);
		return global::Build.Text(name, holder.transform);
	}

	/// <summary>
	/// Extra arguments pass through to the listener; with none, the method is called without
	/// arguments.
	/// </summary>
	static void Call(Button button, UnityEngine.Object target, string method, params object[] args)
	{
		button.onClick.AddCall(target, method, args);
	}

	/// <summary>A navigation button: shows a menu (if any) and moves the camera to a view (if any).</summary>
	static Button Nav(string name, Transform parent, Menu menu, string view)
	{
		Button button = menu != null
			? global::Build.Button(name, parent, menus, "ShowMenu", menu)
			: view != null ? global::Build.Button(name, parent, cam, "moveTo", view) : global::Build.Button(name, parent, null, null);
		if (menu != null && view != null)
			Call(button, cam, "moveTo", view);
		return button;
	}

	/// <summary>
	/// Every Back button goes to the main menu and the "initial" view.
	/// </summary>
	static Button Back(Transform parent)
	{
		return Nav("Back", parent, mainMenu, "initial");
	}

	/// <summary>
	/// Each call creates its own page dot and price tag assets. The slot prefab comes from the
	/// registered resource "Prefabs/Slot".
	/// </summary>
	static Shop ShopIn(Menu menu, Inventory inv, bool isMagic)
	{
		Transform parent = menu.transform;
		GameObject grid = global::Build.Obj(isMagic ? "MagicShelves" : "Shelves", parent);
		Shop shop = global::Build.Add<Shop>(grid);
		shop.isMagic = isMagic;
		shop.inventory = inv;
		shop.slotPrefab = Resources.Load<GameObject>("Prefabs/Slot");
		shop.pageIndicatorPrefab = PalacePrefabs.PageDotPrefab();
		shop.priceTagPrefab = PalacePrefabs.PriceTagPrefab();
		shop.pageDotPanel = global::Build.Obj("PageDots", parent).transform;
		shop.arrowLeft = global::Build.Button("Previous page", parent, shop, "flipPage", 0).gameObject;
		shop.arrowRight = global::Build.Button("Next page", parent, shop, "flipPage", 1).gameObject;
		// Only the left arrow is hidden at load, as a shop opens on its first page.
		shop.arrowLeft.SetActive(false);
		// The new-items marker sits in the main menu, not in the shop, and starts hidden.
		shop.exclamationShop = global::Build.Obj(isMagic ? "MagicNewItems" : "NewItems", mainMenu.transform, false);
		shop.shopMenuFinder = inv.menuFinder;
		// Selling: the bag in the gladiator menu, with the other shop's items dimmed.
		Button sell = global::Build.Button("Sell items", parent, inv.menuFinder, isMagic ? "setMagicShopSelling" : "setShopSelling");
		Call(sell, menus, "ShowMenu", inv.inventoryPanel.transform.parent.GetComponent<Menu>());
		Call(sell, cam, "moveTo", "player");
		Call(sell, inv.menuFinder, "closeItemDescription");
		Button back = Back(parent);
		Call(back, inv.menuFinder, "setInventory");
		Call(back, inv.menuFinder, "closeItemDescription");
		return shop;
	}

	static void ChapterList(Menu chapterMenu, Menu enemyMenu)
	{
		GameObject panelObj = global::Build.Obj("Chapters", chapterMenu.transform);
		string[] numerals = { "I", "II", "III", "IV", "V" };
		Transform[] chapters = new Transform[numerals.Length];
		for (int i = 0; i < numerals.Length; i++)
		{
			GameObject chapter = global::Build.Obj("Chapter" + numerals[i], panelObj.transform);
			Button open = global::Build.Button("Chapter " + numerals[i], chapter.transform, gs, "setChapter", i);
			// Every chapter button starts locked, and the setup enables none of them.
			open.interactable = false;
			Call(open, menus, "ShowMenu", enemyMenu);
			GameObject locked = global::Build.Obj("Locked", chapter.transform);
			global::Build.Obj("Lock", locked.transform);
			// Each chapter's Locked holder contains the lock, visible, and a Finished mark,
			// hidden.
			global::Build.Obj("Finished", locked.transform, false);
			chapters[i] = chapter.transform;
		}
		gs.chapter = chapters;
		ChapterPanel panel = global::Build.Add<ChapterPanel>(panelObj);
		panel.gameStatus = gs;
		panel.leftButton = global::Build.Button("Previous chapters", chapterMenu.transform, panel, "goLeft").gameObject;
		panel.rightButton = global::Build.Button("Next chapters", chapterMenu.transform, panel, "goRight").gameObject;
		Back(chapterMenu.transform);
	}

	static EnemySlotPanel EnemyList(Menu enemyMenu, Menu chapterMenu)
	{
		GameObject panelObj = global::Build.Obj("Enemies", enemyMenu.transform);
		global::Build.Add<GridLayoutGroup>(panelObj);
		// The regular enemy slots are not built here; the grid is left empty, and the
		// "Prefabs/Character/EnemySlot" prefab provides them. Only the boss slot is built, outside
		// the grid.
		EnemySlotPanel panel = global::Build.Add<EnemySlotPanel>(panelObj);
		panel.gameStatus = gs;
		panel.chapterText = global::Build.Text("ChapterTitle", enemyMenu.transform);
		panel.leftButton = global::Build.Button("Previous enemies", enemyMenu.transform, panel, "goLeft").gameObject;
		panel.rightButton = global::Build.Button("Next enemies", enemyMenu.transform, panel, "goRight").gameObject;
		GameObject bossHolder = global::Build.Obj("BossSlot", enemyMenu.transform);
		panel.bossSlotObject = bossHolder;
		GameObject bossObj = global::Build.Obj("Boss", bossHolder.transform);
		global::Build.Add<Image>(bossObj);
		EnemySlot boss = global::Build.Add<EnemySlot>(bossObj);
		global::Build.Add<Button>(bossObj).onClick.AddCall(boss, "startBattle");
		boss.isBoss = true;
		GameObject bossFace = global::Build.Obj("BossFace", bossObj.transform);
		panel.bossImage = global::Build.Add<Image>(bossFace);
		CharacterBuilder bossBuilder = global::Build.Add<CharacterBuilder>(bossFace);
		bossBuilder.isBoss = true;
		bossBuilder.isImage = true;
		// The boss slot's only text is its locked text, named BossName.
		boss.lockedText = global::Build.Text("BossName", bossObj.transform);
		panel.bossSlot = boss;
		gs.enemySlotPanel = panel;
		Nav("Back to chapters", enemyMenu.transform, chapterMenu, null);
		return panel;
	}

	static ImageLoader ImageLoaderIn(Transform parent)
	{
		GameObject go = global::Build.Obj("Versus", parent);
		ImageLoader loader = global::Build.Add<ImageLoader>(go);
		loader.panel = global::Build.Obj("VersusPanel", go.transform, false);
		loader.parentTransform = global::Build.Obj("Portrait", loader.panel.transform).transform;
		loader.nameText = global::Build.Text("EnemyName", loader.panel.transform);
		loader.specsText = global::Build.Text("EnemySpecs", loader.panel.transform);
		loader.effectPanel = global::Build.Obj("EnemyEffects", loader.panel.transform);
		// The versus panel gets five effect images, and the panel itself starts hidden.
		for (int i = 0; i < 5; i++)
			global::Build.Image("Effect" + i, loader.effectPanel.transform);
		return loader;
	}

	static void TrainerIn(Menu trainerMenu, Player player, Animator playerAnimator, Transform trainingSpot)
	{
		Transform parent = trainerMenu.transform;
		GameObject dummyObj = global::Build.Obj("Dummy", parent);
		Dummy dummy = global::Build.Add<Dummy>(dummyObj);
		dummy.playerObject = player.transform;
		dummy.trainingTransform = trainingSpot;
		dummy.playerAnimator = playerAnimator;
		dummy.dummyAnimator = global::Build.Add<Animator>(global::Build.Obj("PunchingBag", dummyObj.transform));
		// Two groups take turns: the idle buttons, Train and Back, are shown first, and the
		// Training group with Tap, hits and time left starts hidden. The Dummy holds them as
		// objects to hide and objects to show.
		GameObject idle = global::Build.Obj("TrainerButtons", parent);
		global::Build.Button("Train", idle.transform, dummy, "bringPlayerToTrainer");
		dummy.returnButton = Back(idle.transform);
		GameObject session = global::Build.Obj("Training", parent, false);
		global::Build.Button("Tap", session.transform, dummy, "tap");
		dummy.hitCountText = global::Build.Text("Hits", session.transform);
		dummy.timeText = global::Build.Text("TimeLeft", session.transform);
		dummy.objectsToHide = idle;
		dummy.objectsToShow = session;
		dummy.textBubble = Greeting("TrainerGreeting", session.transform, true, false);
	}

	/// <summary>A greeting bubble (TextBubble, inactive): child 0 the bubble, its child 0 the text.</summary>
	static GameObject Greeting(string name, Transform parent, bool isTrainer, bool isMagic)
	{
		GameObject go = global::Build.Obj(name, parent, false);
		TextBubble bubble = global::Build.Add<TextBubble>(go);
		bubble.isTrainer = isTrainer;
		bubble.isMagic = isMagic;
		global::Build.Set(bubble, "gameStatus", gs);
		// The image is created first, so it is child 0 of the bubble, and the text under it is its
		// child 0.
		Image image = global::Build.Image("Bubble", go.transform);
		bubble.greetText = global::Build.Text(name + "Text", image.transform);
		return go;
	}

	static void TrophiesIn(Menu trophyMenu)
	{
		Transform parent = trophyMenu.transform;
		GameObject panelObj = global::Build.Obj("TrophyShelf", parent);
		TrophyPanel panel = global::Build.Add<TrophyPanel>(panelObj);
		panel.gameStatus = gs;
		panel.emptyTrophy = new Sprite();
		panel.statsText = global::Build.Text("GameStats", parent);
		panel.bestScore = global::Build.Text("BestScore", parent);
		// One slot per trophy entry; if the trophy data is missing, the shelf gets no slots.
		int count = trophyCount();
		for (int i = 0; i < count; i++)
		{
			GameObject slotObj = global::Build.Obj("Trophy " + (i + 1), panelObj.transform);
			global::Build.Add<Image>(slotObj);
			TrophySlot slot = global::Build.Add<TrophySlot>(slotObj);
			// Each slot's button passes its own TrophySlot to the panel's description handler.
			global::Build.Add<Button>(slotObj).onClick.AddCall(panel, "showTrophyDescription", slot);
		}
		GameObject descObj = global::Build.Obj("TrophyDescription", parent, false);
		panel.trophyTitle = global::Build.Text("TrophyTitle", descObj.transform);
		panel.trophyIcon = global::Build.Image("TrophyIcon", descObj.transform);
		panel.trophyDescription = global::Build.Text("TrophyText", descObj.transform);
		global::Build.Button("Close trophy", descObj.transform, panel, "hideTrophyDescription");
		panel.trophyDescriptionObject = descObj;
		panel.backButtonObject = Back(parent).gameObject;

		// The unlock pop-up (active at load: its Awake registers it and hides it).
		GameObject popObj = global::Build.Obj("TrophyAnimation", canvas);
		TrophyAnimation pop = global::Build.Add<TrophyAnimation>(popObj);
		pop.gameStatus = gs;
		pop.trophyImage = global::Build.Image("TrophyImage", popObj.transform);
		pop.trophyText = global::Build.Text("TrophyUnlocked", popObj.transform);
		global::Build.Button("OK", popObj.transform, pop, "hideTrophy");
		// The pop-up clip hides it after a while, so the next one in the queue can show.
		SharedPrefabs.OnEnableClip(popObj, 3f, pop, "hideTrophy");
	}

	static int trophyCount()
	{
		TextAsset asset = Resources.Load<TextAsset>("Setup/Trophies");
		// Count is taken on the parsed JSON data. A list of 12 entries gives 12 slots named
		// "Trophy 1" to "Trophy 12", and a missing asset gives 0.
		return asset == null ? 0 : LitJson.JsonMapper.ToObject(asset.text).Count;
	}

	static void GemShopIn(Menu gemMenu)
	{
		Transform parent = gemMenu.transform;
		GameObject panelObj = global::Build.Obj("GemShelf", parent);
		GlobalItemPanel panel = global::Build.Add<GlobalItemPanel>(panelObj);
		GameObject descObj = global::Build.Obj("GemItemDescription", parent);
		// GlobalItemPanel's fields are set by name through Build.Set rather than assigned
		// directly.
		global::Build.Set(panel, "globalItemDescription", descObj);
		global::Build.Set(panel, "itemImage", global::Build.Image("GemItemImage", descObj.transform));
		global::Build.Set(panel, "itemTitleText", global::Build.Text("GemItemTitle", descObj.transform));
		global::Build.Set(panel, "itemDescriptionText", global::Build.Text("GemItemText", descObj.transform));
		global::Build.Set(panel, "itemPriceText", global::Build.Text("GemItemPrice", descObj.transform));
		global::Build.Set(panel, "itemQtyText", global::Build.Text("GemItemQty", descObj.transform));
		global::Build.Button("Buy with gems", descObj.transform, panel, "buyItem");
		// The close button needs no handler of the panel; it switches the description object off
		// itself.
		global::Build.Set(panel, "returnButton", global::Build.Button("Close item", descObj.transform, descObj, "SetActive", false));
		global::Build.Set(panel, "gemCountText", global::Build.Text("Gems", parent));
		global::Build.Set(panel, "buttonLeft", global::Build.Button("Previous gem items", parent, panel, "goLeft").gameObject);
		global::Build.Set(panel, "buttonRight", global::Build.Button("Next gem items", parent, panel, "goRight").gameObject);
		Back(parent);
	}

	static void TutorialIn(Transform parent)
	{
		// The tutorial starts hidden and has three pages, each with its own "Next tip" button.
		GameObject go = global::Build.Obj("Tutorial", parent, false);
		Tutorial tutorial = global::Build.Add<Tutorial>(go);
		string[] pages = { "Welcome to the palace.", "Buy gear in the shops.", "Fight in the arena." };
		for (int i = 0; i < pages.Length; i++)
		{
			GameObject page = global::Build.Obj("TutorialPage" + (i + 1), go.transform);
			global::Build.Text("TutorialText", page.transform, pages[i]);
			global::Build.Button("Next tip", page.transform, tutorial, "goToNext");
		}
		// The close button sits on the given parent, outside the tutorial object, and starts
		// hidden.
		tutorial.backButton = global::Build.Button("Close tutorial", parent, go, "SetActive", false);
		tutorial.backButton.gameObject.SetActive(false);
		// The first "initial" view of a new game presses the tutorial button: it opens the tutorial.
		cam.tutorialButton = global::Build.Button("Tutorial", mainMenu.transform, go, "SetActive", true);
		// The tutorial button first shows the tutorial object, then calls reset on it.
		Call(cam.tutorialButton, tutorial, "reset");
	}
}
