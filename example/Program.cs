using System;
using System.IO;

/// <summary>
/// The example host: starts FingerRider and plays the commands of a script file, or of standard input
/// usage: dotnet run --project example -- [--prefs FILE] [SCRIPT]
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string prefs = "FingerRider.prefs", script = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs") prefs = args[++i];
			else script = args[i];
		}
		var player = new Player(Scene.Load(prefs), Console.Out);
		var input = script != null ? new StreamReader(script) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			player.Run(line);
		}
	}
}
