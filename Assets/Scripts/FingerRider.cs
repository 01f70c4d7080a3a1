/*
 * Runs a ride. It builds a scrolling path from pooled segments and raises player speed while the
 * finger is on the path, lowering it while off. In Ultimate mode it also races a rising enemy
 * speed and spawns coin chains. StartPath resets all state and lays out the opening segments,
 * StartRide sets riding, and PauseRide and CloseRide stop it. _notifyEndGame records the numbers
 * and opens the end page two seconds later. Other scripts read the static main, isRiding and
 * rideDeltaTime.
 */
using UnityEngine;
using System.Collections.Generic;

public enum FingerRiderMode
{
	Ultimate,
	TopSpeed
}

public class FingerRider : MonoBehaviour
{
	static FingerRider _refrence;
	
	public bool ForceOffline = false;
	public bool ForceNoLoose = false;
	public bool RidePause = false;
	
	/// <summary>
	/// RidePause halts the per-frame update without clearing riding.
	/// </summary>
	public bool isRiding { get { return riding && !RidePause; } }
	
	/// <summary>
	/// StartPath sets path_ready and CloseRide clears it; Finger ignores new touches while it is
	/// false.
	/// </summary>
	public bool isGameOpened { get { return path_ready; } }
	
	public int TopSpeedTimeSec = 120;
	
	public FingerRiderMode RideMode;

	public GameObject UltimateRoot;
	public GameObject TopSpeedRoot;
	
	public GOAnimator RootAnimator;
	public Transform Root;
	public Pool SegmentPool;
	public Pool[] CoinPools;
	public TextMesh SpeedTxt;
	public TextMesh SpeedShTxt;
	public TextMesh ScoreTxt;
	public TextMesh ScoreShTxt;
	public TextMesh SpeedDeltaTxt;
	public TextMesh TopSpeedTxt;
	public TextMesh TopSpeedShTxt;	
	public Color NegetiveColor;
	public Color PositiveColor;
	
	//Coin params
	public int MaxCoinChain = 10;
	public int CoinMinSpeed = 100;
	public int CointMaxSpeed = 800;
	public int CoinAppearTime = 5;
	
	//Segment
	public int TileChangeTime = 5;
	
	public Material DeltaSpeedMat;
	
	public Transform OnlineFinger;
	public NSpriteBase OnlineFingerBody;
	
	//ME
	public int EnemySpeedRise = 10;
	public int SpeedPick = 500;
	public int EnemySpeedRiseOnPeek = 5;
	public int MaxEnemySpeed = 1000;
	
	public int SpeedBoost = 100;
	public int MinSpeed = 20;
	public int MaxSpeed = 1500;
	
	public ParticleEmitter StarEmitter;
	public ParticleEmitter DamageEmitter;
	
	public NSpriteBase Background;
	
	public float StartSpeed = 50;
	public float Acceleration = 40;
	public float Brake = 20;
	public float StartDistance = 10000;
	public float MaxPlayerDistance = 1000;
	
	public float OnlineFingerFadeSpeed = 500;
	
	Segment topmost;
	Segment downmost;
	
	float ride_delta_time;
	
	float play_time;
	float averagespeed;
	float myrealpos;
	int current_pos = 0;
	
	int score;
	int tiles_count = 0;
	int coin_count = 0;
	int coin_score = 0;
	int last_coint_pool = 0;
	
	float score_float = 0;
	
	/// <summary>
	/// Lane targets replayed in order once waitAndStartPredefinedPath sets pred_index to 0; -1
	/// means random lanes.
	/// </summary>
	static int[] PredefinedPath0 = new int[] { 0, 1, -1, 1, -1, 1, -1, 1};
	static int[] CoinHeights = new int[] { 0, 100, -100, 200, -200, -300 };
	int pred_index = -1;
	
	float last_coin = 0;
	
	bool riding = false;
	bool path_ready = false;
	
	float speed;
	float mypos;
	
	float enemypos;
	float enemyspeed;
	
