// Stand-in for the Unity engine's PlayerPrefs: kept in prefs.json in the folder named by the environment variable
// GAME_PREFS_DIR (default: a folder under the user's local application data); written at the end of each frame
// when changed, on Save() and on quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class PlayerPrefs {
		private class Store {
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		private static Store store;
		private static bool changed;

		private static string FilePath {
			get {
				string dir = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "gladiators-console");
				return Path.Combine(dir, "prefs.json");
			}
		}

		private static Store Data {
			get {
				if (store == null)
					Reload();
				return store;
			}
		}

		internal static void Reload() {
			store = new Store();
			changed = false;
			try {
				if (File.Exists(FilePath))
					store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store();
			} catch (Exception e) {
				Console.Error.WriteLine("PlayerPrefs: could not read " + FilePath + ": " + e.Message);
			}
		}

		public static void Save() {
			string path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonSerializer.Serialize(Data));
			changed = false;
		}

		internal static void FlushIfChanged() {
			if (changed)
				Save();
		}

		private static void Remove(string key) {
			Data.ints.Remove(key);
			Data.floats.Remove(key);
			Data.strings.Remove(key);
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue) {
			int v;
			return Data.ints.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; changed = true; }

		public static float GetFloat(string key) { return GetFloat(key, 0f); }

		public static float GetFloat(string key, float defaultValue) {
			float v;
			return Data.floats.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; changed = true; }

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue) {
			string v;
			return Data.strings.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value ?? ""; changed = true; }

		public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }

		public static void DeleteAll() { store = new Store(); changed = true; }
	}
}
