using System;
using System.Globalization;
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
		// Each game gets its own temp prefs file, so tests never share saved settings. Passing an
		// earlier game's Prefs starts again from what it saved.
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

	// runs frames until the condition holds, at most for the seconds given
	public Game Until(Func<bool> condition, float seconds)
	{
		// Allows seconds * 60 frames, so 60 seconds gives at most 3600 frames. The assert fails if
		// the condition still does not hold by then.
		for (int i = 0; i < seconds * 60 && !condition(); i++) Player.Frame();
		Assert.True(condition());
		return this;
	}

	// "X Y" of a component's world position, for touch and move
	public static string At(Component c, float dx = 0, float dy = 0)
	{
		var p = c.transform.position;
		return string.Format(CultureInfo.InvariantCulture, "{0} {1}", p.x + dx, p.y + dy);
	}

	// from the loading page to the game page, riding once the lamps have counted
	public Game Ride(string mode = "PM_Ultimate")
	{
		return Run("wait 1.5", "tap MM_Play", "wait 1.2", "tap " + mode, "wait 4");
	}
}