	public static FingerRider main 
	{ get { return _refrence; } }
	/// <summary>
	/// Time.deltaTime scaled by ride_delta_time, which StartPath sets to 1; coin motion and every
	/// ride quantity in LateUpdate step by it.
	/// </summary>
	public static float rideDeltaTime
	{ get { return Time.deltaTime * _refrence.ride_delta_time; } }
	public float Speed
	{ 
		get 
		{ 
			return speed; 
		}
		set
		{ 
			speed = value; 
			// The setter also refreshes both speed texts, so writing speed directly skips the
			// display.
			SpeedShTxt.text = SpeedTxt.text = getIntSpeed(speed).ToString();
		}
	}
	public int Score
	{
		get { return score; }
		set{ score = value; ScoreShTxt.text = ScoreTxt.text = score.ToString(); }
	}
	
	float topspeed;
	public float TopSpeed
	{
		
		get { return topspeed; }
		set { topspeed = value; TopSpeedShTxt.text = TopSpeedTxt.text = getIntSpeed(topspeed).ToString(); }
	}
	
	void Awake()
	{ _refrence = this; }
	
	bool was_online = false;
	
	void Start()
	{
		onlinefinger_defsize = OnlineFingerBody.Size;
	}
	
	float music_pitch = 1;
	
	void updateDelta()
	{
		SpeedDeltaTxt.text = getIntSpeed(enemyspeed).ToString();
	}
	
	/// <summary>
	/// Converts internal speed to the shown integer: 50 * 25 = 1250, and 1250 / 100 gives 12 by
	/// integer division.
	/// </summary>
	int getIntSpeed(float s)
	{
		return (int)(s * 25) / 100;
	}
	
	void updateScore()
	{
		// The shown score is the truncated distance score plus coin points.
		Score = (int)score_float + coin_score;
	}
	
	Coin prev_coin;
	Coin current_coin;
	bool onlinefinger_visible = false;
	Vector2 onlinefinger_defsize;
	
