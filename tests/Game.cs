using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

// the built Player in its own process and working folder, driven by typed commands
public class Game : IDisposable {
	public string folder;

	Process player;

	// PREFS: the PlayerPrefs saved before the start (null: keep the folder's); a tutorial done unless said
	public Game (string prefs = "tutorial\t1\n", string folder = null) {
		this.folder = folder ?? Directory.CreateTempSubdirectory().FullName;
		if (prefs != null) File.WriteAllText(Path.Combine(this.folder, "PlayerPrefs.txt"), prefs);
		// The Player runs as its own dotnet process in the game's folder, so each game keeps its
		// own PlayerPrefs.txt there.
		player = Process.Start(new ProcessStartInfo("dotnet", typeof(Player).Assembly.Location) { WorkingDirectory = this.folder, RedirectStandardInput = true, RedirectStandardOutput = true });
	}

	// what the Player printed for the commands
	public string Do (string commands) {
		player.StandardInput.WriteLine(commands + "\nend");
		string text = "";
		// Reading stops at the echoed "? end" line, which is not returned. If the Player exits
		// first, only what came before is returned.
		for (string line; (line = player.StandardOutput.ReadLine()) != null && line != "? end"; ) text += line + "\n";
		return text;
	}

	// presses the bottle that each seated customer's emoticon shows and slides it from the left
	public string Serve () {
		string text = "";
		// The index is 0, 3 or 6, and dividing by 3 picks the bottle. For example "bl" is at 6,
		// and 6 / 3 = 2 gives "botBlu".
		foreach (Match wish in Regex.Matches(Do("show"), "(gr|br|bl)[a-z]*drink")) text += Do("press bot" + "Grn Brn Blu".Split(' ')["gr br bl".IndexOf(wish.Groups[1].Value) / 3] + "\nswipe 100 250 700 250");
		return text + Do("wait 1");
	}

	public string Quit () {
		// Closing input lets the Player run to its end, so ReadToEnd returns the rest of its
		// output, including what it prints on exit.
		player.StandardInput.Close();
		return player.StandardOutput.ReadToEnd();
	}

	public string Prefs () {
		return File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt"));
	}

	public void Dispose () {
		player.Kill();
		player.WaitForExit();
	}
}
