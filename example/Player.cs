/*
 * Turns one text command per line into scripted play: pointer presses at a world point, taps on
 * controls, runs of fixed-step frames, focus changes and reflected calls on scene components.
 * finger_at and down persist between commands, so a touch stays held until release. Each press
 * goes through Press, which stores the finger state and runs one Frame, and Frame hands that state
 * to Host before stepping, so the game sees it in the same frame. Page changes and UI events are
 * echoed to output as they happen, and Show prints the visible texts and saved records.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Runs the scene's frames and hands it a player's input, one command a line
/// </summary>
public class Player
{
	public readonly Scene Scene;
	readonly TextWriter output;
	MenuPage page = MenuPage.None;
	Vector3 finger_at;
	bool down;

	public Player(Scene scene, TextWriter output)
	{
		Scene = scene;
		this.output = output;
		// The handler stays subscribed for the scene's lifetime, so every UI event is echoed as it
		// fires.
		scene.Manager.OnUIEvent += (ev, type) => output.WriteLine("UI event " + Name(ev) + " " + type);
	}

	public void Run(string line)
	{
		// A null separator array splits on any whitespace, and dropping empty entries keeps
		// repeated spaces from shifting argument indices.
		var a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return;
		Func<int, float> num = i => float.Parse(a[i], CultureInfo.InvariantCulture);
		switch (a[0])
		{
		case "tap":
			// A finger still held is lifted first, in its own frame, so the tap is a fresh touch
			// rather than a drag onto the control.
			if (down) Press(false);
			finger_at = Control(a[1]).transform.position;
			Press(true);
			Press(false);
			break;
		case "touch":
		case "move":
			finger_at = new Vector3(num(1), num(2), 0);
			Press(true);
			break;
		case "release":
			Press(false);
			break;
		case "follow":
			// With Step 1/60, follow 0.5 gives 30 frames, each pressing at the path's x under the
			// finger's current height; off the path the last x is kept.
			for (int i = Count(num(1)); i > 0; i--)
			{
				float y = Scene.Rider.OnlineFinger.position.y;
				finger_at = new Vector3(PathX(y) ?? finger_at.x, y, 0);
				Press(true);
			}
			Show();
			break;
		case "wait":
			for (int i = Count(num(1)); i > 0; i--) Frame();
			Show();
			break;
		case "pause":
		case "resume":
			// Neither command runs a frame; pause sends OnApplicationPause(true) to each live
			// behaviour, resume sends false.
			Host.Focus(a[0] == "resume");
			break;
		case "menu":
			var item = string.Join(" ", a.Skip(2));
			var target = Find(a[1]);
			target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.First(m => m.GetCustomAttributes(typeof(ContextMenu), true).Any(c => ((ContextMenu)c).menuItem == item)).Invoke(target, null);
			break;
		case "call":
			var result = Call(Find(a[1]), a[2], a.Skip(3).ToArray());
			if (result != null) output.WriteLine(a[1] + "." + a[2] + " = " + result);
			break;
		case "show":
			Show();
			break;
		default:
			output.WriteLine("unknown command: " + line);
			break;
		}
	}

	public void Frame()
	{
		// Without a main camera the pointer keeps its last position, but the frame still runs.
		if (Camera.main != null) Host.SetMouse(Camera.main.WorldToScreenPoint(finger_at), down);
		Host.Frame();
		if (Scene.Menu.CurrentPage != page)
		{
			page = Scene.Menu.CurrentPage;
			output.WriteLine("page " + page);
		}
	}

	void Press(bool state)
	{
		down = state;
		Frame();
	}

	static int Count(float seconds)
	{
		// Rounds rather than truncates: 0.0167 s at 1/60 gives 1.002, so one frame.
		return (int)Math.Round(seconds / Host.Step);
	}

	// the button whose EventID is UIEventIDs.NAME, an active one first, or the control named NAME
	UIEvent Control(string name)
	{
		UIEventIDs id;
		var all = Scene.All.Select(c => c.GetComponent<UIEvent>()).Distinct()
			.Where(b => b != null && (Enum.TryParse(name, out id) ? b.EventID == (int)id : b.gameObject.name == name));
		return all.FirstOrDefault(b => b.gameObject.active) ?? all.First();
	}

	Component Find(string name)
	{
		return Scene.All.First(c => c.GetType().Name == name || c.gameObject.name == name);
	}

	static object Call(Component target, string member, string[] args)
	{
		var p = target.GetType().GetProperty(member);
		if (p != null && args.Length == 0) return p.GetValue(target);
		// With arguments, a property is set through its setter; otherwise the first public method
		// with that name and argument count is taken, with no choice by argument types.
		var m = p != null ? p.GetSetMethod() : target.GetType().GetMethods().First(x => x.Name == member && x.GetParameters().Length == args.Length);
		var values = m.GetParameters().Select((x, i) => Convert.ChangeType(args[i], x.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		return m.Invoke(target, values);
	}

	// where the path crosses the height y, as a player's finger follows it
	float? PathX(float y)
	{
		var pool = Scene.Rider.SegmentPool;
		for (int i = 0; i < pool.Size; i++)
		{
			var seg = (Segment)pool[i];
			Vector3 d = seg.PivotDown.position, u = seg.PivotUP.position;
			// Linear interpolation along the segment: with d at (0,0), u at (10,100) and y 25, x
			// is 10 * 25 / 100 = 2.5.
			if (seg.Alive && y >= d.y && y <= u.y) return d.x + (u.x - d.x) * (y - d.y) / (u.y - d.y);
		}
		return null;
	}

	static string Name(UIEvent ev)
	{
		return Enum.IsDefined(typeof(UIEventIDs), ev.EventID) ? ((UIEventIDs)ev.EventID).ToString() : ev.gameObject.name;
	}

	public void Show()
	{
		var r = Scene.Rider;
		var end = EndGameResult.main;
		var top = TopRiders.main;
		output.WriteLine("page {0} | speed {1}, top speed {2}, score {3} | rival {4}, gauge {5:0.00}, timer {6}",
			Scene.Menu.CurrentPage, r.SpeedTxt.text, r.TopSpeedTxt.text, r.ScoreTxt.text, r.SpeedDeltaTxt.text,
			UltimateTemp.main.MeterME, TopSpeedTimer.main.TimeTxt.text);
		output.WriteLine("end page: score {0}, top speed {1}, average speed {2}", end.ScoreNumTxt.text, end.TopSpeedNumTxt.text, end.AvSpeedNumTxt.text);
		output.WriteLine("top riders: best {0}, top speed {1}, average speed {2}, coins {3}, rank {4}",
			top.BestScoreTxt.text, top.TopSpeedTxt.text, top.AverageSpeedTxt.text, top.CoinCountTxt.text, top.RankTxt.text);
		output.WriteLine("tutorial: {0} | {1}", Scene.Menu.TutTitle.text, Scene.Menu.TutMsg.text);
		output.WriteLine("music: ambient {0}, ride {1}", Scene.Sound.isPlayingMusic(SoundChannels.AMBIENT) ? "playing" : "stopped", Scene.Sound.isPlayingMusic(1) ? "playing" : "stopped");
		output.WriteLine("records: score {0}, top speed {1}, average speed {2}, coins {3}, runs {4}",
			Scene.Menu.Score, Scene.Menu.TopSpeed, Scene.Menu.AvSpeed, Scene.Menu.CoinCount, Scene.Manager.getAppRunCount());
	}
}
