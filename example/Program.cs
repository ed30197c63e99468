// The start: plays the Unity player's part. Options: --offline, --language NAME, --prefs FILE, --message TEXT.
// Reads one command a line from standard input until `quit` or the end of input, then saves the settings.
using System;

static class Program
{
	static void Main(string[] args)
	{
		UnityPlayer player = new UnityPlayer(args);
		player.Start();
		player.Execute("show");
		string line;
		while ((line = Console.ReadLine()) != null && player.Execute(line)) { }
		player.Quit();
	}
}
