// The start: plays the Unity player's part for the game's scripts in src/ (see README).
// dotnet run --project host -- [script] [--data DIR]
using System;
using System.IO;

public static class Program {
	public static int Main(string[] args) {
		string script = null, data = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else script = args[i];
		}
		Player player = new Player(data, Console.Out);
		player.Start();
		using (TextReader reader = script != null ? File.OpenText(script) : Console.In)
			player.RunScript(reader);
		return 0;
	}
}
