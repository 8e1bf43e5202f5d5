// The console program: starts the game's first scene and runs the typed commands, one a line, from standard input.
using System;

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
		// End of input: quit as the `quit` command does (the scene is destroyed, where the game saves).
		Host.Execute("quit");
	}
}
