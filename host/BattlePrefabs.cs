// Prefab setup for "BattleScene" (what Unity's prefab files would hold): the arenas
// Sprites/Arena/Scenes/SceneCamera1..6, the boss and critter prefabs, the pooled objects the battle code
// asks ObjectPooler for, the action button with its description, the effect icon, and the animation
// events that the fighters', bosses', critters' and menus' clips would call, registered on the Animator
// parameter that starts each clip.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class BattlePrefabs
{
	// Stand-in for the action button's icon art: a text screen cannot show the icon, so the button is named
	// after its action's title (what the icon depicts) when it starts.
	public class ActionLabel : MonoBehaviour
	{
		void Start()
		{
			PointerListener listener = GetComponent<PointerListener>();
			if (listener != null && listener.gameStatus != null)
				gameObject.name = listener.gameStatus.getActionByID(listener.id).getTitle();
		}
	}

	// Stand-in for an effect icon's art: its label names the effect (the action whose icon it shows) and is
	// called after its fighter ("PlayerEffect: Rogue", "OpponentEffect: Bash"), so `screen` shows the effects.
	public class EffectLabel : MonoBehaviour
	{
		public Image icon;
		public Text label;

		void LateUpdate()
		{
			GameStatus gs = GameStatus.getGameStatus();
			int id = icon.sprite == null ? -1 : System.Array.IndexOf(gs.getActionSpriteList(), icon.sprite);
			string title = id < 0 ? "" : id < gs.getActionList().Count ? gs.getActionByID(id).getTitle() : "Hunger";
			Transform fighter = transform.parent != null && transform.parent.parent != null ? transform.parent.parent.parent : null;
			label.name = (fighter != null ? fighter.name : "") + "Effect";
			label.text = title;
		}
	}

	static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

	// An inspector-field prefab: made once as an asset, made again after Engine.Reset destroyed it.
	static GameObject Asset(string key, System.Func<GameObject> make)
	{
		GameObject asset;
		if (!assets.TryGetValue(key, out asset) || asset == null)
		{
			asset = Engine.CreateAsset(make);
			assets[key] = asset;
		}
		return asset;
	}

	public static void Register()
	{
		for (int c = 1; c <= 6; c++)
		{
			int chapter = c;
			Resources.RegisterPrefab("Sprites/Arena/Scenes/SceneCamera" + c, () => Arena(chapter));
		}
		for (int i = 0; i < 8; i++)
		{
			int id = i;
			Resources.RegisterPrefab("Sprites/critters/critterPrefab/" + i + "_critter", () => BossPrefab("Critter" + id, BossKind.Critter));
		}
	}

	// ---- Arena: root, child 0 the camera (Camera, CameraController, AudioSource, Bounds), its child 0
	// the scrolling background, and the crowd (two PublicBubbles, the last two objectsToHide).
	static GameObject Arena(int chapter)
	{
		GameObject root = Build.Obj("SceneCamera" + chapter);
		GameObject cam = Build.Obj("Main Camera", root.transform);
		cam.tag = "MainCamera";
		Build.Add<Camera>(cam);
		Build.Add<AudioSource>(cam);
		GameObject background = Build.Obj("Background", cam.transform);
		Build.Add<scroll>(background);
		GameObject boundsObj = Build.Obj("Bounds", root.transform);
		BoxCollider2D bounds = Build.Add<BoxCollider2D>(boundsObj);
		bounds.size = new Vector2(12f, 6f);
		bounds.enabled = false;
		GameObject[] crowd = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			crowd[i] = Build.Obj("Crowd" + i, root.transform);
			GameObject bubbles = Build.Obj("Bubbles", crowd[i].transform);
			Build.Add<Canvas>(bubbles);
			PublicBubble pb = Build.Add<PublicBubble>(bubbles);
			pb.distance = i;
		}
		CameraController cc = Build.Add<CameraController>(cam);
		cc.isPalace = false;
		cc.Bounds = bounds;
		cc.objectsToHide = crowd;
		return root;
	}

	// ---- Bosses and critters: Boss and Animator at the root; each child of the root is a sprite part (Boss.initiate
	// keeps one renderer a child), so the effect locations sit under the body.
	public enum BossKind { Critter, Gladiator, Platformer, TankA, TankB, Healer, ExorcistA, ExorcistB }

	public static GameObject Boss(BossKind kind)
	{
		return Asset("boss" + kind, () => BossPrefab("Boss" + kind, kind));
	}

	static GameObject BossPrefab(string name, BossKind kind)
	{
		GameObject root = Build.Obj(name);
		Animator animator = Build.Add<Animator>(root);
		Boss boss = Build.Add<Boss>(root);
		GameObject body = Build.Obj("Body", root.transform);
		Build.Add<SpriteRenderer>(body);
		GameObject fx0 = Build.Obj("Effect0", body.transform);
		GameObject fx1 = Build.Obj("Effect1", body.transform);
		boss.effectLocation = new Transform[] { fx0.transform, fx1.transform };
		AddBossEvents(animator, boss, kind);
		return root;
	}

	// Stand-in for the final boss's intro states: each "goToNext" enters the next intro state, whose clip shows
	// the next opening cinematic (Boss.showNextCinematic); the last state's clip ends the wait instead
	// (Boss.showNextDialog), and the fight begins.
	public class ExorcistIntro : StateMachineBehaviour
	{
		public int cinematics = 5;
		int entered;
		Boss current;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Boss boss = animator.GetComponent<Boss>();
			// One behaviour serves every copy of the prefab: a new fight starts the intro again.
			if (boss != current)
			{
				current = boss;
				entered = 0;
			}
			entered++;
			if (entered <= cinematics)
				boss.showNextCinematic();
			else
				boss.showNextDialog();
		}
	}

	// The clips of the bosses and critters: the melee hit, the kill, and each boss's own moves; a move
	// that makes the opponent's controller wait (isWait) ends with Boss.finishAction.
	static void AddBossEvents(Animator a, Boss b, BossKind kind)
	{
		a.AddEvent("Hit_0", 0.2f, b, "hitOpponent");
		a.AddEvent("Hit_0", 0.4f, b, "moveBack");
		a.AddEvent("Hit_0", 0.45f, b, "finishAction");
		if (kind == BossKind.ExorcistA)
		{
			// The first form does not die: its kill clip turns it into the second form.
			a.AddEvent("kill", 0.5f, b, "finalBossTransform");
		}
		else
		{
			a.AddEvent("kill", 0.5f, b, "killPlayer");
			a.AddStateBehaviour("kill", new Kill());
		}
		switch (kind)
		{
			case BossKind.Gladiator:
				Move(a, b, "smash", "smashGround");
				break;
			case BossKind.Platformer:
				Move(a, b, "shoot", "castDarkMissile");
				Move(a, b, "Cast", "boss2SelfCast");
				Move(a, b, "ultimate", "chargeAttack");
				break;
			case BossKind.TankA:
				a.AddEvent("Transform", 0.3f, b, "makeTransformExplosion");
				a.AddEvent("Transform", 0.4f, b, "finishAction");
				a.AddEvent("Transform", 0.5f, b, "bossTransform");
				break;
			case BossKind.TankB:
				Move(a, b, "Cast", "castFireball");
				Move(a, b, "ultimate", "castBomb");
				break;
			case BossKind.Healer:
				Move(a, b, "shoot", "castRandomMissile");
				Move(a, b, "Cast", "boss2SelfCast");
				break;
			case BossKind.ExorcistA:
				a.AddStateBehaviour("goToNext", new ExorcistIntro());
				Move(a, b, "Cast", "castSlash");
				break;
			case BossKind.ExorcistB:
				Move(a, b, "Cast", "castSlash");
				Move(a, b, "bossShout", "shout");
				Move(a, b, "scream", "demonBreathOfFire");
				a.AddEvent("scream", 0.35f, b, "applyDemonBreath");
				break;
		}
	}

	// A boss move: its clip calls method, then finishAction.
	static void Move(Animator a, Boss b, string parameter, string method)
	{
		a.AddEvent(parameter, 0.3f, b, method);
		a.AddEvent(parameter, 0.5f, b, "finishAction");
	}

	// ---- The fighters' sprite clips (CharacterBuilder relays on the "Sprite" child).
	public static void AddFighterEvents(Animator a, CharacterBuilder cb)
	{
		a.AddEvent("Hit_0", 0.2f, cb, "hitOpponent");
		a.AddEvent("Hit_0", 0.4f, cb, "moveBack");
		a.AddEvent("Hit_0", 0.45f, cb, "finishAction");
		a.AddEvent("Hit_1", 0.2f, cb, "criticalHit");
		a.AddEvent("Hit_1", 0.4f, cb, "moveBack");
		a.AddEvent("Hit_1", 0.45f, cb, "finishAction");
		a.AddEvent("miss", 0.2f, cb, "miss");
		a.AddEvent("miss", 0.4f, cb, "moveBack");
		a.AddEvent("miss", 0.45f, cb, "finishAction");
		a.AddEvent("kill", 0.5f, cb, "killPlayer");
		a.AddStateBehaviour("kill", new Kill());
		a.AddEvent("backStab", 0.3f, cb, "backStab");
		a.AddEvent("backStab", 0.5f, cb, "finishAction");
		a.AddEvent("pierce", 0.3f, cb, "pierce");
		a.AddEvent("pierce", 0.5f, cb, "finishAction");
		a.AddEvent("bash", 0.3f, cb, "bash");
		a.AddEvent("bash", 0.5f, cb, "finishAction");
		a.AddEvent("breakshield", 0.5f, cb, "finishAction");
		a.AddEvent("pickpocket", 0.5f, cb, "finishAction");
	}

	// ---- UI prefabs held by inspector fields.
	public static GameObject ActionButton()
	{
		return Asset("actionButton", () =>
		{
			GameObject root = Build.Obj("ActionButton");
			Build.Add<Image>(root);
			Button button = Build.Add<Button>(root);
			Image icon = Build.Image("Icon", root.transform);
			PointerListener pl = Build.Add<PointerListener>(root);
			pl.button = button;
			pl.iconImage = icon;
			pl.descriptionPrefab = ActionDescriptionPrefab();
			button.onClick.AddCall(pl, "click");
			Build.Add<ActionLabel>(root);
			return root;
		});
	}

	static GameObject ActionDescriptionPrefab()
	{
		return Asset("actionDescription", () =>
		{
			GameObject root = Build.Obj("ActionDescription");
			ActionDescription ad = Build.Add<ActionDescription>(root);
			ad.actionTitle = Build.Text("Title", root.transform);
			ad.actionDescription = Build.Text("Description", root.transform);
			ad.actionCost = Build.Text("Cost", root.transform);
			return root;
		});
	}

	public static GameObject EffectImage()
	{
		return Asset("effectImage", () =>
		{
			GameObject root = Build.Obj("EffectImage");
			EffectLabel effectLabel = Build.Add<EffectLabel>(root);
			effectLabel.icon = Build.Add<Image>(root);
			effectLabel.label = Build.Text("Effect", root.transform);
			return root;
		});
	}

	// ---- The objects the battle code asks ObjectPooler for, by name.
	static readonly string[] plainPooled = {
		"dust", "dustmissile", "shoutPrefab", "levelUpPrefab", "attributePrefab",
		"strenghtenSpellPrefab", "roguePrefab", "channelingPrefab", "bleedingPrefab", "stunPrefab", "burnPrefab",
		"greenburnPrefab", "poisonPrefab", "freezePrefab", "shieldPrefab", "berserkPrefab", "strenghtenPrefab",
		"powerPrefab", "curePrefab", "magicshieldPrefab", "regenPrefab", "breakshieldPrefab", "hastePrefab",
		"weakenPrefab", "spikePrefab", "manaburnPrefab", "pickpocketPrefab", "chargePrefab", "healPrefab",
		"backstabExplosionPrefab", "bloodSplatter", "deadExplosionPrefab", "hitGroundExplosionPrefab",
		"bashGroundExplosionPrefab", "powerExplosionPrefab", "experienceExplosionPrefab", "bombExplosionPrefab",
		"demonBreathPrefab", "transformExplosionPrefab", "bashExplosionPrefab", "blueBombExplosionPrefab",
		"machineGunExplosionPrefab",
	};
	static readonly string[] splashPooled = { "sleepPrefab", "manastealPrefab" };

	// Spells that fly at the opponent (the others are self effects or melee clips).
	static readonly string[] missileSpells = {
		"slash", "fireball", "poisonball", "frostball", "energyball", "greenfireball", "thunderball",
		"weaken", "sing", "bleed", "stun", "breakshield", "pickpocket",
	};

	/// <summary>The prefab assets for ObjectPooler.pooledObjects, each named by its pool key.</summary>
	public static GameObject[] PooledObjects()
	{
		List<GameObject> pooled = new List<GameObject>();
		foreach (string name in plainPooled)
		{
			string n = name;
			pooled.Add(Asset("pool:" + n, () => Build.Obj(n)));
		}
		foreach (string name in splashPooled)
		{
			string n = name;
			pooled.Add(Asset("pool:" + n, () => { GameObject o = Build.Obj(n); Build.Add<SplashEffect>(o); return o; }));
		}
		pooled.Add(Asset("pool:consumePrefab", SharedPrefabs.ConsumedItem));
		pooled.Add(Asset("pool:CBT", SharedPrefabs.FloatingText));
		pooled.Add(Asset("pool:textBubble", SharedPrefabs.SpeechBubble));
		pooled.Add(Asset("pool:throwablePrefab", () => MissileObj("throwablePrefab")));
		foreach (string spell in missileSpells)
		{
			string n = spell + "SpellPrefab";
			pooled.Add(Asset("pool:" + n, () => MissileObj(n)));
		}
		return pooled.ToArray();
	}

	static GameObject MissileObj(string name)
	{
		GameObject o = Build.Obj(name);
		Build.Add<Missile>(o);
		Build.Add<SpriteRenderer>(Build.Obj("Sprite", o.transform));
		return o;
	}
}
