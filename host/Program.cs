// The console program: starts the game's first scene and runs the typed commands, one a line, from standard input.
using System;
using UnityEngine;

public static class Program {

	public static void Main(string[] args) {
		Host.Start();
		Console.WriteLine("Game started. " + Host.Usage);
		string line;
		while ((line = Console.ReadLine()) != null) {
			string output = Host.Execute(line);
			if (output.Length > 0)
				Console.WriteLine(output);
			if (Host.QuitRequested)
				return;
		}
		PlayerPrefs.Save();
	}
}
