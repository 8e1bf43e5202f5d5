// Stand-in for the Unity engine's SceneManager: scenes are built by the host's registry (RegisterScene). A load
// happens at the start of the next frame: the current scene's objects are destroyed, the scene's build runs, then
// its active scripts get Awake/OnEnable in script execution order. A scene that is not registered is reported and
// the current scene keeps running.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
	public struct Scene {
		private readonly string sceneName;
		internal Scene(string name) { sceneName = name; }
		public string name { get { return sceneName ?? ""; } }
	}

	public static class SceneManager {
		private static readonly Dictionary<string, System.Action> builders = new Dictionary<string, System.Action>();
		private static string active;
		private static string pending;
		private static AsyncOperation pendingOperation;

		/// <summary>Non-Unity: the name of the last scene a load was asked for (null if none since the start).</summary>
		public static string lastRequested { get; private set; }

		/// <summary>Non-Unity: registers the code that builds a scene (what Unity's scene file would create).</summary>
		public static void RegisterScene(string name, System.Action build) { builders[name] = build; }

		/// <summary>Non-Unity: whether a scene of that name is registered.</summary>
		public static bool IsRegistered(string name) { return builders.ContainsKey(name); }

		public static Scene GetActiveScene() { return new Scene(active); }

		public static void LoadScene(string name) { LoadSceneAsync(name); }

		public static AsyncOperation LoadSceneAsync(string name) {
			lastRequested = name;
			pending = name;
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		internal static void LoadPending() {
			if (pending == null)
				return;
			string name = pending;
			AsyncOperation operation = pendingOperation;
			pending = null;
			pendingOperation = null;
			System.Action build;
			if (!builders.TryGetValue(name, out build)) {
				Engine.Report("scene " + name + " is not built yet");
				return;
			}
			active = name;
			Engine.BuildScene(build);
			operation.isDone = true;
		}

		internal static void Reset() {
			builders.Clear();
			active = null;
			pending = null;
			pendingOperation = null;
			lastRequested = null;
		}
	}
}