	void LateUpdate()
	{
		if (isRiding)
		{
			play_time += rideDeltaTime;
			mypos += rideDeltaTime * speed;
			
			// mypos is clamped against the enemy below, but myrealpos is not, so the average is
			// true distance over ride time.
			myrealpos += rideDeltaTime * speed;
			averagespeed = myrealpos / play_time;
			
			if (OnlineFinger.gameObject.active)
			{
				// Eases the marker toward the bottom segment's upper pivot, faster as speed grows.
				OnlineFinger.localPosition = Vector3.Lerp(OnlineFinger.localPosition, 
				                                          new Vector3(downmost.PivotUP.position.x, -290, -2), 
				                                          Time.deltaTime * speed / 100);
			}
			
			if (RideMode == FingerRiderMode.Ultimate)
			{
				updateDelta();
				// Enemy speed rises by EnemySpeedRise per ride second up to SpeedPick and by
				// EnemySpeedRiseOnPeek above it, then is clamped to MinSpeed..MaxEnemySpeed.
				enemyspeed += rideDeltaTime * (enemyspeed <= SpeedPick ? EnemySpeedRise : EnemySpeedRiseOnPeek);
				enemyspeed = Mathf.Clamp(enemyspeed, MinSpeed, MaxEnemySpeed);
				
				enemypos += rideDeltaTime * enemyspeed;
				
				// Caps the player's lead at StartDistance + MaxPlayerDistance.
				if (mypos - enemypos > StartDistance + MaxPlayerDistance)
				{
					mypos = StartDistance + MaxPlayerDistance + enemypos;
				}
				
				// With defaults, a gap of 10000 reads 0, a gap of 10500 reads -0.5, a gap of 5000
				// reads 0.5, and the meter reaches 1 when the enemy catches up.
				if (mypos - enemypos >= StartDistance)
				{
					UltimateTemp.main.MeterME = -(mypos - enemypos - StartDistance)/MaxPlayerDistance;
				}
				else
				{
					UltimateTemp.main.MeterME = (StartDistance - (mypos - enemypos))/StartDistance;
				}
				
				//COINS
				if (Time.fixedTime - last_coin >= CoinAppearTime)
				{
					last_coin = Time.fixedTime;
					
					int count = 2;
					// Integer Random.Range excludes its max, so pool 1 gives 2 to 7 coins and pool
					// 2 always gives 2; any pool past index 2 keeps 2.
					switch (last_coint_pool)
					{
						case 0: count = Random.Range(3, MaxCoinChain); break;
						case 1: count = Random.Range(2, 8); break;
						case 2: count = Random.Range(2, 3); break;
					}
										
					prev_coin = CoinPools[last_coint_pool].getNextFish() as Coin;
					
					// A chain starts at x -400 moving right or at x 400 moving left.
					int dir = (Random.value < 0.5 ? -1 : 1);
					prev_coin.AlignWithHeight(CoinHeights[Random.Range(0, CoinHeights.Length)], dir, dir * -400);
					prev_coin.CoinSpeed = Random.Range(CoinMinSpeed, CointMaxSpeed);
				
					for (int i = 1; i < count; i++)
					{
						current_coin = CoinPools[last_coint_pool].getNextFish() as Coin;
						current_coin.AlignWithCoin(prev_coin);
						
						prev_coin = current_coin;
					}
										
					// Cycles through the coin pools in order, wrapping back to 0.
					last_coint_pool ++;
					if (last_coint_pool == CoinPools.Length)
						last_coint_pool = 0;
				}
			}

			if (Finger.main.isOnline && !ForceOffline)
			{
				// Recovery effects fire once per return to the path, and only above speed 50.
				if (!was_online && Speed > 50)
				{
					was_online = true;
					if (onlinefinger_visible)
					{
						OnlineFingerBody.animator.StopAll();
						OnlineFingerBody.SetColor(Color.white);
						OnlineFingerBody.Size = onlinefinger_defsize;
					}
					
					Background.SetColor(Color.white);
				}
				
				// Below enemy speed the gain is SpeedBoost, otherwise Acceleration, doubled in
				// TopSpeed mode. Only Ultimate caps speed at MaxSpeed. In Ultimate above enemy
				// speed, 0.1 ride seconds turns 50 into 54.
				Speed = Mathf.Clamp(Speed + rideDeltaTime * 
				                    (Speed < enemyspeed ? SpeedBoost : 
				                     (	RideMode == FingerRiderMode.Ultimate ? 
				                      Acceleration : Acceleration * 2)), 
				                    MinSpeed, 
				                    (RideMode == FingerRiderMode.Ultimate ? MaxSpeed : 1000000000));  
				
				if (StarEmitter)
					StarEmitter.localVelocity = new Vector3(0, -Speed * 1.2f, 0);
				
				if (Speed > topspeed)
				{
					TopSpeed = Speed;
				}
				
				if (speed > OnlineFingerFadeSpeed && onlinefinger_visible)
				{
					onlinefinger_visible = false;
					OnlineFingerBody.animator.FadeTo(0, new ActionSetting(0.5f, 1, false, EaseMode.linear, ActionEndAct.Disable));
				}
				
				// Each ride second adds twice the shown speed, so shown speed 100 adds 200.
				score_float += getIntSpeed(speed) * rideDeltaTime * 2;
				
				// In TopSpeed mode score_float grows but is not displayed.
				if (RideMode == FingerRiderMode.Ultimate) updateScore();
			
				// Pitch is set to 1, then overridden while music_pitch climbs back at 5 per ride
				// second.
				SoundManager.main.SetPitchMusic(1, 1);
				if (music_pitch < 1)
				{
					music_pitch += rideDeltaTime * 5;
					music_pitch = Mathf.Min(music_pitch, 1);
					SoundManager.main.SetPitchMusic(1, music_pitch);
				}
				
				// Flashing ends once the player catches the enemy.
				if (Speed >= enemyspeed && UltimateTemp.main.isFlashing())
				{
					UltimateTemp.main.EndFlashing();
				}
			}
			else
			{
				if (was_online)
				{
					was_online = false;
					
					if (onlinefinger_visible)
					{
						OnlineFingerBody.SetColor(Color.red);
						OnlineFingerBody.animator.ScaleTo(onlinefinger_defsize * 1.2f, new ActionSetting(0.15f));
						OnlineFingerBody.animator.FadeTo(0.75f, new ActionSetting(0.15f));
					}
					
					Background.SetColor(Color.red);
				}
				
				// Flashing starts when the player is off the path and slower than the enemy.
				if (Speed < enemyspeed && !UltimateTemp.main.isFlashing())
				{
					UltimateTemp.main.StartFlashing();
				}
							
				// ForceOffline lets speed fall to 0 instead of MinSpeed.
				Speed = Mathf.Clamp(Speed - rideDeltaTime * Brake, ForceOffline ? 0 : MinSpeed, (RideMode == FingerRiderMode.Ultimate ? MaxSpeed : 1000000000));
				
				// Brings the finger hint back below OnlineFingerFadeSpeed, mirroring its fade
				// above that speed.
				if (Speed < OnlineFingerFadeSpeed && !onlinefinger_visible)
				{
					onlinefinger_visible = true;
					OnlineFingerBody.SetAlpha(1);
					OnlineFingerBody.gameObject.active = true;
				}
				
				// Pitch falls 0.5 per ride second while above 0.5, so one step can go slightly
				// below it.
				if (music_pitch > 0.5f)
				{
					music_pitch -= rideDeltaTime * 0.5f;
					music_pitch = Mathf.Max(music_pitch, -0.5f);
					SoundManager.main.SetPitchMusic(1, music_pitch);
				}
			}
						
			// Adds one lane move per frame while SegmentPool.FishCount exceeds 6.
			if (SegmentPool.FishCount > 6)
			{
				//MakePath--------------
				if (pred_index >= 0)
				{
					makePathToPosition(PredefinedPath0[pred_index++]);
					
					if (pred_index == PredefinedPath0.Length) pred_index = -1;
				}
				else
					makePathToPosition(Random.Range(-2, 3));
				//----------------------
			}
		}
	}
	
