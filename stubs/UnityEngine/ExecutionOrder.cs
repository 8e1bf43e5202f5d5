// Stand-in for the Unity engine's script execution order setting: read from ProjectSettings/ScriptExecutionOrder.txt
// beside the program (one class name a line; names above "*" run first in that order, names below it after all others).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	internal static class ExecutionOrder {
		private static Dictionary<string, int> ranks;

		public static int Rank(Type type) {
			if (ranks == null)
				Load();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				int rank;
				if (ranks.TryGetValue(t.Name, out rank))
					return rank;
			}
			return 0;
		}

		private static void Load() {
			ranks = new Dictionary<string, int>();
			string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "ScriptExecutionOrder.txt");
			if (!File.Exists(path))
				return;
			List<string> before = new List<string>();
			List<string> after = new List<string>();
			bool star = false;
			foreach (string raw in File.ReadAllLines(path)) {
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				if (line == "*") { star = true; continue; }
				(star ? after : before).Add(line);
			}
			for (int i = 0; i < before.Count; i++)
				ranks[before[i]] = i - before.Count;
			for (int i = 0; i < after.Count; i++)
				ranks[after[i]] = i + 1;
		}
	}
}
