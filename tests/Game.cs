using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new start of the example's game, played through its commands
/// </summary>
public class Game
{
	public readonly StringWriter Output = new StringWriter();
	public readonly Player Player;
	public readonly string Prefs;

	public Game(string prefs = null)
	{
		Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "fr-" + System.Guid.NewGuid() + ".prefs");
		Player = new Player(Scene.Load(Prefs), Output);
	}

	public Scene Scene { get { return Player.Scene; } }

	public Game Run(params string[] lines)
	{
		foreach (var line in lines) Player.Run(line);
		return this;
	}

	public Game Frames(int n)
	{
		for (int i = 0; i < n; i++) Player.Frame();
		return this;
	}

	// from the loading page to the game page, riding once the lamps have counted
	public Game Ride(string mode = "PM_Ultimate")
	{
		return Run("wait 1.5", "tap MM_Play", "wait 1.2", "tap " + mode, "wait 4");
	}
}