	/// <summary>
	/// Lays one lane change onto the top of the path: one segment shifted 30 sideways per lane
	/// moved, then one straight segment. From 0 to -2 that is two at -30 plus one at 0, and no
	/// change lays two straight ones.
	/// </summary>
	void makePathToPosition(int pos)
	{
		//pos: <-2 ... 2 >
		
		int dif = pos - current_pos;
		int offset = 0;
		int count = 1;
		current_pos = pos;

		switch (dif)
		{
			case 1: count = 1; offset = 30; break;
			case -1: count = 1; offset = -30; break;
			case 2: count = 2; offset = 30; break;
			case -2: count = 2; offset = -30; break;
			case 3: count = 3; offset = 30; break;
			case -3: count = 3; offset = -30; break;
			case 4: count = 4; offset = 30; break;
			case -4: count = 4; offset = -30; break;
		}
		
		for (int i = 0; i < count; i++)
		{
			Segment seg = SegmentPool.getNextFish() as Segment;
			seg.AlignWith(topmost, offset);
			topmost = seg;
		}
		
		Segment last = SegmentPool.getNextFish() as Segment;
		last.AlignWith(topmost, 0);
		topmost = last;
	}
	
	public void AddCoin(int score)
	{
		coin_count ++;
		coin_score += score;
		updateScore();
		
		// Uses the first free SFX channel among 3 to 7 so pickups overlap; if all five are busy,
		// no sound plays.
		for (int i = 3; i < 8; i++)
		{
			if (!SoundManager.main.isPlayingSFX(i))
			{
				SoundManager.main.PlaySFXSound(i);
				break;
			}
		}
	}
	
	System.Collections.IEnumerator waitAndStartPredefinedPath()
	{
		yield return new WaitForSeconds(10);
		
		// After 10 seconds the predefined lanes start, unless a sequence is already running.
		if (pred_index == -1) pred_index = 0;
	}

	public void RestartPath()
	{
		SoundManager.main.StopMusic(1);
		StartPath();
	}
	
