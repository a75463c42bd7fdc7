// The game's start: plays the engine player's part (builds scenes, runs frames) and reads commands typed on stdin.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		string sPrefs = "playerprefs.txt", sLevels = null;
		bool bDevelopment = false;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length) sPrefs = args[++i];
			else if (args[i] == "--levels" && i + 1 < args.Length) sLevels = args[++i];
			else if (args[i] == "--development") bDevelopment = true;
			else { Console.Error.WriteLine("usage: Host [--prefs FILE] [--levels DIR] [--development]"); return 2; }
		}

		HostGame rGame = new HostGame(sPrefs, bDevelopment, sLevels);
		string sLine;
		while (!rGame.Quit && (sLine = Console.In.ReadLine()) != null)
		{
			rGame.Run(sLine, Console.Out);
		}
		return 0;
	}
}
