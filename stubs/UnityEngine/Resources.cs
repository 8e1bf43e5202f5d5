// Stand-in for the Unity engine's Resources: TextAssets from Resources/<path>.json|.txt beside the program, prefabs
// from the host's registry (RegisterPrefab), and blank sprites, audio clips and fonts listed in
// Resources/placeholders.txt. Anything else loads as null, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Resources {
		private static readonly Dictionary<string, System.Func<GameObject>> makers = new Dictionary<string, System.Func<GameObject>>();
		private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		private static Dictionary<string, string> singles;
		private static Dictionary<string, KeyValuePair<int, string>> sheets;

		// Resources/ beside the program.
		private static string Root {
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		private static string Clean(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

		/// <summary>Non-Unity: Load&lt;GameObject&gt;(path) returns the asset made once by Engine.CreateAsset(make).</summary>
		public static void RegisterPrefab(string path, System.Func<GameObject> make) {
			path = Clean(path);
			makers[path] = make;
			prefabs.Remove(path);
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type) {
			path = Clean(path);
			if (type.IsAssignableFrom(typeof(GameObject))) {
				GameObject prefab = Prefab(path);
				if (prefab != null)
					return prefab;
			}
			if (type.IsAssignableFrom(typeof(TextAsset))) {
				TextAsset text = Text(path);
				if (text != null)
					return text;
			}
			ReadPlaceholders();
			string kind;
			if (singles.TryGetValue(path, out kind)) {
				Object o = Placeholder(path, kind);
				return type.IsInstanceOfType(o) ? o : null;
			}
			if (sheets.ContainsKey(path) && type.IsAssignableFrom(typeof(Sprite))) {
				Sprite[] all = LoadAll<Sprite>(path);
				return all.Length > 0 ? all[0] : null;
			}
			return null;
		}

		/// <summary>
		/// Unlike Unity's LoadAll, which returns the single asset when path names a file, this
		/// returns only what sits directly in the folder path (subfolders excluded), plus the
		/// sprites of a listed sheet, so a path naming one prefab or one sprite gives an empty
		/// array.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object {
			path = Clean(path);
			List<T> found = new List<T>();
			if (typeof(T).IsAssignableFrom(typeof(GameObject))) {
				List<string> paths = new List<string>();
				foreach (string p in makers.Keys)
					if (Folder(p) == path)
						paths.Add(p);
				paths.Sort(StringComparer.Ordinal);
				foreach (string p in paths)
					found.Add((T)(Object)Prefab(p));
			}
			if (typeof(T).IsAssignableFrom(typeof(Sprite))) {
				ReadPlaceholders();
				KeyValuePair<int, string> sheet;
				if (sheets.TryGetValue(path, out sheet))
					for (int i = 0; i < sheet.Key; i++)
						found.Add((T)Placeholder(path + "#" + i, "sheet:" + sheet.Value + i));
				List<string> paths = new List<string>();
				foreach (KeyValuePair<string, string> e in singles)
					if (e.Value == "sprite" && Folder(e.Key) == path)
						paths.Add(e.Key);
				paths.Sort(StringComparer.Ordinal);
				foreach (string p in paths)
					found.Add((T)Placeholder(p, "sprite"));
			}
			return found.ToArray();
		}

		private static string Folder(string path) {
			int slash = path.LastIndexOf('/');
			return slash < 0 ? "" : path.Substring(0, slash);
		}

		private static string LastSegment(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

		private static GameObject Prefab(string path) {
			GameObject prefab;
			if (prefabs.TryGetValue(path, out prefab) && prefab != null)
				return prefab;
			System.Func<GameObject> make;
			if (!makers.TryGetValue(path, out make))
				return null;
			prefab = Engine.CreateAsset(make);
			prefabs[path] = prefab;
			return prefab;
		}

		private static TextAsset Text(string path) {
			Object cached;
			if (cache.TryGetValue("text:" + path, out cached))
				return (TextAsset)cached;
			// Only these four extensions are read, whereas Unity also imports files such as .xml,
			// .html and .yaml as TextAssets; the first file found wins, so a .json file hides a
			// .txt file of the same name.
			foreach (string ext in new[] { ".json", ".txt", ".bytes", ".csv" }) {
				string file = Path.Combine(Root, path + ext);
				if (File.Exists(file)) {
					TextAsset t = new TextAsset(File.ReadAllText(file));
					t.name = LastSegment(path);
					cache["text:" + path] = t;
					return t;
				}
			}
			return null;
		}

		private static Object Placeholder(string key, string kind) {
			Object cached;
			if (cache.TryGetValue(key, out cached))
				return cached;
			Object o;
			if (kind == "audio")
				o = new AudioClip();
			else if (kind == "font")
				o = new Font();
			else
				o = new Sprite();
			o.name = kind.StartsWith("sheet:") ? kind.Substring(6) : LastSegment(key);
			cache[key] = o;
			return o;
		}

		private static void ReadPlaceholders() {
			if (singles != null)
				return;
			singles = new Dictionary<string, string>();
			sheets = new Dictionary<string, KeyValuePair<int, string>>();
			string file = Path.Combine(Root, "placeholders.txt");
			if (!File.Exists(file))
				return;
			foreach (string raw in File.ReadAllLines(file)) {
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length < 2)
					continue;
				string path = Clean(parts[1]);
				if (parts[0] == "sheet" && parts.Length >= 3) {
					int count;
					if (int.TryParse(parts[2], out count))
						sheets[path] = new KeyValuePair<int, string>(count, parts.Length >= 4 ? parts[3] : LastSegment(path) + "_");
				} else if (parts[0] == "sprite" || parts[0] == "audio" || parts[0] == "font")
					singles[path] = parts[0];
			}
		}

		internal static void Reset() {
			makers.Clear();
			prefabs.Clear();
			cache.Clear();
			singles = null;
			sheets = null;
		}
	}
}
