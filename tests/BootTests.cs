using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// J1, J2, J29: the game started as a player starts it: the host program, from SceneLoad, with an input script.
public class BootTests {
	// Runs the host (a fresh process, as each start of the game is) on the script, with its save folder; returns what it printed.
	public static string Run(string dataFolder, string script) {
		string scriptFile = Path.Combine(dataFolder, "script.txt");
		File.WriteAllText(scriptFile, script);
		ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
		// ArgumentList passes each argument whole, so a temp folder path with spaces stays one
		// argument.
		foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), scriptFile, "--data", dataFolder }) start.ArgumentList.Add(arg);
		using (Process host = Process.Start(start)) {
			// Stdout is read to the end before WaitForExit. Waiting first can hang once the host
			// fills the pipe.
			string output = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
			Assert.Equal(0, host.ExitCode);
			return output;
		}
	}

	/// <summary>
	/// A fresh folder each time, so the first run finds no save.
	/// </summary>
	public static string NewDataFolder() => Directory.CreateTempSubdirectory("boot").FullName;

	// The printout between a step's line and the next step's (the first step of that text, or the last).
	public static string AfterStep(string output, string step, bool last = false) {
		int start = last ? output.LastIndexOf("> " + step + "\n") : output.IndexOf("> " + step + "\n");
		Assert.True(start >= 0, "no step " + step);
		// Skips "> ", the step and its newline.
		start += step.Length + 3;
		// The search starts at the step line's own newline, so a step followed straight by another
		// gives "". The kept text ends with its newline: "> a\nx\n> b" gives "x\n" for a.
		int end = output.IndexOf("\n> ", start - 1);
		return end < 0 ? output.Substring(start) : output.Substring(start, end - start + 1);
	}

	/// <summary>
	/// Non-overlapping count: "aXbX" split on "X" gives 3 parts, so 2.
	/// </summary>
	public static int Count(string text, string part) => text.Split(part).Length - 1;

	[Fact]
	public void BootLoadsToTheMenuAndTheNextStartReadsTheSaveBack() {
		string data = NewDataFolder();
		string first = Run(data, "wait 5\nkey Space\nwait 10\n");

		// The loading screen reaches 100 % and asks for a key; the key plays the logo, then the main menu shows.
		Assert.Contains("text LoadProgress: 100 %", first);
		Assert.Contains("text PressToContinue_Text: - Press any key to continue -", first);
		Assert.True(first.IndexOf("sound: event:/Music/Music_Logo") > first.IndexOf("> key Space"));
		Assert.Contains("menu: MainMenu [CONTINUE | SETTINGS | QUIT]", first);
		Assert.Contains("scene unloaded: SceneLoad", first);
		Assert.DoesNotContain("exception: ", first);

		// The save and the preferences are left on disk, and the second start reads them instead of making new ones.
		Assert.Contains("There is no saved game, creating a NEW one!", first);
		Assert.True(File.Exists(Path.Combine(data, "savegame.json")));
		Assert.True(File.Exists(Path.Combine(data, "savegame_prefs.json")));
		string second = Run(data, "wait 8\n");
		Assert.DoesNotContain("There is no saved game", second);
		Assert.Contains("text LoadProgress: 100 %", second);
	}
}
