// Stand-in for the Unity engine's Debug: writes to stderr only when the environment variable GAME_DEBUG_LOG=1.
using System;

namespace UnityEngine {
	public static class Debug {
		private static readonly bool on = Environment.GetEnvironmentVariable("GAME_DEBUG_LOG") == "1";

		public static void Log(object message) { if (on) Console.Error.WriteLine(message); }
		public static void LogError(object message) { if (on) Console.Error.WriteLine("error: " + message); }
		public static void Break() { }
	}
}
