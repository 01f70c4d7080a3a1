/*
 * Exercises the game end to end through Game and Player: each test starts a fresh scene with its
 * own temporary prefs file, drives it with the same text commands a script would use, then checks
 * texts, pages, positions and the plug-in stubs. Time advances only by frames of Host.Step
 * seconds, so a wait such as wait 1.2 is an exact frame count and every run repeats. Several tests
 * read or change shared statics, such as TopSpeedTimer.main, PlayServicesAgent.instance, Host.URLs
 * or Host.Step, which is one reason test parallelization is off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// One short test for each job of the game, through the example's objects and commands
/// </summary>
public class JobTests
{
	/// <summary>
	/// Only x and y are compared, so the camera may sit at a different depth from the page it
	/// shows.
	/// </summary>
	static Vector2 Cam(Game g) { return g.Scene.Menu.RootCam.transform.position; }

	[Fact]
	public void Start_LoadingPageThenStartPage_TitlePulses_AmbientMusic_CountsRuns()
	{
		// At 0.5 s the loading page is still up; 1.6 s more, 2.1 s in all, reaches the main menu.
		var g = new Game().Run("wait 0.5");
		Assert.Equal(MenuPage.Loading, g.Scene.Menu.CurrentPage);
		g.Run("wait 1.6");
		Assert.Equal(MenuPage.MainMenu, g.Scene.Menu.CurrentPage);
		Assert.Equal((Vector2)g.Scene.Page(MenuPage.MainMenu).position, Cam(g));
		var size = g.Scene.Menu.FingerRiderTitle.Size;
		g.Frames(5);
		// Five frames are enough for the pulsing title to change size.
		Assert.NotEqual(size, g.Scene.Menu.FingerRiderTitle.Size);
		Assert.True(g.Scene.Sound.isPlayingMusic(SoundChannels.AMBIENT));
		// A new prefs file starts at 0 runs; a second Game on the same file reads 1, so the first
		// start's count was saved and loaded again.
		Assert.Equal(0, g.Scene.Manager.getAppRunCount());
		Assert.Equal(1, new Game(g.Prefs).Frames(1).Scene.Manager.getAppRunCount());
	}

	[Fact]
	public void MenuPages_MoveTheCameraAndEnableThePage_DisableThePageLeft_IgnoreOtherPagesButtons()
	{
		// MM_Settings is tapped while the camera is still moving to the play menu; its event is
		// still reported, but the page stays PlayMenu, so the loop below starts from there.
		var g = new Game().Run("wait 1.5", "tap MM_Play", "tap MM_Settings", "wait 1.2");
		Assert.Contains("UI event MM_Settings", g.Output.ToString());
		var visits = new[] {
			new { tap = "MM_Play", page = MenuPage.PlayMenu }, new { tap = "PM_Tutorial", page = MenuPage.Tutorials },
			new { tap = "TUT_Back", page = MenuPage.PlayMenu }, new { tap = "PM_Back", page = MenuPage.MainMenu },
			new { tap = "MM_Settings", page = MenuPage.Settings }, new { tap = "S_Back", page = MenuPage.MainMenu },
			new { tap = "MM_TopRiders", page = MenuPage.TopRiders }, new { tap = "TR_Back", page = MenuPage.MainMenu } };
		var left = MenuPage.MainMenu;
		// The first visit is skipped because the setup already made it.
		foreach (var v in visits.Skip(1))
		{
			g.Run("tap " + v.tap, "wait 1.2");
			Assert.Equal(v.page, g.Scene.Menu.CurrentPage);
			Assert.Equal((Vector2)g.Scene.Page(v.page).position, Cam(g));
			Assert.True(g.Scene.Page(v.page).gameObject.active);
			// On the first pass left is still MainMenu, but the page actually left is PlayMenu, so
			// that one case is mapped by hand.
			Assert.False(g.Scene.Page(left == MenuPage.MainMenu && v.tap == "PM_Tutorial" ? MenuPage.PlayMenu : left).gameObject.active);
			left = v.page;
		}
	}

	[Fact]
	public void Tutorial_FirstPage_PlayTutorialsStepsThroughSevenPagesAndWraps()
	{
		var g = new Game().Run("wait 1.5", "tap MM_Play", "wait 1.2", "tap PM_Tutorial", "wait 1.2");
		var menu = g.Scene.Menu;
		Assert.Equal("- Stay Online!", menu.TutTitle.text);
		Assert.StartsWith("In Finger Rider your objective", menu.TutMsg.text);
		// Each tap adds the next title line and shows the next page; this one and the five below
		// make seven lines, and one more tap starts over with a single line.
		g.Run("tap TUT_PlayTutorials");
		Assert.Equal("- Stay Online!\n- Stay Focused\n", menu.TutTitle.text);
		Assert.StartsWith("While you are online", menu.TutMsg.text);
		Assert.True(menu.TutorialPage[1].active);
		Assert.False(menu.TutorialPage[0].active);
		for (int i = 0; i < 5; i++) g.Run("tap TUT_PlayTutorials");
		Assert.EndsWith("- Master Riders\n- Rate FingerRider\n", menu.TutTitle.text);
		// Seven lines, each ending in a newline, split into eight parts, so the count is seven.
		Assert.Equal(7, menu.TutTitle.text.Split('\n').Length - 1);
		g.Run("tap TUT_PlayTutorials");
		Assert.Equal("- Stay Online!\n", menu.TutTitle.text);
		Assert.True(menu.TutorialPage[0].active);
	}

	[Fact]
	public void TopRiders_ShowsTheRecordsAndTheRank()
	{
		// One frame wakes the scene before the records are written straight into PlayerPrefs; the
		// Top Riders page reads them when it is shown 1.5 s later.
		var g = new Game().Frames(1);
		PlayerPrefs.SetInt(FingerRiderMenu.PPScore, 500);
		PlayerPrefs.SetInt(FingerRiderMenu.PPTopSpeed, 300);
		PlayerPrefs.SetInt(FingerRiderMenu.PPAvSpeed, 150);
		PlayerPrefs.SetInt(FingerRiderMenu.PPCoinC, 12);
		g.Run("wait 1.5", "tap MM_TopRiders", "wait 3");
		var t = TopRiders.main;
		Assert.Equal(new[] { "500", "300 km/h", "150 km/h", "12", "KIA Sorento", "KIA Sorento" },
			new[] { t.BestScoreTxt.text, t.TopSpeedTxt.text, t.AverageSpeedTxt.text, t.CoinCountTxt.text, t.RankTxt.text, t.RankShadowTxt.text });
		Assert.Equal(new Vector3(t.MinX, t.MaxY, 0), t.BestScore.transform.localPosition);
	}

	[Fact]
	public void UltimateRide_LampsThenRide_SpeedScoreGaugeCoins_RivalCatchesUp_EndPage_Records()
	{
		var g = new Game().Run("wait 1.5", "tap MM_Play", "wait 1.2", "tap PM_Ultimate");
		var go = Go123.main;
		var sound = g.Scene.Sound;
		var rider = g.Scene.Rider;
		Assert.False(sound.isPlayingMusic(SoundChannels.AMBIENT));
		// 1.6 s after PM_Ultimate the first lamp has reached frame 2; GO shows by 3.1 s and riding
		// begins by 3.6 s, which Game.Ride's wait 4 covers.
		g.Run("wait 1.6");
		Assert.Equal(new[] { 2, 0, 0 }, new[] { go.Lamp0.CurrentFrame, go.Lamp1.CurrentFrame, go.Lamp2.CurrentFrame });
		Assert.True(sound.isPlayingSFX(go.SoundStop));
		g.Run("wait 1.5");
		Assert.True(go.GOSprt.Visible);
		Assert.True(sound.isPlayingSFX(go.SoundGo));
		Assert.False(rider.isRiding);
		g.Run("wait 0.5");
		Assert.True(rider.isRiding);
		Assert.True(sound.isPlayingMusic(1));
		var seg = (Segment)rider.SegmentPool[0];
		var y = seg.PivotDown.position.y;
		// Once riding, the path scrolls down: the first segment's lower pivot drops within two
		// frames.
		g.Frames(2);
		Assert.True(seg.PivotDown.position.y < y);

		var rival = int.Parse(rider.SpeedDeltaTxt.text);
		bool coin = false;
		// Each follow 0.0167 rounds to one frame, so the loop is 1800 frames, 30 s at the default
		// step, always on the path.
		for (int i = 0, last = 0; i < 1800; i++)
		{
			g.Run("follow 0.0167");
			int now = int.Parse(rider.ScoreTxt.text);
			// A coin counts when the score jumps by at least 10 in one frame while one of the SFX
			// 3 to 7 plays.
			coin |= now - last >= 10 && Enumerable.Range(3, 5).Any(k => sound.isPlayingSFX(k));
			last = now;
		}
		Assert.True(coin);
		Assert.True(int.Parse(rider.SpeedTxt.text) > 100);
		Assert.Equal(rider.SpeedTxt.text, rider.TopSpeedTxt.text);
		Assert.True(int.Parse(rider.SpeedDeltaTxt.text) > rival);
		// Staying on the path for the whole ride keeps the gauge at its far-ahead end, -1, with no
		// warning.
		Assert.Equal(-1, UltimateTemp.main.MeterME);
		Assert.False(UltimateTemp.main.isFlashing());
		int score = int.Parse(rider.ScoreTxt.text);
		Assert.True(score > 0);

		// After release the speed falls below the top speed; by the time the warning flashes it is
		// no more than the rival's, and the ride ends with the gauge at 1.
		g.Run("release", "wait 1");
		Assert.True(int.Parse(rider.SpeedTxt.text) < int.Parse(rider.TopSpeedTxt.text));
		g.Until(() => UltimateTemp.main.isFlashing(), 60);
		Assert.True(int.Parse(rider.SpeedTxt.text) <= int.Parse(rider.SpeedDeltaTxt.text));
		g.Until(() => !rider.isRiding, 60);
		Assert.Equal(1, UltimateTemp.main.MeterME, 2);
		// The end page appears between 1.9 and 2.1 s after the ride stops.
		g.Run("wait 1.9");
		Assert.Equal(MenuPage.Game, g.Scene.Menu.CurrentPage);
		g.Run("wait 0.2");
		Assert.Equal(MenuPage.EndGame, g.Scene.Menu.CurrentPage);
		var end = EndGameResult.main;
		Assert.Equal(rider.ScoreTxt.text, end.ScoreNumTxt.text);
		// The end page adds KM/H to the rider's numbers, and the menu's saved records match them.
		Assert.Equal(rider.TopSpeedTxt.text + " KM/H", end.TopSpeedNumTxt.text);
		Assert.EndsWith(" KM/H", end.AvSpeedNumTxt.text);
		Assert.Equal(int.Parse(rider.ScoreTxt.text), g.Scene.Menu.Score);
		Assert.Equal(int.Parse(rider.TopSpeedTxt.text), g.Scene.Menu.TopSpeed);
		Assert.Equal(end.AvSpeedNumTxt.text, g.Scene.Menu.AvSpeed + " KM/H");
		Assert.True(g.Scene.Menu.CoinCount > 0);

		//the score grows with the ride's time and speed, whatever the frame rate
		var scores = new[] { 1 / 60f, 1 / 30f }.Select(step =>
		{
			var ride = new Game();
			Host.Step = step;
			// follow 5 is 300 frames at 1/60 and 150 at 1/30; the scores may differ by at most 10
			// percent.
			return int.Parse(ride.Ride().Run("follow 5").Scene.Rider.ScoreTxt.text);
		}).ToArray();
		Assert.InRange(scores[1], scores[0] * 0.9, scores[0] * 1.1);
	}

	[Fact]
	public void TopSpeedRide_TimerCountsOnlyWhileRiding_EndsAtZero_NoGaugeNoCoins()
	{
		var g = new Game().Run("wait 1.5", "tap MM_Play", "wait 1.2", "tap PM_TopSpeed", "wait 1");
		var timer = TopSpeedTimer.main.TimeTxt;
		// The one-minute limit shows as 1:00 and holds while isRiding is false, since
		// TopSpeedTimer.Update returns first.
		Assert.Equal("1:00", timer.text);
		Assert.False(g.Scene.Rider.UltimateRoot.active);
		Assert.True(g.Scene.Rider.TopSpeedRoot.active);
		g.Run("wait 3", "follow 10");
		// showTime rounds up with CeilToInt, so 49.6 s left still reads 0:50.
		Assert.Equal("0:50", timer.text);
		// The pause page and the count after G_Resume leave isRiding false, so the clock holds at
		// 0:50.
		g.Run("tap G_Glass", "wait 5");
		Assert.Equal("0:50", timer.text);
		g.Run("tap G_Resume", "wait 3.5");
		Assert.Equal("0:50", timer.text);
		g.Run("follow 30");
		Assert.Equal("0:20", timer.text);
		// The remaining 20 s run out within the 25 s allowed; the timer clamps at 0 and ends the
		// ride.
		g.Until(() => g.Scene.Menu.CurrentPage == MenuPage.EndGame, 25);
		Assert.Equal("0:00", timer.text);
		var end = EndGameResult.main;
		Assert.Equal(g.Scene.Rider.TopSpeedTxt.text + " KM/H", end.TopSpeedNumTxt.text);
		Assert.Equal(g.Scene.Menu.AvSpeed + " KM/H", end.AvSpeedNumTxt.text);
		// No coin is handed out in this mode: every coin pool still has all its fish free.
		Assert.All(g.Scene.Rider.CoinPools, p => Assert.Equal(p.Size, p.FishCount));
	}

	[Fact]
	public void PauseResumeReplayExit()
	{
		var g = new Game().Ride();
		var rider = g.Scene.Rider;
		Assert.True(rider.isRiding);
		g.Run("tap G_Glass", "wait 1.2");
		Assert.Equal(MenuPage.PauseMenu, g.Scene.Menu.CurrentPage);
		Assert.False(rider.isRiding);
		Assert.False(g.Scene.Sound.isPlayingMusic(1));
		// G_Resume returns to the game page but not to riding; the lamps count first, and riding
		// is back within 3 s more.
		g.Run("tap G_Resume", "wait 1");
		Assert.Equal(MenuPage.Game, g.Scene.Menu.CurrentPage);
		Assert.False(rider.isRiding);
		Assert.True(Go123.main.BodySprt.gameObject.active);
		g.Run("wait 3");
		Assert.True(rider.isRiding);
		Assert.True(g.Scene.Sound.isPlayingMusic(1));
		g.Run("follow 10", "tap G_Glass", "wait 1.2", "tap G_Replay");
		// G_Replay clears the score and top speed at once, before the new ride starts.
		Assert.Equal("0", rider.ScoreTxt.text);
		Assert.Equal("0", rider.TopSpeedTxt.text);
		g.Run("wait 4");
		Assert.True(rider.isRiding);
		g.Run("tap G_Glass", "wait 1.2", "tap G_Exit", "wait 1.2");
		Assert.Equal(MenuPage.MainMenu, g.Scene.Menu.CurrentPage);
		// G_Exit frees every path segment back to its pool and deactivates both the game and the
		// pause pages.
		Assert.Equal(rider.SegmentPool.Size, rider.SegmentPool.FishCount);
		Assert.False(rider.isGameOpened);
		Assert.False(g.Scene.Page(MenuPage.Game).gameObject.active);
		Assert.False(g.Scene.Page(MenuPage.PauseMenu).gameObject.active);
	}

	[Fact]
	public void Leaderboards_ConnectThenShow_BestScoresSubmittedAfterARide()
	{
		// TR_Leaderboards connects the Play Services stub, whose Connect succeeds at once.
		var g = new Game().Run("wait 1.5", "tap MM_TopRiders", "wait 1.2", "tap TR_Leaderboards");
		Assert.True(PlayServicesAgent.instance.isConnected());
		g.Run("tap TR_Back", "wait 1.2", "tap MM_Play", "wait 1.2", "tap PM_Ultimate", "wait 4", "follow 5", "release");
		// After release the rival catches up; up to 90 s are allowed for the ride to end.
		g.Until(() => !g.Scene.Rider.isRiding, 90);
		var boards = PlayServicesAgent.instance.Boards;
		// The menu's saved score and top speed are submitted to their boards once the ride ends.
		Assert.Equal(g.Scene.Menu.Score, boards[FingerRiderMenu.Leaderboards_Ultimate]);
		Assert.Equal(g.Scene.Menu.TopSpeed, boards[FingerRiderMenu.Leaderboards_TopSpeed]);
		// Console.Out is captured only around the second leaderboard tap and restored before
		// asserting; wait 2.2 lets the end page come up before G_Exit.
		var output = Console.Out;
		var shown = new StringWriter();
		Console.SetOut(shown);
		g.Run("wait 2.2", "tap G_Exit", "wait 1.2", "tap MM_TopRiders", "wait 1.2", "tap TR_Leaderboards");
		Console.SetOut(output);
		Assert.Contains("Leaderboard " + FingerRiderMenu.Leaderboards_Ultimate + ": " + g.Scene.Menu.Score, shown.ToString());
	}

	[Fact]
	public void Links_OpenTheirURLs()
	{
		// Each tap or call appends the address it opens to Host.URLs in order; the call commands
		// reach GameManager methods through Player's reflection, with finger passed as the search
		// term.
		var g = new Game().Run("wait 1.5", "tap MM_Rate", "tap MM_Like", "tap MM_MoreGames", "tap MM_Play", "wait 1.2",
			"tap PM_ADDressUp", "tap OfflineAd", "call GameManager ForceRateApplication", "call GameManager SearchAppSore finger",
			"call GameManager OpeniTunesAppPage");
		Assert.Equal(new[] {
			FingerRiderMenu.RateAppURL, "http://m.facebook.com/GalvelioGames", FingerRiderMenu.MoreGamesURL,
			"market://details?id=com.nemogames.dressup", "http://itunes.apple.com/app/id" + g.Scene.OfflineAd.AppID[g.Scene.OfflineAd.CurrentAd],
			"itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=123456789",
			"itms-apps://ax.search.itunes.apple.com/WebObjects/MZSearch.woa/wa/search?media=software&term=finger",
			"http://itunes.apple.com/app/id123456789" }, Host.URLs);
	}

	[Fact]
	public void Ads_BannerRefreshed_AdsRemovedAtStart_OfflineAdTurnsEveryAdvertiseTime()
	{
		var g = new Game().Run("wait 1.5", "tap MM_Play", "wait 1.2");
		// Banner 1 has been refreshed exactly once by the time the play menu shows.
		Assert.Equal(new[] { 1 }, AdmobAgent.instance.RefreshedBanners);
		// isThanked is already true at start, so RemoveAdButton is inactive and no iAd banner is
		// visible.
		Assert.True(g.Scene.Menu.isThanked);
		Assert.False(g.Scene.Menu.RemoveAdButton.active);
		Assert.False(iAdManager.isBannerVisible());
		var ad = g.Scene.OfflineAd;
		var names = new List<string> { ad.NameText.text };
		// Every 5 s the offline ad turns to the next game and wraps after three, ending with the
		// front sprite fully opaque on frame 0.
		for (int i = 0; i < 3; i++)
		{
			g.Run("wait 5");
			names.Add(ad.NameText.text);
		}
		Assert.Equal(new[] { "Finger Jump", "Dress Up", "Sea Wave", "Finger Jump" }, names);
		Assert.Equal(1, ad.FrontSprite.VertexColor.a);
		Assert.Equal(0, ad.BackSprite.VertexColor.a);
		Assert.Equal(0, ad.FrontSprite.CurrentFrame);

		var tap = ad.GetComponent<TapButton>();
		// Once the ad object is destroyed, a tap event sent straight to GameManager for its old
		// button opens no link.
		UnityEngine.Object.Destroy(ad.gameObject);
		GameManager.RecieveUIEvent(tap, UIEventEvent.ButtonTapped);
		Assert.Empty(Host.URLs);
	}

	[Fact]
	public void OnlineGame_ShowsNameAndDescription_LoadsItsImage_FailedLoadShowsTheLoadingImage()
	{
		// LoadGameImage goes through the WWW stub, which reads local files; 0.1 s lets the load
		// finish.
		var g = new Game().Run("wait 1.5", "tap MM_Play", "wait 1.2", "call OnlineGamePrefab LoadGameImage", "wait 0.1");
		var item = g.Scene.OnlineGame;
		Assert.Equal(new[] { "Dress Up", "Dress Up", "Our new dress-up game" }, new[] { item.txtName.text, item.txtNameShadow.text, item.txtDesc.text });
		// The texture width comes from the PNG header that the WWW stub reads, here 64.
		Assert.Equal(64, item.GameImage.renderer.material.mainTexture.width);
		Assert.True(item.GameImage.UseManualCoord);

		g = new Game();
		// A missing file sets the stub's error, so the loading atlas is shown with UseManualCoord
		// off; restoring the good URL loads the image again.
		g.Scene.OnlineGame.GameImageURL = "file:///no/such/image.png";
		g.Run("wait 1.5", "tap MM_Play", "wait 1.2", "call OnlineGamePrefab LoadGameImage", "wait 0.1");
		Assert.Same(g.Scene.OnlineGame.LoadingImageAtlas, g.Scene.OnlineGame.GameImage.renderer.material.mainTexture);
		Assert.False(g.Scene.OnlineGame.GameImage.UseManualCoord);
		g.Scene.OnlineGame.GameImageURL = item.GameImageURL;
		g.Run("call OnlineGamePrefab LoadGameImage", "wait 0.1");
		Assert.True(g.Scene.OnlineGame.GameImage.UseManualCoord);
	}

	[Fact]
	public void WindCircles_AppearGrowFadeDrift_AreReused_StopAndStart()
	{
		// Alive fish are the ones not free, Size minus FishCount; 1.6 s into the start there are
		// three.
		var g = new Game().Run("wait 1.6");
		var pool = g.Scene.Wind.Circles;
		Func<int> alive = () => pool.Size - pool.FishCount;
		Assert.Equal(3, alive());
		var circle = Enumerable.Range(0, pool.Size).Select(i => (WindedCircle)pool[i]).First(c => c.Alive);
		var before = new { pos = circle.Trans.position, size = circle.SpriteObj.Size, color = circle.SpriteObj.VertexColor };
		// Ten frames are enough to move, resize and fade a live circle.
		g.Frames(10);
		Assert.NotEqual(before.pos, circle.Trans.position);
		Assert.NotEqual(before.size, circle.SpriteObj.Size);
		Assert.True(circle.SpriteObj.VertexColor.a < before.color.a);
		g.Run("wait 10");
		// After 10 s more, five to seven circles are alive at once.
		Assert.InRange(alive(), 5, 7);
		// After StopWind every circle is gone within 3.5 s; StartWind brings one back within 0.6
		// s.
		g.Run("call CircleWind StopWind", "wait 3.5");
		Assert.Equal(0, alive());
		g.Run("call CircleWind StartWind", "wait 0.6");
		Assert.Equal(1, alive());
	}

	[Fact]
	public void Popups_PerfectScoreSlidesInAndCloses_AttentionShowsAndHides()
	{
		// The words after the component name form the ContextMenu label, so the method labelled
		// Show 1000 runs with no arguments.
		var g = new Game().Run("wait 0.1", "menu PerfectScore Show 1000");
		var p = PerfectScore.main;
		Assert.Equal("+1000", p.ScoreTxt.text);
		// The popup starts off to the right at x 600, rests at (0,100) about 1 s later, then
		// leaves to -600 while the score text goes to 600.
		Assert.Equal(600, p.BodySpr.transform.localPosition.x);
		g.Run("wait 1.05");
		Assert.Equal(new Vector3(0, 100, 0), p.BodySpr.transform.localPosition);
		Assert.Equal(new Vector3(0, 80, -30), p.ScoreAnim.transform.localPosition);
		g.Run("wait 3.05");
		Assert.Equal(-600, p.BodySpr.transform.localPosition.x);
		Assert.Equal(600, p.ScoreAnim.transform.localPosition.x);

		var a = Attention.main.AttentionSpr;
		// call converts 1, 2 and 3 to the parameter types of Attention's first public
		// three-argument Show.
		g.Run("call Attention Show 1 2 3");
		Assert.True(a.gameObject.active);
		Assert.Equal(-550, a.transform.localPosition.x);
		// Showing slides in from x -550 to 0 within 0.55 s; hiding slides out to 550 and
		// deactivates the sprite.
		g.Run("wait 0.55");
		Assert.Equal(Vector3.zero, a.transform.localPosition);
		g.Run("call Attention Hide", "wait 0.55");
		Assert.Equal(550, a.transform.localPosition.x);
		Assert.False(a.gameObject.active);
	}

	[Fact]
	public void Fps_ShowsTheFrameRate()
	{
		// At a fixed 1/60 step the counter reads 60 or 61 after 2.1 s; the text is taken from a
		// private field by reflection.
		var g = new Game().Run("wait 2.1");
		var text = (GUIText)typeof(FPS).GetField("txt", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(g.Scene.Fps);
		Assert.Matches("^FPS:  6[01]   cFPS:  60$", text.text);
	}

	[Fact]
	public void Sound_PlayStopPausePitch_VolumesAndMute_SavedAndLoadedAtStart()
	{
		var g = new Game().Run("wait 0.1");
		var s = g.Scene.Sound;
		s.PlaySFXSound(0);
		Assert.True(s.isPlayingSFX(0));
		// Clip 0 has stopped by 0.25 s, as the AudioSource stub ends a non-looping source after
		// its clip length; clip 1, played with true, still plays after 1 s.
		g.Run("wait 0.25");
		Assert.False(s.isPlayingSFX(0));
		s.PlaySFXSound(1, true);
		g.Run("wait 1");
		Assert.True(s.isPlayingSFX(1));
		s.StopSFXSounds();
		Assert.False(s.isPlayingSFX(1));
		s.PlayMusic(1);
		s.PauseMusic(1);
		Assert.False(s.isPlayingMusic(1));
		s.SetPitchMusic(1, 0.5f);
		var musics = (AudioSource[])typeof(SoundManager).GetField("musics", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(s);
		Assert.Equal(0.5f, musics[1].pitch);

		g.Run("call SoundManager MasterVolume 0.5", "call SoundManager SFXVolume 0.25", "call SoundManager MusicVolume 0.75");
		Assert.Equal(0.5f, AudioListener.volume);
		Assert.Equal(0.75f, musics[0].volume);
		// With Mute on, the master volume stays 0 even when set again; a new Game on the same
		// prefs reads back the three volumes and Mute.
		g.Run("call SoundManager Mute true", "call SoundManager MasterVolume 0.5", "call GameManager SaveInternalSettings");
		Assert.Equal(0, AudioListener.volume);

		s = new Game(g.Prefs).Frames(1).Scene.Sound;
		Assert.Equal(new[] { 0.5f, 0.25f, 0.75f }, new[] { s.MasterVolume, s.SFXVolume, s.MusicVolume });
		Assert.True(s.Mute);
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void AppPause_LosingFocusPausesWithTimeScaleZero_RegainingResumes()
	{
		var g = new Game().Run("wait 0.1");
		var m = g.Scene.Manager;
		var events = new List<string>();
		m.OnGamePause += () => events.Add("pause");
		m.OnGameResume += () => events.Add("resume");
		// Focus loss pauses with time scale 0, and since deltaTime is Step times timeScale,
		// Time.time stays put through a 1 s wait.
		g.Run("pause");
		Assert.True(m.isGamePaused());
		Assert.Equal(0, Time.timeScale);
		var t = Time.time;
		g.Run("wait 1");
		Assert.Equal(t, Time.time);
		g.Run("resume");
		Assert.False(m.isGamePaused());
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(new[] { "pause", "resume" }, events);

		//a pause already in force outlasts the focus loss, and its time scale is kept
		m.SetPause(true);
		g.Run("pause", "resume");
		Assert.True(m.isGamePaused());
		m.SetPause(false);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TouchAndControls_ScreenAndColliderEvents_LayerCulling_ControlsSendTheirEvents()
	{
		var g = new Game().Run("wait 1.5", "tap MM_Settings", "wait 1.2");
		var fm = FingerManager.main;
		var events = new List<string>();
		fm.OnFingerTouched += (p, i) => events.Add("touched");
		fm.OnFingerDetouched += (p, i) => events.Add("detouched");
		fm.OnColliderTouchCanceled += (p, i, c) => events.Add("cancel " + c.gameObject.name);
		g.Scene.Manager.OnUIEvent += (ev, t) => events.Add(ev.gameObject.name + " " + t);
		Func<string, Component> control = name => g.Scene.All.First(c => c.gameObject.name == name && c is UIEvent);

		var custom = control("Custom");
		// A 10-unit move keeps the touch on Custom and reports Moved; a 200-unit move leaves it,
		// so the touch is canceled and the release sends no Detouched event.
		g.Run("touch " + Game.At(custom), "move " + Game.At(custom, 10), "release");
		g.Run("touch " + Game.At(custom), "move " + Game.At(custom, 0, 200), "release");
		Assert.Equal(new[] { "touched", "Custom CButton_Touched", "Custom CButton_Moved", "detouched", "Custom CButton_Detouched",
			"touched", "Custom CButton_Touched", "Custom CButton_Canceled", "cancel Custom", "detouched" }, events);

		events.Clear();
		var selection = (TapSelection)control("Selection");
		g.Run("tap Selection");
		Assert.Equal(1, selection.Target.CurrentFrame);
		g.Run("tap Selection");
		Assert.Equal(0, selection.Target.CurrentFrame);
		// Holding TimeTap for 1.2 s sends Begin, two Updates and End; the filter keeps only UI
		// events, whose object names start upper case.
		g.Run("touch " + Game.At(control("TimeTap")), "wait 1.2", "release");
		Assert.Equal(new[] { "Selection OptionSelected", "Selection OptionUnselected",
			"TimeTap TimerTapBegin", "TimeTap TimerTapUpdate", "TimeTap TimerTapUpdate", "TimeTap TimerTapEnd" }, events.Where(e => char.IsUpper(e[0])).ToArray());

		events.Clear();
		// With layer 0 off, touches still reach FingerManager, but no UI event follows.
		fm.TurnLayerOff(0);
		Assert.False(fm.isLayerOn(0));
		g.Run("tap Selection");
		Assert.Contains("touched", events);
		Assert.DoesNotContain(events, e => char.IsUpper(e[0]));
		fm.TurnOffExcept(Scene.PathLayer);
		Assert.True(fm.isLayerOn(Scene.PathLayer));
		Assert.False(fm.isLayerOn(Scene.FingerLayer));
	}

	[Fact]
	public void Sprites_QuadFramesAndAnimations()
	{
		var g = new Game().Run("wait 0.1");
		var title = g.Scene.Menu.FingerRiderTitle;
		var mesh = title.GetComponent<MeshFilter>().mesh;
		// A 60 by 60 quad centred on its pivot, corners listed clockwise from bottom left.
		Assert.Equal(new[] { new Vector3(-30, -30, 0), new Vector3(-30, 30, 0), new Vector3(30, 30, 0), new Vector3(30, -30, 0) }, mesh.vertices);
		title.Anchor = AnchorPoint.BottomLeft;
		title.Size = new Vector2(100, 50);
		// A bottom-left anchor puts the pivot at the first corner; with Clockwise false the list
		// starts at (100,0) instead.
		Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(0, 50, 0), new Vector3(100, 50, 0), new Vector3(100, 0, 0) }, mesh.vertices);
		title.Clockwise = false;
		Assert.Equal(new Vector3(100, 0, 0), mesh.vertices[0]);
		title.ManualCoord = new Rect(0.25f, 0.5f, 0.5f, 0.25f);
		title.UseManualCoord = true;
		// The rect (0.25, 0.5, 0.5, 0.25) gives u from 0.25 to 0.75 and v from 0.5 to 0.75.
		Assert.Equal(new Vector2[] { new Vector2(0.25f, 0.5f), new Vector2(0.25f, 0.75f), new Vector2(0.75f, 0.75f), new Vector2(0.75f, 0.5f) }, mesh.uv);
		title.VertexColor = Color.red;
		title.SetAlpha(0.5f);
		Assert.All(mesh.colors, c => Assert.Equal(new Color(1, 0, 0, 0.5f), c));
		title.Visible = false;
		Assert.False(title.renderer.enabled);

		var lamp = Go123.main.Lamp1;
		lamp.CurrentFrame = 1;
		Assert.Equal(lamp.FrameRects[1], lamp.ManualCoord);
		Assert.Equal(new Vector2(64, 64), lamp.Size);
		lamp.StaticCoord = new Rect(0, 0, 0.5f, 1);
		lamp.CurrentFrame = 3;
		// A frame past the end gives -1, falls back to StaticCoord and changes the size to 96 by
		// 64.
		Assert.Equal(-1, lamp.CurrentFrame);
		Assert.Equal(lamp.StaticCoord, lamp.ManualCoord);
		Assert.Equal(new Vector2(96, 64), lamp.Size);

		g.Run("wait 1.4", "tap MM_Settings", "wait 0.1");
		var frames = g.Scene.Animated;
		var clip = g.Scene.Clipped;
		Assert.True(clip.isAnimPlaying());
		var seen = new List<int>();
		for (int i = 0; i < 60; i++, g.Frames(1))
		{
			// Each frame is a quarter of the width, so the frame equals the u offset times 4; the
			// sequence shows it running forward and then back.
			Assert.Equal((int)(frames.ManualCoord.x * 4), frames.CurrentFrame);
			if (seen.Count == 0 || seen.Last() != frames.CurrentFrame) seen.Add(frames.CurrentFrame);
		}
		Assert.Contains("1,2,3,2,1,0,1", string.Join(",", seen));
		Assert.False(clip.isAnimPlaying());
		Assert.Equal(new Rect(0.5f, 0, 0.5f, 0.5f), clip.ManualCoord);
		Assert.True(frames.isAnimPlaying());
		clip.Clips = new[] { clip.Clips[0], new AnimClip { FPS = 8, Frames = 3, Rows = 2, Columns = 2, CellWidth = 32, CellHeight = 32, DefaultFrame = 2 } };
		clip.PlayAnim(1);
		Assert.Equal(new Rect(0, 0, 0.5f, 0.5f), clip.ManualCoord);
	}

	[Fact]
	public void Animators_SpriteAnimatorAndGOAnimator()
	{
		var g = new Game().Run("wait 0.1");
		var sprite = g.Scene.Menu.BigCircle0;
		var ended = new List<AnimType>();
		sprite.animator.OnActionEnded += (a, t) => ended.Add(t);
		// The 0.5 argument delays the move: x is still 0 at 0.5 s, halfway at 50 at 1 s with
		// linear easing, and 100 at the end, when ActionEndAct.Hide deactivates the object.
		sprite.animator.MoveTo(new Vector3(100, 0, 0), 0.5f, new ActionSetting(1, 1, false, EaseMode.Linear, ActionEndAct.Hide));
		sprite.animator.FadeTo(0, new ActionSetting(0.5f, 2, true, EaseMode.Linear));
		sprite.animator.ScaleTo(new Vector2(120, 120), new ActionSetting(1));
		sprite.animator.RotateZTo(90, new ActionSetting(1, 1, false, EaseMode.CubicOut));
		sprite.animator.VertexColorTo(new Color(0, 0, 1, 1), 1, new ActionSetting(0.5f, 1, false, EaseMode.CubicIn));
		g.Run("wait 0.5");
		Assert.Equal(0, sprite.VertexColor.a);
		Assert.Equal(0, sprite.transform.localPosition.x);
		// A linear 1 s scale is at 90 halfway to 120, so it started at 60.
		Assert.Equal(90, sprite.Size.x, 0);
		g.Run("wait 0.5");
		Assert.Equal(1, sprite.VertexColor.a, 3);
		Assert.Equal(50, sprite.transform.localPosition.x, 0);
		Assert.Equal(120, sprite.Size.y, 3);
		Assert.Equal(90, sprite.transform.localRotation.eulerAngles.z, 3);
		g.Run("wait 0.55");
		Assert.Equal(new Color(0, 0, 1, 1), sprite.VertexColor);
		Assert.Equal(100, sprite.transform.localPosition.x);
		Assert.False(sprite.gameObject.active);
		// Fade, Rotate and Scale end at 1 s, VertexColor and Move at 1.5 s.
		Assert.Equal(new[] { AnimType.Fade, AnimType.Rotate, AnimType.Scale, AnimType.VertexColor, AnimType.Move }, ended);

		var cam = g.Scene.Rider.RootAnimator;
		var goEnded = 0;
		cam.OnActionEnded += a => goEnded++;
		// The camera's move waits 0.5 s, reaches z -50 at 1.5 s and is back at the start by 2.5 s;
		// with the rotation that makes two ended actions.
		cam.MoveTo(new Vector3(0, 0, -50), 0.5f, new ActionSetting(1, 2, true, EaseMode.Ease));
		cam.RotateZTo(30, new ActionSetting(1));
		var start = cam.transform.localPosition;
		g.Run("wait 0.5");
		Assert.Equal(start, cam.transform.localPosition);
		g.Run("wait 1");
		Assert.Equal(-50, cam.transform.localPosition.z, 0);
		Assert.Equal(30, cam.transform.localRotation.eulerAngles.z, 3);
		g.Run("wait 1.05");
		Assert.Equal(start, cam.transform.localPosition);
		Assert.False(cam.isMoving());
		Assert.Equal(2, goEnded);
	}

	[Fact]
	public void Pool_CopiesKilledAtStart_HandsOutFreeFish_ErrorWhenNoneFree_FreeAndForceFree()
	{
		var g = new Game();
		var pool = g.Scene.Wind.Circles;
		// Set before the first frame, AliveOnStart keeps that pool's copies alive, so none of them
		// is free.
		g.Scene.Rider.CoinPools[0].AliveOnStart = true;
		g.Run("wait 0.05", "call CircleWind StopWind");
		Assert.Equal(pool.Size, pool.FishCount);
		Assert.Equal(0, g.Scene.Rider.CoinPools[0].FishCount);
		// Taking Size fish empties the pool, and one more gives null with the error written to
		// standard error.
		var fish = Enumerable.Range(0, pool.Size).Select(i => pool.getNextFish()).ToList();
		Assert.Equal(0, pool.FishCount);
		Assert.All(fish, f => Assert.True(f.Alive && f.Manager == pool));
		var error = Console.Error;
		var errors = new StringWriter();
		Console.SetError(errors);
		Assert.Null(pool.getNextFish());
		Console.SetError(error);
		Assert.Contains("Pool is not big enough", errors.ToString());
		// FreePool, and ForceFreePool after a fish is taken, both return every fish to the pool.
		pool.FreePool();
		Assert.Equal(pool.Size, pool.FishCount);
		pool.getNextFish();
		pool.ForceFreePool();
		Assert.Equal(pool.Size, pool.FishCount);
	}
}