	[ContextMenu("StartPath")]
	public void StartPath()
	{
		current_pos = 0;
		
		path_ready = true;
		was_online = false;
		ForceOffline = false;
		
		onlinefinger_visible = true;
		
		Speed = StartSpeed;
		// The enemy starts at half the player's speed and StartDistance behind, so the meter
		// begins at 0.
		enemyspeed = StartSpeed / 2;
		mypos = StartDistance;
		myrealpos = 0;
		Score = 0;
		
		score_float = 0;
		
		enemypos = 0;
				
		coin_count = 0;
		coin_score = 0;
		
		music_pitch = 1;
		
		play_time = 0;
		ride_delta_time = 1;
		averagespeed = 0;
		TopSpeed = 0;
		
		pred_index = -1;
		
		if (StarEmitter)
		{
			StarEmitter.emit = false;
			StarEmitter.ClearParticles();
		}
		
		OnlineFingerBody.gameObject.active = true;
		OnlineFinger.transform.localPosition = new Vector3(-1000, 1000, 0);
		
		foreach (var coinpool in CoinPools)
		{
			coinpool.ForceFreePool();
		}
		
		SegmentPool.ForceFreePool();
		Background.SetColor(Color.white);
		
		// The first segment is both top and bottom; four lane moves then build the opening path on
		// it.
		topmost = SegmentPool.getNextFish() as Segment;
		downmost = topmost;
		
		topmost.AlignCenter();
		
		makePathToPosition(0);
		makePathToPosition(-2);
		makePathToPosition(0);
		makePathToPosition(2);
		
		downmost = downmost.AboveSeg;
		OnlineFinger.localPosition = new Vector3(downmost.PivotUP.position.x, -290, -2);
		OnlineFingerBody.animator.StopAll();
		OnlineFingerBody.VertexColor = Color.white;
		OnlineFingerBody.Size = onlinefinger_defsize;
		
		Finger.main.Reset();
		
		updateDelta();
		
		Go123.main.Do123();
		
		// Drops coroutines left from an earlier ride, such as a pending end page, before the new
		// path timer starts.
		StopAllCoroutines();
		StartCoroutine(waitAndStartPredefinedPath());
		
		UltimateTemp.main.ResetTemp(0);
		
		if (RideMode == FingerRiderMode.Ultimate)
		{
			UltimateRoot.SetActiveRecursively(true);
			TopSpeedRoot.SetActiveRecursively(false);
			
			TopSpeedTimer.main.ResetTime(-1);
		}
		else
		{
			UltimateRoot.SetActiveRecursively(false);
			TopSpeedRoot.SetActiveRecursively(true);
			
			TopSpeedTimer.main.ResetTime(TopSpeedTimeSec);
		}
		SoundManager.main.StopMusic(1);
	}
	
	public void _notifyEndGame()
	{
		// With ForceNoLoose set, the ride continues and nothing is recorded.
		if (ForceNoLoose) return;
		
		riding = false;
		
		UltimateTemp.main.EndFlashing();
		
		// Speeds are recorded through getIntSpeed so they match the displayed units.
		FingerRiderMenu.main.RecordNumbers(score, getIntSpeed(topspeed), getIntSpeed(averagespeed), coin_count);
		StartCoroutine(waitAndShowEndGame());
		SoundManager.main.StopMusic(1);
	}
	
	System.Collections.IEnumerator waitAndShowEndGame()
	{
		yield return new WaitForSeconds(2);
		
		FingerRiderMenu.main.OpenPage(MenuPage.EndGame);
		
		if (RideMode == FingerRiderMode.Ultimate)
		{
			EndGameResult.main.ShowUltimateResult(Score, getIntSpeed(topspeed), getIntSpeed(averagespeed));
		}
		else
		{
			EndGameResult.main.ShowTopSpeedResult(getIntSpeed(topspeed), getIntSpeed(averagespeed));
		}
	}
	
	public void StartRide()
	{
		// Restarting the coin timer makes the first chain wait CoinAppearTime.
		last_coin = Time.fixedTime;
		
		if (RideMode == FingerRiderMode.Ultimate)
		{
			UltimateTemp.main.Show();
		}
		else if (!TopSpeedTimer.main.enabled)
		{
			TopSpeedTimer.main.Show();
		}
		
		SoundManager.main.PlayMusic(1);
		
		if (StarEmitter)
			StarEmitter.emit = true;
		
		riding = true;
	}

	public void PauseRide()
	{
		riding = false;
		
		UltimateTemp.main.Hide();
		
		if (StarEmitter)
			StarEmitter.emit = false;
		
		SoundManager.main.PauseMusic(1);
	}
	
	public void ResumeRide()
	{
		// Does not set riding itself; it only starts the Go123 countdown.
		Go123.main.Do123();
	}
	
	public void CloseRide()
	{
		path_ready = false;
		UltimateTemp.main.Hide();
		
		SegmentPool.ForceFreePool();
		Finger.main.Reset();
		
		SoundManager.main.StopMusic(1);
		
		FingerRiderMenu.main.MenuPivot[(int)MenuPage.Game].gameObject.SetActiveRecursively(false);
	}
	
	public void SegmentRemoved(Segment s)
	{
		// Moves downmost two segments above the removed one; nothing changes when fewer than two
		// exist above it.
		if (s.AboveSeg != null && s.AboveSeg.AboveSeg != null)
		{
			downmost = s.AboveSeg.AboveSeg;
		}
	}
}
