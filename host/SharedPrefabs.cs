// Scene setup (what Unity's prefab and scene files would create) for the parts the Palace and the BattleScene
// share: the prefabs loaded from Resources (item slot, item, gold, text bubble, point animation, dead explosion,
// the cinematic speakers) and helpers that build the shared scene parts (inventory with its MenuFinder, a shop
// MenuFinder, the warning screen, the book screen, the cinematic, bars, the player's portrait builder).
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public static class SharedPrefabs
{
	/// <summary>Registers the shared prefabs with Resources (safe to call from more than one scene setup).</summary>
	public static void Register()
	{
		Resources.RegisterPrefab("Prefabs/Slot", makeSlot);
		Resources.RegisterPrefab("Prefabs/Item", makeItem);
		Resources.RegisterPrefab("Prefabs/GoldItem", makeGoldItem);
		Resources.RegisterPrefab("Prefabs/textBubblePrefab", makeTextBubble);
		Resources.RegisterPrefab("Misc/PointAddedAnimation", () => Build.Obj("PointAddedAnimation"));
		Resources.RegisterPrefab("Spells/Explosions/deadExplosionPrefab", () => Build.Obj("deadExplosion"));
		foreach (string speaker in speakerNames())
		{
			string name = speaker;
			Resources.RegisterPrefab("Cinematic/" + name, () => makeSpeaker(name));
		}
	}

	// ---- prefabs ----

	/// <summary>A bag or shop slot: ItemSlot and Image, no children (an item is its child 0).</summary>
	static GameObject makeSlot()
	{
		GameObject slot = Build.Obj("Slot");
		Build.Add<Image>(slot);
		Build.Add<ItemSlot>(slot);
		return slot;
	}

	/// <summary>An item: Image, ItemData and a Button that opens its description; child 0 level text, child 1
	/// quantity text, then the glow (with three enchantment marks) and the durability bar.</summary>
	static GameObject makeItem()
	{
		GameObject item = Build.Obj("Item");
		Build.Add<Image>(item);
		ItemData data = Build.Add<ItemData>(item);
		Button button = Build.Add<Button>(item);
		button.onClick.AddCall(data, "ShowItemDescription");
		RaycastGate gate = Build.Add<RaycastGate>(item);
		gate.image = item.GetComponent<Image>();
		gate.button = button;
		Build.Text("Level", item.transform);
		Build.Text("Quantity", item.transform);
		Image glow = Build.Image("Glow", item.transform);
		GameObject marks = Build.Obj("Enchantments", glow.transform);
		Build.Image("Fire", marks.transform).gameObject.SetActive(false);
		Build.Image("Energy", marks.transform).gameObject.SetActive(false);
		Build.Image("Poison", marks.transform).gameObject.SetActive(false);
		GameObject bar = Build.Obj("Bar", item.transform);
		Image green = Build.Image("Green", bar.transform);
		Build.Set(data, "itemGlow", glow.gameObject);
		Build.Set(data, "itemBar", bar);
		Build.Set(data, "itemGreenBarImg", green);
		return item;
	}

	static GameObject makeGoldItem()
	{
		GameObject gold = Build.Obj("Gold");
		Build.Text("GoldText", gold.transform);
		return gold;
	}

	/// <summary>A crowd bubble (saved inactive, battle mode): child 0 the bubble image, its child 0 the text.</summary>
	static GameObject makeTextBubble()
	{
		GameObject bubble = Build.Obj("textBubble", null, false);
		TextBubble tb = Build.Add<TextBubble>(bubble);
		Image image = Build.Image("Bubble", bubble.transform);
		Text text = Build.Text("BubbleText", image.transform);
		tb.greetText = text;
		tb.isBattle = true;
		Build.Set(tb, "bubbleSprites", new Sprite[] { new Sprite(), new Sprite(), new Sprite() });
		return bubble;
	}

	/// <summary>A cinematic speaker: a root with child 0 carrying the Animator the cinematic triggers.</summary>
	static GameObject makeSpeaker(string name)
	{
		GameObject speaker = Build.Obj(name);
		GameObject picture = Build.Obj("Picture", speaker.transform);
		Build.Add<Image>(picture);
		Build.Add<Animator>(picture);
		return speaker;
	}

	/// <summary>The speaker names that Setup/Cinematics uses (each needs a Cinematic/NAME prefab).</summary>
	static List<string> speakerNames()
	{
		List<string> names = new List<string>();
		TextAsset asset = Resources.Load<TextAsset>("Setup/Cinematics");
		if (asset == null)
			return names;
		JsonData data = JsonMapper.ToObject(asset.text);
		for (int i = 0; i < data.Count; i++)
		{
			JsonData speakers = data[i]["speakers"];
			for (int j = 0; j < speakers.Count; j++)
			{
				string name = speakers[j]["name"].ToString();
				if (!names.Contains(name))
					names.Add(name);
			}
		}
		return names;
	}

	// ---- shared scene parts ----

	/// <summary>The floating combat text that Player shows (pooled as "CBT", saved inactive as the pooler hands it
	/// out): its rising clip ends by turning it off, which frees it for the next text.</summary>
	public static GameObject FloatingText()
	{
		GameObject go = Build.Obj("CBT", null, false);
		Build.Add<Text>(go);
		OnEnableClip(go, 1f, Build.Add<TurnOff>(go), "turnOff");
		return go;
	}

	/// <summary>The Player's speech bubble (pooled as "textBubble"): child 0 the bubble, its child 0 the text.</summary>
	public static GameObject SpeechBubble()
	{
		GameObject go = Build.Obj("textBubble");
		GameObject bubble = Build.Obj("Bubble", go.transform);
		Build.Add<Image>(bubble);
		Build.Text("Text", bubble.transform);
		return go;
	}

	/// <summary>An eaten or read item floating up (pooled as "consumePrefab"): child 0's child 0 shows its sprite.</summary>
	public static GameObject ConsumedItem()
	{
		GameObject go = Build.Obj("consumePrefab");
		Build.Add<SpriteRenderer>(Build.Obj("Item", Build.Obj("Float", go.transform).transform));
		return go;
	}

	/// <summary>Registers a clip that plays when the object is enabled (the Animator's default state) and calls
	/// target.method after delay seconds.</summary>
	public static void OnEnableClip(GameObject go, float delay, UnityEngine.Object target, string method, params object[] args)
	{
		Animator animator = go.GetComponent<Animator>();
		if (animator == null)
			animator = Build.Add<Animator>(go);
		DefaultClip clip = go.GetComponent<DefaultClip>();
		if (clip == null)
		{
			clip = Build.Add<DefaultClip>(go);
			clip.animator = animator;
		}
		animator.AddEvent(DefaultClip.Parameter, delay, target, method, args);
	}

	/// <summary>An HP/MP/SP bar: an Image with a TrailingBar (its trail is a child image).</summary>
	public static Image Bar(string name, Transform parent)
	{
		Image bar = Build.Image(name, parent);
		Image trail = Build.Image(name + "Trail", parent);
		TrailingBar tb = Build.Add<TrailingBar>(bar.gameObject);
		tb.selfImage = bar;
		tb.trailImage = trail;
		return bar;
	}

	/// <summary>The 9 parts a CharacterBuilder draws, in SavedCharacterDisplay.getSprite's order.</summary>
	public static readonly string[] CharacterParts = { "Body", "Eyes", "Brows", "Hair", "Armor", "Beard", "Helmet", "Shield", "Weapon" };

	/// <summary>A character drawn as 9 UI images (isImage), e.g. the player's picture outside battle.</summary>
	public static CharacterBuilder CharacterImage(string name, Transform parent, GameStatus gameStatus, bool isPlayer, Player player)
	{
		GameObject root = Build.Obj(name, parent);
		CharacterBuilder cb = Build.Add<CharacterBuilder>(root);
		cb.gameStatus = gameStatus;
		cb.isImage = true;
		cb.isPlayer = isPlayer;
		cb.player = player;
		foreach (string part in CharacterParts)
			Build.Image(part, root.transform);
		return cb;
	}

	/// <summary>The modal warning window (inactive) with its text and an OK button.</summary>
	public static WarningScreen WarningScreen(Transform parent)
	{
		GameObject go = Build.Obj("WarningScreen", parent);
		WarningScreen warning = Build.Add<WarningScreen>(go);
		warning.warningText = Build.Text("WarningText", go.transform);
		Build.Button("OK", go.transform, warning, "hideWarningWindow");
		go.SetActive(false);
		return warning;
	}

	/// <summary>One ability slot (library, learned or book slot): its icon's Button shows the description.</summary>
	public static ActionSlot ActionSlot(string name, Transform parent, AbilityPanel abilityPanel)
	{
		GameObject go = Build.Obj(name, parent);
		Build.Add<Image>(go);
		ActionSlot slot = Build.Add<ActionSlot>(go);
		slot.abilityPanel = abilityPanel;
		slot.backgroundImage = Build.Image("Background", go.transform);
		slot.emptyBackground = Build.Obj("Empty", go.transform);
		slot.actionObject = Build.Obj("Action", go.transform, false);
		slot.actionImage = Build.Add<Image>(slot.actionObject);
		// The click goes to the action's icon, which the game shows only while the slot holds an action.
		Build.Add<Button>(slot.actionObject).onClick.AddCall(slot, "showActionDescription");
		slot.levelText = Build.Text("Level", go.transform);
		Build.Add<ActionSlotName>(go).slot = slot;
		return slot;
	}

	/// <summary>The book screen (inactive): the book picture and its three ability slots.</summary>
	public static BookScreen BookScreen(Transform parent, GameStatus gameStatus, AbilityPanel abilityPanel)
	{
		GameObject go = Build.Obj("BookScreen", parent);
		BookScreen book = Build.Add<BookScreen>(go);
		Build.Add<Cover>(go);
		book.gameStatus = gameStatus;
		book.bookImage = Build.Image("BookImage", go.transform);
		book.actionSlots = new ActionSlot[3];
		for (int i = 0; i < 3; i++)
			book.actionSlots[i] = ActionSlot("Book ability " + (i + 1), go.transform, abilityPanel);
		book.descriptionObject = Build.Obj("BookDescription", go.transform);
		go.SetActive(false);
		return book;
	}

	/// <summary>The item description of a MenuFinder: panel, item slot, title, text and one button panel for
	/// each kind of item, wired to the inventory's handlers; each panel also has Close.</summary>
	public static MenuFinder MenuFinder(string name, Transform parent, Inventory inv)
	{
		GameObject go = Build.Obj(name, parent);
		MenuFinder mf = Build.Add<MenuFinder>(go);
		mf.inv = inv;
		GameObject panel = Build.Obj("ItemDescription", go.transform, false);
		mf.descriptionPanel = panel;
		mf.itemDescriptionSlot = Build.Obj("DescriptionSlot", panel.transform).transform;
		mf.itemTitle = Build.Text("ItemTitle", panel.transform).transform;
		mf.itemDescription = Build.Text("ItemText", panel.transform).transform;
		mf.buttonPanelEquip = ButtonPanel("EquipPanel", panel.transform, mf, inv, "Equip", "equipItem");
		mf.buttonPanelUnequip = ButtonPanel("UnequipPanel", panel.transform, mf, inv, "Unequip", "unequipItem");
		mf.buttonPanelThrowable = ButtonPanel("ThrowPanel", panel.transform, mf, inv, "Throw", "throwItem");
		mf.buttonPanelPotion = ButtonPanel("PotionPanel", panel.transform, mf, inv, "Use", "consumeItem", "Throw", "throwItem");
		mf.buttonPanelFood = ButtonPanel("FoodPanel", panel.transform, mf, inv, "Eat", "eatItem");
		mf.buttonPanelScroll = ButtonPanel("ScrollPanel", panel.transform, mf, inv, "Read scroll", "readScrollItem");
		mf.buttonPanelBook = ButtonPanel("BookPanel", panel.transform, mf, inv, "Read book", "readBookItem");
		mf.buttonPanelNothing = ButtonPanel("NothingPanel", panel.transform, mf, inv);
		mf.buttonPanelSell = PricePanel("SellPanel", panel.transform, mf, inv, "Sell", "sellItem");
		mf.buttonPanelBuy = PricePanel("BuyPanel", panel.transform, mf, inv, "Buy", "buyItem");
		return mf;
	}

	/// <summary>An inactive panel of buttons (label, handler pairs on the inventory) ending with Close.</summary>
	static Transform ButtonPanel(string name, Transform parent, MenuFinder mf, Inventory inv, params string[] labelsAndMethods)
	{
		GameObject panel = Build.Obj(name, parent, false);
		for (int i = 0; i + 1 < labelsAndMethods.Length; i += 2)
			Build.Button(labelsAndMethods[i], panel.transform, inv, labelsAndMethods[i + 1]);
		Build.Button("Close", panel.transform, mf, "closeItemDescription");
		return panel.transform;
	}

	/// <summary>The buy or sell panel: child 0 is the button, whose child 1 shows the price.</summary>
	static Transform PricePanel(string name, Transform parent, MenuFinder mf, Inventory inv, string label, string method)
	{
		GameObject panel = Build.Obj(name, parent, false);
		Button button = Build.Button(label, panel.transform, inv, method);
		Build.Text("Price", button.transform);
		Build.Button("Close", panel.transform, mf, "closeItemDescription");
		return panel.transform;
	}

	/// <summary>The object named "Inventory" (Inventory + ItemDatabase) with its bag and equipment panels under
	/// panelParent, its MenuFinder (under descriptionParent, default panelParent), and the gold text. The caller
	/// sets player, warningScreen, readBookScreen.</summary>
	public static Inventory Inventory(Transform panelParent, GameStatus gameStatus, Transform descriptionParent = null)
	{
		GameObject go = Build.Obj("Inventory");
		Inventory inv = Build.Add<Inventory>(go);
		Build.Add<ItemDatabase>(go);
		inv.gameStatus = gameStatus;
		GameObject panel = Build.Obj("InventoryPanel", panelParent);
		inv.inventoryPanel = panel;
		inv.inventorySlotPanel = Build.Obj("Bag", panel.transform).transform;
		GameObject equipment = Build.Obj("Equipment", panel.transform);
		inv.equipedSlotPanel = equipment.transform;
		string[] slots = { "Weapon slot", "Helmet slot", "Shield slot", "Armor slot", "Ring slot", "Second ring slot" };
		foreach (string slotName in slots)
		{
			GameObject slot = Build.Obj(slotName, equipment.transform);
			Build.Add<Image>(slot);
			Build.Add<ItemSlot>(slot).location = 1;
			Build.Image("Placeholder", slot.transform);
			Build.Image("Glow", slot.transform).gameObject.SetActive(false);
		}
		inv.goldText = new Text[] { Build.Text("Gold", panel.transform) };
		inv.enchantAnimationPrefab = Engine.CreateAsset(() => Build.Obj("EnchantAnimation"));
		inv.sellAnimationPrefab = Engine.CreateAsset(() => Build.Obj("SellAnimation"));
		inv.menuFinder = MenuFinder("InventoryMenuFinder", descriptionParent != null ? descriptionParent : panelParent, inv);
		return inv;
	}

	/// <summary>The cinematic (inactive): its Animator, speaker bank, left and right speakers (Animator +
	/// SpeakerObject, child 0 the slot), the two speech bubbles (CinematicText) and Next/Skip. The clips' events
	/// are registered on the animators.</summary>
	public static Cinematic Cinematic(Transform parent, GameStatus gameStatus)
	{
		GameObject go = Build.Obj("Cinematic", parent, false);
		Animator animator = Build.Add<Animator>(go);
		Cinematic cinematic = Build.Add<Cinematic>(go);
		cinematic.gameStatus = gameStatus;
		cinematic.speakerBank = Build.Obj("SpeakerBank", go.transform).transform;
		cinematic.speakerLeft = Speaker("SpeakerLeft", go.transform);
		cinematic.speakerRight = Speaker("SpeakerRight", go.transform);
		cinematic.spokenTextLeft = SpeechBubble("BubbleLeft", go.transform);
		cinematic.spokenTextRight = SpeechBubble("BubbleRight", go.transform);
		cinematic.textPanelLeft = cinematic.spokenTextLeft.transform.parent.gameObject;
		cinematic.textPanelRight = cinematic.spokenTextRight.transform.parent.gameObject;
		cinematic.nextButton = Build.Button("Next", go.transform, cinematic, "showNextDialog").gameObject;
		cinematic.skipButton = Build.Button("Skip", go.transform, cinematic, "hideCinematic").gameObject;
		// The opening clip brings in the first speaker; the closing clip (after the speakers' own) deactivates it.
		OnEnableClip(go, 0.5f, cinematic, "updateCinematic");
		animator.AddEvent("off", 0.5f, cinematic, "DeactivateCinematic");
		return cinematic;
	}

	static GameObject Speaker(string name, Transform parent)
	{
		GameObject speaker = Build.Obj(name, parent, false);
		Animator animator = Build.Add<Animator>(speaker);
		SpeakerObject so = Build.Add<SpeakerObject>(speaker);
		Build.Obj("Slot", speaker.transform);
		// The speaker's entry clip opens its first line; its closing clip banks the portrait (and shows the next).
		OnEnableClip(speaker, 0.25f, so, "showNextDialog");
		animator.AddEvent("off", 0.25f, so, "hideObject");
		return speaker;
	}

	static Text SpeechBubble(string name, Transform parent)
	{
		GameObject bubble = Build.Obj(name, parent, false);
		CinematicText ct = Build.Add<CinematicText>(bubble);
		// The bubble's opening clip shows Next and Skip.
		OnEnableClip(bubble, 0.1f, ct, "showButton");
		return Build.Text(name + "Text", bubble.transform);
	}
}
