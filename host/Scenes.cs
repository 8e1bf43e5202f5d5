// Registers every scene and prefab of the game with the engine stand-in (what Unity's build settings list).
public static class Scenes {

	public static void Init() {
		BootScene.Register();
		GladiatorsScene.Register();
		PalaceScene.Register();
		BattleSceneSetup.Register();
	}
}
