// Shared test setup: tests share one process and the engine's static state, so they run one at a time; PlayerPrefs
// go to a fresh folder of the test run's own (GAME_PREFS_DIR) so that no saved game of a user is touched.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

internal static class TestSetup {

	[ModuleInitializer]
	internal static void Init() {
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-prefs-" + Environment.ProcessId);
		if (Directory.Exists(dir))
			Directory.Delete(dir, true);
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_PREFS_DIR", dir);
	}
}

/// <summary>Drives the game through the host as a user types, for the scene tests.</summary>
internal static class Play {

	internal static string Run(params string[] commands) {
		string output = "";
		foreach (string c in commands)
			output += Host.Execute(c) + "\n";
		return output;
	}

	internal static GameStatus Gs() {
		return GameObject.Find("GameStatus").GetComponent<GameStatus>();
	}
}
