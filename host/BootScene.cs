// The first scene, "Boot": a Canvas with the InitialLoadScreen, its inactive "Loading..." text, and the load button
// wired (two persistent calls) to InitialLoadScreen.showLoad and loadGame, as the scene's button is.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class BootScene {

	public static void Register() {
		SceneManager.RegisterScene("Boot", build);
	}

	private static void build() {
		GameObject camera = Build.Obj("Main Camera");
		camera.tag = "MainCamera";
		Build.Add<Camera>(camera);

		GameObject canvas = Build.Obj("Canvas");
		Build.Add<Canvas>(canvas);

		InitialLoadScreen screen = Build.Add<InitialLoadScreen>(Build.Obj("InitialLoadScreen", canvas.transform));
		Text loadText = Build.Text("LoadText", screen.transform, "Loading...");
		loadText.gameObject.SetActive(false);
		screen.loadText = loadText.gameObject;

		Button load = Build.Button("Load", screen.transform, screen, "showLoad");
		load.onClick.AddCall(screen, "loadGame");
	}
}
