// Rules of the game's own classes that jobs rest on (issue 3), each through the game code that calls them:
// a missile's damage on arrival (job 21), learning into a free slot and unlearning (job 13), one menu shown
// at a time (jobs 7, 18, 25-27).
using System.Collections.Generic;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ClassesTests {

	static void call(object target, string method) {
		target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
	}

	/// <summary>A GameStatus on an inactive object: its fields only, without its Awake/Start.</summary>
	static GameStatus bareGameStatus() {
		GameStatus gs = Build.Add<GameStatus>(Build.Obj("GameStatus", null, false));
		JsonData data = JsonMapper.ToObject(Resources.Load<TextAsset>("Setup/Actions").text);
		List<Action> actions = new List<Action>();
		for (int i = 0; i < data.Count; i++)
			actions.Add(new Action(data[i], gs));
		Build.Set(gs, "actionList", actions);
		return gs;
	}

	[Fact]
	public void SpellMissileDamagesOnArrival() {
		Host.Start();
		if (!SceneManager.IsRegistered("BattleScene"))
			return; // needs the battle scene setup (issue 8)
		Random.InitState(1);
		SceneManager.LoadScene("BattleScene");
		Engine.RunSeconds(1);
		GameStatus gs = GameObject.Find("GameStatus").GetComponent<GameStatus>();
		Enemy enemy = gs.currentEnemy;
		enemy.HP = enemy.currentHP = 100;
		enemy.magicArmor = 0;
		enemy.chanceToBounce = 0;
		gs.getOpp().setBlock(false);
		gs.currentMana = 100;

		gs.getPlayer().cast(1f, "energyball", 19, false); // as GameStatus.doAction casts action 19
		Missile missile = Missile.missileList[0];
		Engine.Frame();
		Assert.Equal(100, enemy.currentHP); // still flying
		Engine.RunSeconds(0.5f);
		Assert.Equal(80, enemy.currentHP); // 20 magic damage, no magic armour
		Assert.Empty(Missile.missileList);
		Assert.False(missile.gameObject.activeSelf); // back in the pool
	}

	[Fact]
	public void LearnIntoTheFreeSlotAndUnlearn() {
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		GameStatus gs = bareGameStatus();
		gs.ability = 1; // one learned slot open beside the four base actions
		call(gs, "initiateSavedActionList");
		gs.saveActions();
		call(gs, "loadActions"); // base actions 0..3 learned into slots 0..3
		SavedAction[] saved = gs.getSavedActionList();
		saved[4].initiate(4, 0, 16); // fireball in the library, as a book adds it

		GameObject panelObj = Build.Obj("AbilityPanel", null, false);
		AbilityPanel panel = Build.Add<AbilityPanel>(panelObj);
		panel.gameStatus = gs;
		panel.actionSlotPrefab = PalacePrefabs.ActionSlotPrefab();
		panel.learnedSlotPanel = Build.Obj("Learned").transform;
		panel.actionDescriptionObject = Build.Obj("Description", null, false);
		Build.Add<ActionDescription>(panel.actionDescriptionObject).actionTitle = Build.Text("Title", panel.actionDescriptionObject.transform);
		panel.buttonPanel = Build.Obj("Buttons", null, false);
		panelObj.SetActive(true);

		ActionSlot library = panelObj.transform.GetChild(4).GetComponent<ActionSlot>();
		ActionSlot learned = panel.learnedSlotPanel.GetChild(4).GetComponent<ActionSlot>();
		library.showActionDescription();
		panel.learn();
		Assert.True(saved[4].isLearned);
		Assert.Equal(4, saved[4].learnedSlotID);
		Assert.Equal(4, SavedAction.learnedSlot[4]);
		Assert.False(learned.isEmptySlot());
		Assert.Equal(1, PlayerPrefs.GetInt("savedActionisLearned4"));

		library.showActionDescription();
		panel.unlearn();
		Assert.False(saved[4].isLearned);
		Assert.Equal(-1, SavedAction.learnedSlot[4]);
		Assert.True(learned.isEmptySlot());
		Assert.Equal(16, saved[4].getActionID()); // still in the library
	}

	[Fact]
	public void OneMenuIsShownAtATime() {
		Engine.Reset();
		GameStatus gs = bareGameStatus();
		GameObject canvas = Build.Obj("Canvas");
		MenuManager menus = Build.Add<MenuManager>(canvas);
		gs.Canvas = canvas.transform;
		Menu main = Build.Add<Menu>(Build.Obj("Main", canvas.transform));
		Menu dialog = Build.Add<Menu>(Build.Obj("Dialog", canvas.transform, false));
		Menu cinematic = Build.Add<Menu>(Build.Obj("Cinematic", canvas.transform, false));
		menus.currentMenu = menus.mainMenu = main;
		menus.dialogMenu = dialog;
		menus.cinematic = cinematic;

		gs.showDialog();
		Assert.True(dialog.gameObject.activeSelf);
		Assert.False(main.gameObject.activeSelf);
		Assert.False(gs.getMenuManager().isMainMenu());

		gs.startCinematic(); // as Cinematic.OnEnable calls it
		Assert.True(cinematic.gameObject.activeSelf);
		Assert.False(dialog.gameObject.activeSelf);

		menus.exitCinematic(); // as Cinematic.DeactivateCinematic calls it: back to the dialog
		Assert.True(dialog.gameObject.activeSelf);
		Assert.False(cinematic.gameObject.activeSelf);

		menus.goToMainMenu();
		Assert.True(main.gameObject.activeSelf);
		Assert.False(dialog.gameObject.activeSelf);
		Assert.True(gs.getMenuManager().isMainMenu());
	}
}
