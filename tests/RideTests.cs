/*
 * Drives a scripted Game through commands such as touch, tap, wait, follow and release, then
 * checks the resulting state on the rider, sound, coin pools, gauge, menu and rank singletons.
 * Every test builds its own Game, but Finger.main, UltimateTemp.main, TopRiders.main and
 * PlayerPrefs are reached as shared statics. Commands always run before the asserts that read
 * their outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the game's ride and menu rest on
/// </summary>
public class RideTests
{
	/// <summary>
	/// The touch lands dx from centre at y -290: an offset of ±40 reads as online and 50 does not.
	/// Release always clears the flag.
	/// </summary>
	[Theory]
	[InlineData(40, true)]
	[InlineData(-40, true)]
	[InlineData(50, false)]
	public void Finger_OnlineWhenEitherProbeIsOnThePath(float dx, bool online)
	{
		var g = new Game().Ride();
		g.Run("touch " + dx + " -290");
		Assert.Equal(online, Finger.main.isOnline);
		g.Run("release");
		Assert.False(Finger.main.isOnline);
	}

	[Fact]
	public void StartPath_StepsThePathToEachPosition()
	{
		var g = new Game().Run("wait 1.5", "tap MM_Play", "wait 1.2", "tap PM_Ultimate");
		var pool = g.Scene.Rider.SegmentPool;
		var xs = new List<float>();
		// Single throws unless exactly one alive segment has no AlignSeg. The walk starts from
		// that segment and follows AboveSeg links, recording each rounded pivot x.
		for (var s = Enumerable.Range(0, pool.Size).Select(i => (Segment)pool[i]).Single(x => x.Alive && x.AlignSeg == null); s != null; s = s.AboveSeg)
			xs.Add((float)Math.Round(s.PivotUP.position.x));
		Assert.Equal(new float[] { 0, 0, 0, 100, 200, 200, 100, 0, 0, -100, -200, -200 }, xs);
		// Every pool slot outside the walked chain must be free, so FishCount is Size minus the 12
		// segments walked.
		Assert.Equal(pool.Size - xs.Count, pool.FishCount);
	}

	[Theory]
	[InlineData("PM_Ultimate", true)]
	[InlineData("PM_TopSpeed", false)]
	public void Speed_CappedAtMaxSpeedInUltimateOnly_FallsToMinSpeedOffThePath(string mode, bool capped)
	{
		var g = new Game();
		// These values are set before riding. In Ultimate the shown speed must read 100 after
		// following, and in TopSpeed it must not. After 25 seconds off the path both modes show 5.
		g.Scene.Rider.MaxSpeed = 400;
		g.Scene.Rider.Brake = 100;
		g.Ride(mode).Run("follow 20");
		Assert.Equal(capped, g.Scene.Rider.SpeedTxt.text == "100");
		g.Run("release", "wait 25");
		Assert.Equal("5", g.Scene.Rider.SpeedTxt.text);
	}

	[Fact]
	public void AddCoin_AddsItsScoreAndPlaysTheFirstFreeCoinSound()
	{
		var g = new Game().Ride();
		var s = g.Scene.Sound;
		int score = int.Parse(g.Scene.Rider.ScoreTxt.text);
		// Sound 3 is made busy first, so the 50-point coin takes 4 and leaves 5 free. The four
		// 10-point coins then leave slots 3 to 7 playing, and the score rises by 50 + 4×10 = 90.
		s.PlaySFXSound(3);
		g.Scene.Rider.AddCoin(50);
		Assert.True(s.isPlayingSFX(4));
		Assert.False(s.isPlayingSFX(5));
		for (int i = 0; i < 4; i++) g.Scene.Rider.AddCoin(10);
		Assert.All(Enumerable.Range(3, 5), k => Assert.True(s.isPlayingSFX(k)));
		Assert.Equal((score + 90).ToString(), g.Scene.Rider.ScoreTxt.text);
	}

	[Fact]
	public void Coin_LeavingTheScreenIsKilled_ACollectedOneHidesAndGoesAfterASecond()
	{
		var g = new Game().Ride();
		var pool = g.Scene.Rider.CoinPools[2];
		var coin = (Coin)pool.getNextFish();
		// At speed 800 the coin is still alive after 0.5 s but dead by 1.1 s.
		coin.AlignWithHeight(0, 1, -400);
		coin.CoinSpeed = 800;
		g.Run("wait 0.5");
		Assert.True(coin.Alive);
		g.Run("wait 0.6");
		Assert.False(coin.Alive);
		coin = (Coin)pool.getNextFish();
		coin.AlignWithHeight(0, 1, -400);
		// A collected coin hides its body and emits one particle. It stays active at 0.9 s and is
		// back in the pool by 1.1 s.
		coin.Alive = false;
		Assert.False(coin.BodySpr.Visible);
		Assert.Equal(1, coin.ParticleSystem.particleCount);
		g.Run("wait 0.9");
		Assert.True(coin.gameObject.active);
		g.Run("wait 0.2");
		Assert.Equal(pool.Size, pool.FishCount);
	}

	[Fact]
	public void Gauge_MarkerFollowsTheMeter_LostAtOne_NotWithForceNoLoose()
	{
		var g = new Game().Ride();
		var temp = UltimateTemp.main;
		var rider = g.Scene.Rider;
		// A meter of 0.5 puts the marker at x 100. At 1 the ride is lost unless ForceNoLoose is
		// set.
		temp.MeterME = 0.5f;
		Assert.Equal(100, temp.Marker.transform.localPosition.x);
		temp.MeterME = 0.99f;
		Assert.True(rider.isRiding);
		rider.ForceNoLoose = true;
		temp.MeterME = 1;
		Assert.True(rider.isRiding);
		rider.ForceNoLoose = false;
		temp.MeterME = 1;
		Assert.False(rider.isRiding);
	}

	[Fact]
	public void Gauge_WarnsWhileSlower_StopsWithItsColourRestored()
	{
		var g = new Game().Ride();
		var warning = UltimateTemp.main.Warning;
		var colour = warning.VertexColor;
		// Waits up to 30 for flashing, then 5 more frames so the colour has changed.
		g.Until(() => UltimateTemp.main.isFlashing(), 30).Frames(5);
		Assert.NotEqual(colour, warning.VertexColor);
		g.Run("follow 5");
		Assert.False(UltimateTemp.main.isFlashing());
		Assert.Equal(colour, warning.VertexColor);
	}

	[Fact]
	public void RecordNumbers_KeepsTheBest_AveragesTheSpeed()
	{
		var menu = new Game().Frames(1).Scene.Menu;
		// Score and coins keep the larger value (100 and 3), top speed keeps 60, and the average
		// is (40 + 20) / 2 = 30.
		menu.RecordNumbers(100, 50, 40, 3);
		menu.RecordNumbers(80, 60, 20, 1);
		Assert.Equal(new[] { 100, 60, 30, 3 }, new[] { menu.Score, menu.TopSpeed, menu.AvSpeed, menu.CoinCount });
	}

	[Theory]
	[InlineData(10, "Unranked")]
	[InlineData(11, "Toyota iQ")]
	[InlineData(10000, "Buggati Veyron")]
	[InlineData(10001, "Unranked")]
	public void RankTitle_FirstThresholdAtOrAboveTheAverageSpeed(int average, string title)
	{
		new Game().Frames(1);
		PlayerPrefs.SetInt(FingerRiderMenu.PPAvSpeed, average);
		Assert.Equal(title, TopRiders.main.RankTitle);
	}
}
