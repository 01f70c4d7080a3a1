/*
 * xUnit tests that drive a scripted Game harness and Unity objects to pin down the library's
 * behaviour: easing values, quad vertex layout, sprite-sheet animation and its end actions,
 * animator waits and stops, and the touch, pause, sound and menu-item managers. Each test builds a
 * fresh Game and advances it with Frames or Run before asserting. Clip is the one shared helper:
 * it builds a started single-clip sprite for the animation tests.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the engine-side library rests on
/// </summary>
public class LibraryTests
{
	/// <summary>
	/// The expected values follow the curves by hand: EaseIn at 0.5 is 0.5³ = 0.125, easeOut is 1 −
	/// 0.5³ = 0.875, Ease at 0.25 is 4·0.25³ = 0.0625, and BounceOut at 0.2 is 7.5625·0.2² =
	/// 0.3025.
	/// </summary>
	[Theory]
	[InlineData(EaseMode.Linear, 0.25f, 0.25f)]
	[InlineData(EaseMode.EaseIn, 0.5f, 0.125f)]
	[InlineData(EaseMode.easeOut, 0.5f, 0.875f)]
	[InlineData(EaseMode.Ease, 0.25f, 0.0625f)]
	[InlineData(EaseMode.Ease, 0.75f, 0.9375f)]
	[InlineData(EaseMode.BounceOut, 0.2f, 0.3025f)]
	[InlineData(EaseMode.BounceOut, 0.5f, 0.765625f)]
	[InlineData(EaseMode.BounceOut, 0.8f, 0.94f)]
	[InlineData(EaseMode.BounceOut, 0.95f, 0.984531f)]
	[InlineData(EaseMode.BounceOut, 1f, 1f)]
	public void EaseCurves(EaseMode mode, float flow, float expected)
	{
		var a = new ActionSetting(1, 1, false, mode) { flow = flow };
		Assert.Equal(expected, a.ease_flow(), 4);
		// A setting whose flow is never assigned must ease to 0, so every mode is also checked at
		// its starting point.
		Assert.Equal(0, new ActionSetting(1, 1, false, mode).ease_flow(), 4);
	}

	/// <summary>
	/// Each row gives where the quad's corner at (0,0) lands for a 100×40 quad. TopRight, for
	/// example, shifts it by the full size to (−100, −40), so the anchor sits on the origin.
	/// </summary>
	[Theory]
	[InlineData(AnchorPoint.TopRight, -100, -40)]
	[InlineData(AnchorPoint.MiddleLeft, 0, -20)]
	[InlineData(AnchorPoint.BottomCenter, -50, 0)]
	public void SpriteMesh_AnchorPlacesTheQuad_WindingReversesItsCorners(AnchorPoint anchor, float x, float y)
	{
		var filter = new GameObject("quad").AddComponent<MeshFilter>();
		var quad = new SpriteMesh(true);
		quad.SetMeshfilter(filter);
		quad.SetAnchor((int)anchor, new Vector2(100, 40), true);
		// With the first flag true, the corners run bottom-left, top-left, top-right,
		// bottom-right.
		Assert.Equal(new[] { new Vector3(x, y, 0), new Vector3(x, y + 40, 0), new Vector3(x + 100, y + 40, 0), new Vector3(x + 100, y, 0) }, filter.mesh.vertices);
		// Passing false keeps the anchor offset but mirrors the order horizontally: bottom-right
		// first, bottom-left last.
		quad.SetVertices(new Vector2(100, 40), false);
		Assert.Equal(new[] { new Vector3(x + 100, y, 0), new Vector3(x + 100, y + 40, 0), new Vector3(x, y + 40, 0), new Vector3(x, y, 0) }, filter.mesh.vertices);
	}

	/// <summary>
	/// The clip is a 2×2 sheet of 32-pixel cells on a 64-pixel texture, so each cell spans half the
	/// texture in UV. At 40 FPS, the four frames of one pass take 0.1 s. One frame is let pass
	/// after PlayAnim so the clip is already running when returned.
	/// </summary>
	static CSprite Clip(Game g, int playCount, bool pingPong, AnimationEndAct end)
	{
		var sprite = new GameObject("clip").AddComponent<CSprite>();
		sprite.TextureSize = new Vector2(64, 64);
		sprite.StaticCoord = new Rect(0, 0, 1, 1);
		sprite.Clips = new[] { new AnimClip { FPS = 40, Frames = 4, Rows = 2, Columns = 2, CellWidth = 32, CellHeight = 32,
			PlayCount = playCount, PingPong = pingPong, EndAction = end, DefaultFrame = 1 } };
		sprite.PlayAnim(0);
		g.Frames(1);
		return sprite;
	}

	[Fact]
	public void AnimBase_LoopsPlayCountTimes_PingPongTurnsBack_EndsOnce()
	{
		var g = new Game().Frames(1);
		var sprite = Clip(g, 3, true, AnimationEndAct.Nothing);
		var events = new List<string>();
		sprite.OnAnimationLooped += a => events.Add("looped");
		sprite.OnAnimationEnded += a => events.Add("ended");
		var frames = new List<float>();
		// Consecutive equal coordinates are collapsed, so the list records only changes of
		// displayed cell, not how long each is held.
		for (int i = 0; i < 25; i++, g.Frames(1))
			if (frames.Count == 0 || frames.Last() != sprite.ManualCoord.x + sprite.ManualCoord.y) frames.Add(sprite.ManualCoord.x + sprite.ManualCoord.y);
		// Three plays give a looped event between each pair of passes and a single ended event
		// after the last one.
		Assert.Equal(new[] { "looped", "looped", "ended" }, events);
		Assert.False(sprite.isAnimPlaying());
		Assert.Equal(new[] { 0, 0.5f, 0, 1, 0, 0.5f }, frames);
	}

	/// <summary>
	/// Disable turns off only the sprite's object, so the child's own active flag stays true.
	/// DisableResc also turns the child off, and Destroy removes both. A destroyed Unity object
	/// converts to false, which the casts below rely on.
	/// </summary>
	[Theory]
	[InlineData(AnimationEndAct.Nothing, true, true)]
	[InlineData(AnimationEndAct.Disable, false, true)]
	[InlineData(AnimationEndAct.DisableResc, false, false)]
	[InlineData(AnimationEndAct.Destroy, false, false)]
	public void AnimBase_EndActionOnTheObject(AnimationEndAct end, bool active, bool childActive)
	{
		var g = new Game().Frames(1);
		var sprite = Clip(g, 1, false, end);
		var child = new GameObject("child");
		child.transform.parent = sprite.transform;
		// 0.2 s is well past the 0.1 s a single pass takes, so the end action has run.
		g.Run("wait 0.2");
		Assert.Equal(active, sprite.gameObject.active && (bool)sprite);
		Assert.Equal(childActive, child.active && (bool)child);
	}

	[Theory]
	[InlineData(AnimationEndAct.DefaultFrame, 0.5f, 0.5f)]
	[InlineData(AnimationEndAct.FirstFrame, 0, 0.5f)]
	[InlineData(AnimationEndAct.LastFrame, 0.5f, 0)]
	[InlineData(AnimationEndAct.StaticTexture, 0, 0)]
	public void AnimBase_EndActionOnTheFrame(AnimationEndAct end, float x, float y)
	{
		var g = new Game().Frames(1);
		var sprite = Clip(g, 1, false, end);
		g.Run("wait 0.2");
		// StaticTexture returns to StaticCoord's origin (0,0). The other rows pick a cell of the
		// sheet by its UV corner.
		Assert.Equal(new Vector2(x, y), new Vector2(sprite.ManualCoord.x, sprite.ManualCoord.y));
	}

	/// <summary>
	/// The first ActionSetting argument delays the move, so nothing may be moving at 0.45 s. By
	/// 1.05 s, the 0.5 s wait plus the 0.5 s move are done. Hide deactivates only the object, while
	/// Inactive leaves its children inactive as well.
	/// </summary>
	[Theory]
	[InlineData(ActionEndAct.Stay, true, true)]
	[InlineData(ActionEndAct.Hide, false, true)]
	[InlineData(ActionEndAct.Inactive, false, false)]
	public void Animators_WaitThenAct_EndActOnTheObject(ActionEndAct end, bool active, bool childActive)
	{
		var g = new Game().Frames(1);
		var sprite = new GameObject("sprite").AddComponent<NSprite>();
		var mover = new GameObject("mover").AddComponent<GOAnimator>();
		var children = new[] { new GameObject("child"), new GameObject("child") };
		children[0].transform.parent = sprite.transform;
		children[1].transform.parent = mover.transform;
		// The sprite's own animator and a standalone GOAnimator get the same action, so both paths
		// are held to the same rules.
		sprite.animator.MoveTo(new Vector3(10, 0, 0), 0.5f, new ActionSetting(0.5f, 1, false, EaseMode.Linear, end));
		mover.MoveTo(new Vector3(10, 0, 0), 0.5f, new ActionSetting(0.5f, 1, false, EaseMode.Linear, end));
		g.Run("wait 0.45");
		Assert.False(sprite.animator.isMoving() || mover.isMoving());
		g.Run("wait 0.6");
		foreach (var t in new[] { sprite.transform, mover.transform })
		{
			Assert.Equal(10, t.localPosition.x);
			Assert.Equal(active, t.gameObject.active);
		}
		Assert.All(children, c => Assert.Equal(childActive, c.active));
	}

	[Fact]
	public void Animators_StopCancelsAWaitingAction()
	{
		var g = new Game().Frames(1);
		var sprite = new GameObject("sprite").AddComponent<NSprite>();
		var mover = new GameObject("mover").AddComponent<GOAnimator>();
		sprite.animator.FadeTo(0, 0.2f, new ActionSetting(0.2f));
		sprite.animator.RotateZTo(90, 0.2f, new ActionSetting(0.2f));
		mover.RotateZTo(90, 0.2f, new ActionSetting(0.2f));
		mover.MoveTo(new Vector3(10, 0, 0), 0.2f, new ActionSetting(0.2f));
		// At 0.1 s every action is still inside its 0.2 s wait, so the stops below land on waiting
		// actions.
		g.Run("wait 0.1");
		sprite.animator.StopRotate();
		mover.StopRotate();
		mover.StopMove();
		g.Run("wait 0.5");
		// The fade was not stopped, so it still completes to alpha 0, while the stopped rotations
		// and move never start.
		Assert.Equal(0, sprite.VertexColor.a);
		Assert.Equal(0, sprite.transform.localRotation.eulerAngles.z);
		Assert.Equal(0, mover.transform.localRotation.eulerAngles.z);
		Assert.Equal(0, mover.transform.localPosition.x);
		sprite.animator.FadeTo(1, 0.2f, new ActionSetting(0.2f));
		// StopAll right after queuing also cancels the new fade, leaving alpha at 0.
		sprite.animator.StopAll();
		g.Run("wait 0.5");
		Assert.Equal(0, sprite.VertexColor.a);
	}

	[Fact]
	public void UIEvent_TapsOnlyWhenPressedAndReleasedOnIt_NotWhenDisabled()
	{
		var g = new Game().Run("wait 1.5");
		var taps = new List<string>();
		g.Scene.Manager.OnUIEvent += (ev, t) => taps.Add(ev.gameObject.name);
		var buttons = g.Scene.All.OfType<TapButton>().Where(b => b.gameObject.active && b.transform.parent == g.Scene.Page(MenuPage.MainMenu)).ToArray();
		// Pressing on one button and releasing on another must not tap either.
		g.Run("touch " + Game.At(buttons[3]), "move " + Game.At(buttons[4]), "release");
		// Dragging 300 units off the button and back before release must not tap it either.
		g.Run("touch " + Game.At(buttons[4]), "move " + Game.At(buttons[4], 300), "move " + Game.At(buttons[4]), "release");
		buttons[3].Enabled = false;
		g.Run("tap MM_Rate");
		// The disabled button must raise no UI event and open no URL.
		Assert.Empty(taps);
		Assert.Empty(Host.URLs);
		buttons[3].Enabled = true;
		g.Run("tap MM_Rate");
		Assert.Equal(new[] { "MM_Rate" }, taps);
	}

	[Fact]
	public void FingerManager_NoCancelWhenNotSent_LayersOnAndOff()
	{
		var g = new Game().Run("wait 1.5");
		var fm = FingerManager.main;
		int cancels = 0;
		fm.OnColliderTouchCanceled += (p, i, c) => cancels++;
		// With cancel sending off, the two taps must raise no cancel events.
		fm.SendCancelEvent = false;
		g.Run("tap MM_Rate", "tap MM_Like");
		Assert.Equal(0, cancels);
		fm.TurnOnAllLayers();
		// Layers 0 and 31 are the two ends of Unity's 32 layers.
		Assert.True(fm.isLayerOn(0) && fm.isLayerOn(31));
		fm.TurnLayerOff(8);
		Assert.False(fm.isLayerOn(8));
		fm.TurnLayerOn(8);
		Assert.True(fm.isLayerOn(8));
	}

	[Fact]
	public void GameManager_NoTimeScalePause_NoResumeWithoutPause_NoPauseWhenNotAsked()
	{
		var g = new Game().Run("wait 0.1");
		var m = g.Scene.Manager;
		var events = new List<string>();
		m.OnGamePause += () => events.Add("pause");
		m.OnGameResume += () => events.Add("resume");
		// Resuming a game that was never paused raises no event.
		g.Run("resume");
		Assert.Empty(events);
		m.TimeScalePause = false;
		g.Run("pause");
		// With TimeScalePause off, the game still counts as paused but Time.timeScale stays 1.
		Assert.Equal(1, Time.timeScale);
		Assert.True(m.isGamePaused());
		g.Run("resume");
		m.PauseOnFocuseLost = false;
		// With PauseOnFocuseLost off, the pause command no longer pauses, so only one pause/resume
		// pair is recorded.
		g.Run("pause");
		Assert.False(m.isGamePaused());
		Assert.Equal(new[] { "pause", "resume" }, events);
	}

	[Fact]
	public void SoundManager_UnmuteRestoresTheMaster_StopLoopSoundsOnlyLoops_MusicNotRestarted()
	{
		var g = new Game().Run("wait 1.5");
		var s = g.Scene.Sound;
		s.MasterVolume = 0.4f;
		s.Mute = true;
		s.Mute = false;
		// Unmuting must restore the master volume set before muting, not a default.
		Assert.Equal(0.4f, AudioListener.volume);
		s.PlaySFXSound(1, true);
		s.PlaySFXSound(2);
		// Only sound 1 was started looping, so StopLoopSounds must leave the one-shot sound 2
		// playing.
		s.StopLoopSounds();
		Assert.False(s.isPlayingSFX(1));
		Assert.True(s.isPlayingSFX(2));
		s.StopSFXSound(2);
		Assert.False(s.isPlayingSFX(2));
		s.PlayMusic(0, 1);
		Assert.True(s.isPlayingMusic(0));
		s.StopMusic(0);
		Assert.False(s.isPlayingMusic(0));
	}

	[Fact]
	public void OfflineAd_IgnoresOtherButtons()
	{
		var g = new Game().Run("wait 1.5", "tap MM_Play", "wait 1.2");
		// An event ID the ad does not handle must open no URL when tapped.
		g.Scene.OfflineAd.EventID = 99;
		g.Run("tap OfflineAd");
		Assert.Empty(Host.URLs);
	}

	[Fact]
	public void OnlineGame_OfflineShowsItsTextsAtStart_AndLoadsNoImage()
	{
		var g = new Game();
		var item = g.Scene.OnlineGame;
		// Set before the scene runs, so the item starts in offline mode.
		item.isOffline = true;
		g.Run("wait 1.5", "tap MM_Play", "wait 1.2");
		Assert.Equal("Dress Up", item.txtName.text);
		g.Run("call OnlineGamePrefab LoadGameImage", "wait 0.1");
		// Offline, loading the image must leave the material without a texture.
		Assert.Null(item.GameImage.renderer.material.mainTexture);
	}
}
