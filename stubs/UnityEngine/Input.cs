// Stand-in for the Unity engine's Input: the host presses keys with PressKey; GetKeyDown is true during the next frame.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		private static HashSet<string> pending = new HashSet<string>();
		private static HashSet<string> down = new HashSet<string>();

		public static bool multiTouchEnabled { get; set; }

		/// <summary>Non-Unity: the key (e.g. "Escape", "1") is down during the next frame.</summary>
		public static void PressKey(string key) { pending.Add(Normalize(key)); }

		public static bool GetKeyDown(string key) { return down.Contains(Normalize(key)); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(Normalize(key.ToString())); }

		private static string Normalize(string key) { return key == null ? "" : key.Trim().ToLowerInvariant(); }

		internal static void BeginFrame() { down = pending; pending = new HashSet<string>(); }
		internal static void EndFrame() { down.Clear(); }
		internal static void Reset() { pending.Clear(); down.Clear(); multiTouchEnabled = false; }
	}
}
