// The console host: plays Unity's part for a user at a terminal (or a test). Start() loads the first scene;
// Execute(line) runs one typed command and returns what it prints.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host {

	public const string Usage = "commands: screen | click N|NAME | press N | release N | type NAME TEXT | key K | wait S | quit";
	private const float ActionSeconds = 0.1f;
	private static List<Button> numbered = new List<Button>();

	public static bool QuitRequested { get; private set; }

	/// <summary>Restarts the engine, registers scenes and prefabs, loads "Boot" and runs a few frames.</summary>
	public static void Start() {
		Engine.Reset();
		QuitRequested = false;
		numbered = new List<Button>();
		Scenes.Init();
		SceneManager.LoadScene("Boot");
		Engine.RunSeconds(ActionSeconds);
	}

	/// <summary>Runs one typed command and returns what it prints.</summary>
	public static string Execute(string commandLine) {
		string line = (commandLine ?? "").Trim();
		if (line.Length == 0)
			return "";
		string[] parts = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
		string command = parts[0].ToLowerInvariant();
		string rest = parts.Length > 1 ? parts[1].Trim() : "";
		Engine.notices.Clear();
		StringBuilder output = new StringBuilder();
		try {
			if (!Run(command, rest, output))
				return output.ToString();
		} catch (Exception e) {
			// As Unity logs an exception from a handler and goes on, the host reports it and keeps running.
			output.Append("exception: " + e.GetType().Name + ": " + e.Message);
		}
		foreach (string notice in Engine.notices)
			output.Append("\n" + notice);
		Engine.notices.Clear();
		return output.ToString();
	}

	/// <summary>Runs one command into output; false when output is the whole answer (usage, quit).</summary>
	private static bool Run(string command, string rest, StringBuilder output) {
		switch (command) {
			case "screen":
				output.Append(Screen());
				break;
			case "click":
				output.Append(Click(rest));
				break;
			case "press":
			case "release":
				output.Append(Pointer(rest, command == "press"));
				break;
			case "type":
				output.Append(Type(rest));
				break;
			case "key":
				if (rest.Length == 0) {
					output.Append(Usage);
					return false;
				}
				Input.PressKey(rest);
				Engine.RunSeconds(ActionSeconds);
				output.Append("key " + rest);
				break;
			case "wait":
				float seconds;
				if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0) {
					output.Append(Usage);
					return false;
				}
				Engine.RunSeconds(seconds);
				output.Append("waited " + rest + " s");
				break;
			case "quit":
				// As Unity on quitting: the scene's objects are destroyed (OnDisable/OnDestroy, where the game saves).
				foreach (GameObject go in Engine.AllSceneObjects())
					if (go.transform.parent == null)
						UnityEngine.Object.DestroyImmediate(go);
				PlayerPrefs.Save();
				QuitRequested = true;
				output.Append("bye");
				return false;
			default:
				output.Append(Usage);
				return false;
		}
		return true;
	}

	/// <summary>The text of every active, enabled Text (`name: text`), every active InputField (`input NAME: text`,
	/// the NAME for `type`), then every active, interactable Button not beneath an active Cover numbered (`[N] name`).</summary>
	private static string Screen() {
		StringBuilder sb = new StringBuilder();
		List<GameObject> order = HierarchyOrder();
		foreach (GameObject go in order) {
			Text t = go.GetComponent<Text>();
			if (t != null && t.enabled && go.activeInHierarchy && t.text.Length > 0)
				sb.Append(go.name + ": " + t.text + "\n");
		}
		foreach (GameObject go in order) {
			InputField field = go.GetComponent<InputField>();
			if (field != null && field.enabled && go.activeInHierarchy)
				sb.Append("input " + go.name + ": " + field.text + "\n");
		}
		numbered = Buttons(order);
		for (int i = 0; i < numbered.Count; i++)
			sb.Append("[" + (i + 1) + "] " + numbered[i].gameObject.name + "\n");
		if (sb.Length == 0)
			sb.Append("(nothing on screen)\n");
		return sb.ToString().TrimEnd('\n');
	}

	private static List<GameObject> HierarchyOrder() {
		List<GameObject> order = new List<GameObject>();
		foreach (GameObject go in Engine.AllSceneObjects())
			if (go.transform.parent == null)
				Walk(go.transform, order);
		return order;
	}

	private static void Walk(Transform t, List<GameObject> order) {
		order.Add(t.gameObject);
		for (int i = 0; i < t.childCount; i++)
			Walk(t.GetChild(i), order);
	}

	private static List<Button> Buttons(List<GameObject> order) {
		List<Button> list = new List<Button>();
		int top = 0;
		for (int i = 0; i < order.Count; i++)
			if (order[i].activeInHierarchy && order[i].GetComponent<Cover>() != null)
				top = i;
		foreach (GameObject go in order.GetRange(top, order.Count - top)) {
			Button b = go.GetComponent<Button>();
			if (Usable(b))
				list.Add(b);
		}
		return list;
	}

	private static bool Usable(Button b) {
		return b != null && b.enabled && b.gameObject.activeInHierarchy && b.IsInteractable();
	}

	/// <summary>N = the number shown by the last `screen` (the buttons now on screen if none was shown), else a GameObject name.</summary>
	private static Button FindButton(string which) {
		int n;
		if (int.TryParse(which, out n)) {
			if (numbered.Count == 0)
				numbered = Buttons(HierarchyOrder());
			if (n >= 1 && n <= numbered.Count && Usable(numbered[n - 1]))
				return numbered[n - 1];
			return null;
		}
		foreach (Button b in Buttons(HierarchyOrder()))
			if (b.gameObject.name == which)
				return b;
		return null;
	}

	private static string Click(string which) {
		Button b = FindButton(which);
		if (b == null)
			return "no button " + which + " on screen";
		string name = b.gameObject.name;
		b.onClick.Invoke();
		Engine.RunSeconds(ActionSeconds);
		return "clicked " + name;
	}

	private static string Pointer(string which, bool down) {
		Button b = FindButton(which);
		if (b == null)
			return "no button " + which + " on screen";
		GameObject go = b.gameObject;
		foreach (Component c in go.GetComponents<Component>()) {
			if (down && c is IPointerDownHandler)
				((IPointerDownHandler)c).OnPointerDown(new PointerEventData(null));
			if (!down && c is IPointerUpHandler)
				((IPointerUpHandler)c).OnPointerUp(new PointerEventData(null));
		}
		Engine.RunSeconds(ActionSeconds);
		return (down ? "pressed " : "released ") + go.name;
	}

	private static string Type(string rest) {
		string[] parts = rest.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
			return Usage;
		string text = parts.Length > 1 ? parts[1] : "";
		foreach (GameObject go in Engine.AllSceneObjects()) {
			InputField field = go.GetComponent<InputField>();
			if (go.name == parts[0] && field != null && field.enabled && go.activeInHierarchy) {
				field.text = text;
				field.onEndEdit.Invoke(field.text);
				Engine.RunSeconds(ActionSeconds);
				return "typed into " + go.name;
			}
		}
		return "no input field " + parts[0] + " on screen";
	}
}
