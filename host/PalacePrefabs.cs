// Scene setup for the prefabs only the Palace uses (what Unity's prefab files would create): the enemy slots of
// the enemy list, the gem shop's item slot, the ability slot, the shop's page dot and price tag, and the
// ObjectPooler entries the palace asks for.
using UnityEngine;
using UnityEngine.UI;

public static class PalacePrefabs
{
	public static void Register()
	{
		Resources.RegisterPrefab("Prefabs/Character/EnemySlot", makeEnemySlot);
		Resources.RegisterPrefab("Prefabs/Character/EnemyDeadSlot", () => { GameObject go = Build.Obj("Defeated"); Build.Text("Dead", go.transform, "Defeated"); return go; });
		Resources.RegisterPrefab("Misc/global_item_slot_prefab", makeGlobalItem);
	}

	/// <summary>An enemy of the list: EnemySlot with a Button that starts the fight; child 0 the portrait
	/// (CharacterBuilder in image mode, 9 part images), then name, class, level and "locked" texts.</summary>
	static GameObject makeEnemySlot()
	{
		GameObject go = Build.Obj("Enemy");
		Build.Add<Image>(go);
		EnemySlot slot = Build.Add<EnemySlot>(go);
		Build.Add<Button>(go).onClick.AddCall(slot, "startBattle");
		GameObject face = Build.Obj("Portrait", go.transform);
		CharacterBuilder cb = Build.Add<CharacterBuilder>(face);
		cb.isImage = true;
		for (int i = 0; i < 9; i++)
			Build.Image("Part" + i, face.transform);
		slot.nameText = Build.Text("EnemyName", go.transform);
		slot.classText = Build.Text("EnemyClass", go.transform);
		slot.levelText = Build.Text("EnemyLevel", go.transform);
		slot.lockedText = Build.Text("EnemyLocked", go.transform);
		slot.flag = Build.Obj("Flag", go.transform);
		ButtonName label = Build.Add<ButtonName>(go);
		label.source = slot.nameText;
		label.prefix = "Fight ";
		label.fallback = "Locked enemy";
		return go;
	}

	/// <summary>A gem shop slot: GlobalItem and CanvasGroup; the not-owned panel's Button opens the description, and
	/// the owned panel's button switches the item on or off for the next run.</summary>
	static GameObject makeGlobalItem()
	{
		GameObject go = Build.Obj("GemItem");
		Build.Add<Image>(go);
		Build.Add<CanvasGroup>(go);
		GlobalItem item = Build.Add<GlobalItem>(go);
		GameObject owned = Build.Obj("Owned", go.transform);
		Button toggle = Build.Button("Use next run", owned.transform, item, "toggleGlobalItem");
		Build.Set(item, "toggleItem", toggle);
		Build.Set(item, "ownedPanel", owned);
		GameObject notOwned = Build.Obj("NotOwned", go.transform);
		Build.Add<Button>(notOwned).onClick.AddCall(item, "onClick");
		Build.Set(item, "notOwnedPanel", notOwned);
		GameObject price = Build.Obj("Price", go.transform);
		Build.Set(item, "priceObject", price);
		Build.Set(item, "priceText", Build.Text("GemPrice", price.transform));
		Build.Set(item, "checkMarkObject", Build.Obj("CheckMark", owned.transform));
		Build.Set(item, "itemImage", Build.Image("GemItemPicture", go.transform));
		Text title = Build.Text("GemItemName", go.transform);
		Build.Set(item, "titleText", title);
		Build.Set(item, "qtyText", Build.Text("GemItemCount", go.transform));
		ButtonName label = Build.Add<ButtonName>(notOwned);
		label.source = title;
		label.prefix = "Gem item: ";
		return go;
	}

	/// <summary>The ability slot the AbilityPanel instantiates (library and learned slots).</summary>
	public static GameObject ActionSlotPrefab()
	{
		return Engine.CreateAsset(() => SharedPrefabs.ActionSlot("Ability", null, null).gameObject);
	}

	/// <summary>A shop page dot: PageIndicator with a Button; child 0 (shown on the current page) holds the page
	/// number text.</summary>
	public static GameObject PageDotPrefab()
	{
		return Engine.CreateAsset(() =>
		{
			GameObject go = Build.Obj("Page");
			Build.Add<Image>(go);
			PageIndicator dot = Build.Add<PageIndicator>(go);
			Build.Add<Button>(go).onClick.AddCall(dot, "goToPage");
			GameObject on = Build.Obj("Current", go.transform);
			ButtonName label = Build.Add<ButtonName>(go);
			label.source = Build.Text("PageNumber", on.transform);
			label.prefix = "Page ";
			return go;
		});
	}

	/// <summary>The price tag the shops put on each item (a Text).</summary>
	public static GameObject PriceTagPrefab()
	{
		return Engine.CreateAsset(() => { GameObject go = Build.Obj("Price"); Build.Add<Text>(go); return go; });
	}

	/// <summary>The ObjectPooler entries the palace asks for (prefab assets keyed by name): the floating combat
	/// texts, dust and speech bubble the Player keeps, the eaten or read item floating up, the potion missile, and
	/// the splash effects of level-ups, points, books, training and potion effects.</summary>
	public static GameObject[] PooledObjects()
	{
		System.Collections.Generic.List<GameObject> list = new System.Collections.Generic.List<GameObject>();
		list.Add(Engine.CreateAsset(SharedPrefabs.FloatingText));
		list.Add(Engine.CreateAsset(SharedPrefabs.SpeechBubble));
		list.Add(Engine.CreateAsset(SharedPrefabs.ConsumedItem));
		list.Add(Engine.CreateAsset(() =>
		{
			GameObject go = Build.Obj("throwablePrefab");
			Build.Add<SpriteRenderer>(Build.Obj("Sprite", go.transform));
			Build.Add<Missile>(go);
			return go;
		}));
		string[] plain = { "dust", "dustmissile", "levelUpPrefab", "attributePrefab", "strenghtenSpellPrefab",
			"powerExplosionPrefab", "experienceExplosionPrefab", "shoutPrefab", "roguePrefab", "channelingPrefab",
			"bleedingPrefab", "stunPrefab", "burnPrefab", "greenburnPrefab", "poisonPrefab", "freezePrefab",
			"shieldPrefab", "berserkPrefab", "strenghtenPrefab", "curePrefab", "magicshieldPrefab", "regenPrefab",
			"breakshieldPrefab", "healPrefab", "hastePrefab", "weakenPrefab", "spikePrefab", "manaburnPrefab",
			"sleepPrefab", "manastealPrefab", "bloodSplatter", "hitGroundExplosionPrefab" };
		foreach (string name in plain)
		{
			string key = name;
			list.Add(Engine.CreateAsset(() => Build.Obj(key)));
		}
		return list.ToArray();
	}
}
