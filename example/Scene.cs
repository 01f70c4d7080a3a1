/*
 * Builds the game's whole object graph in code. Load resets engine and game statics through
 * Host.Reload, then Build creates the managers, the menu pages with their buttons, the ride with
 * its pooled path segments and coins, and the extra page objects. Obj and the two Add methods
 * create, parent and place each GameObject. Components made through Add or Button, and a few
 * appended by hand, are kept in All for lookup. Fill then gives still-null reference fields a
 * child object named after the field. Page works only after Build has filled Menu.MenuPivot, so
 * everything that uses pages comes after that loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds in code the objects that FingerRider's scene holds, with the values that make them work together
/// (no scene file and no art: sprites are blank)
/// </summary>
public class Scene
{
	/// <summary>
	/// Build assigns all of these, and Load calls Build before returning, so they are set on any
	/// Scene that Load returns.
	/// </summary>
	public GameManager Manager;
	public SoundManager Sound;
	public FingerRiderMenu Menu;
	public FingerRider Rider;
	public OnlineGamePrefab OnlineGame;
	public OfflineTimerAd OfflineAd;
	public CircleWind Wind;
	public FPS Fps;
	public CSprite Clipped;
	public ASprite Animated;

	// every component built here, found by type or object name by the commands
	public List<Component> All = new List<Component>();

	/// <summary>
	/// Used both as the body's height and as the PivotDown-to-PivotUP distance. The body sits at
	/// half of it, so with 200 it is centred at y 100 and spans 0 to 200 between the pivots.
	/// </summary>
	public const float SegmentLength = 200;
	/// <summary>
	/// Segment bodies go on PathLayer, and Finger's mask is 1 &lt;&lt; PathLayer (256), so its rays
	/// see only them. FingerObj is on FingerLayer, which is outside that mask.
	/// </summary>
	public const int PathLayer = 8;
	public const int FingerLayer = 9;
	/// <summary>
	/// Shared by OfflineTimerAd and the TapButton on the same object, so both carry one ID.
	/// </summary>
	public const int OfflineAdEventID = 100;

	/// <summary>
	/// Entry i places the page named after (MenuPage)i. Its length sets the length of MenuPivot.
	/// PageButtons is indexed by the same i, so it must be at least as long, or Build throws
	/// IndexOutOfRangeException.
	/// </summary>
	static readonly Vector2[] PagePositions = {
		new Vector2(-2000, 0), new Vector2(-4000, 0), new Vector2(-2000, -2000), new Vector2(-4000, -2000), new Vector2(0, 0),
		new Vector2(-6000, 0), new Vector2(0, 2900), new Vector2(0, 2900), new Vector2(-2000, 2000) };
	/// <summary>
	/// The k-th button of a page goes to y = 300 - 90k, so the seventh (k = 6) lands at y -240. The
	/// last page gets no buttons.
	/// </summary>
	static readonly UIEventIDs[][] PageButtons = {
		new[] { UIEventIDs.MM_Play, UIEventIDs.MM_Settings, UIEventIDs.MM_TopRiders, UIEventIDs.MM_Rate, UIEventIDs.MM_Like, UIEventIDs.MM_MoreGames },
		new[] { UIEventIDs.PM_Ultimate, UIEventIDs.PM_TopSpeed, UIEventIDs.PM_Tutorial, UIEventIDs.PM_More, UIEventIDs.PM_Galvelio, UIEventIDs.PM_ADDressUp, UIEventIDs.PM_Back },
		new[] { UIEventIDs.TR_Leaderboards, UIEventIDs.TR_Services, UIEventIDs.TR_Share, UIEventIDs.TR_Back },
		new[] { UIEventIDs.S_Back },
		new[] { UIEventIDs.G_Glass },
		new[] { UIEventIDs.TUT_PlayTutorials, UIEventIDs.TUT_Back },
		new[] { UIEventIDs.G_Resume, UIEventIDs.G_Replay, UIEventIDs.G_Exit },
		new[] { UIEventIDs.G_Replay, UIEventIDs.G_Exit },
		new UIEventIDs[0] };

	/// <summary>
	/// A new start of the game: the engine's and the game's statics reset, the player prefs read from prefsFile
	/// </summary>
	public static Scene Load(string prefsFile)
	{
		// Runs before any Scene object is created, so every object Build makes comes after the
		// reset.
		Host.Reload(prefsFile, typeof(FingerRider).Assembly);
		var s = new Scene();
		s.Build();
		return s;
	}

	void Build()
	{
		//managers first, so that touches are read before the camera moves in a frame
		Manager = Add<GameManager>("GameManager", null);
		Manager.AppName = "FingerRider";
		Manager.AppStoreID = "123456789";
		Manager.TimeScalePause = true;
		// GetComponent relies on GameManager's object already carrying a SoundManager and a
		// FingerManager; otherwise Sound is null and the next line throws.
		Sound = Manager.GetComponent<SoundManager>();
		// One AudioClip per length, in seconds: eight effect clips and two 30-second music clips.
		Sound.SFXSounds = Clips(0.2f, 0.5f, 0.8f, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f);
		Sound.MusicSounds = Clips(30, 30);
		Manager.GetComponent<FingerManager>().ColliderCheck = ColliderTouchMode.RayCast;
		// Add records only the component it creates, so these two are appended by hand.
		All.Add(Sound);
		All.Add(Manager.GetComponent<FingerManager>());

		Menu = Add<FingerRiderMenu>("Menu", null);
		Menu.StartPage = MenuPage.MainMenu;
		Menu.AdmobBannerID = 1;
		Menu.MenuPivot = new Transform[PagePositions.Length];
		for (int i = 0; i < PagePositions.Length; i++)
		{
			var page = Obj(((MenuPage)i).ToString(), null, PagePositions[i].x, PagePositions[i].y);
			Menu.MenuPivot[i] = page.transform;
			for (int k = 0; k < PageButtons[i].Length; k++)
			{
				// The button's EventID is the enum value cast to int.
				var b = Button(PageButtons[i][k].ToString(), page.transform, 0, 300 - 90 * k, (int)PageButtons[i][k]);
				// G_Glass overrides the computed stack position.
				if (PageButtons[i][k] == UIEventIDs.G_Glass) b.transform.localPosition = new Vector3(250, 430, 0);
			}
		}
		// RootCam starts at the Loading page's world position with z -50. The Camera is its child
		// at local origin, so it shares that position.
		var loading = Menu.MenuPivot[(int)MenuPage.Loading].position;
		Menu.RootCam = Add<GOAnimator>("RootCam", null, loading.x, loading.y, -50);
		Add<Camera>("Camera", Menu.RootCam.transform);

		Transform main = Page(MenuPage.MainMenu), play = Page(MenuPage.PlayMenu), game = Page(MenuPage.Game);
		Menu.FingerRiderTitle = Add<NSprite>("Title", main, 0, 400);
		Menu.RemoveAdButton = Add<NSprite>("RemoveAd", Menu.transform).gameObject;
		Menu.Ad = Framed("DressUpAd", play, 3);
		Menu.TutTitle = Add<TextMesh>("TutTitle", Page(MenuPage.Tutorials), 0, 400);
		Menu.TutMsg = Add<TextMesh>("TutMsg", Page(MenuPage.Tutorials), 0, 300);
		Menu.TutorialPage = Enumerable.Range(0, 7).Select(i => Obj("TutorialPage" + i, Page(MenuPage.Tutorials))).ToArray();
		// Runs after the explicit assignments above, so it creates objects only for fields still
		// null.
		Fill(Menu);

		BuildRide(game);
		BuildPages(main, play);

		// These five pages start inactive. Game, Loading and the other pages stay active.
		foreach (var page in new[] { MenuPage.MainMenu, MenuPage.PlayMenu, MenuPage.TopRiders, MenuPage.Settings, MenuPage.Tutorials })
			Page(page).gameObject.SetActiveRecursively(false);
		Menu.RemoveAdButton.SetActiveRecursively(false);
	}

	void BuildRide(Transform game)
	{
		Rider = Add<FingerRider>("FingerRider", game);
		Rider.TopSpeedTimeSec = 60;
		Rider.Root = Obj("Root", game).transform;
		Rider.OnlineFinger = Obj("OnlineFinger", Rider.Root).transform;
		Rider.OnlineFingerBody = Add<NSprite>("OnlineFingerBody", Rider.OnlineFinger);
		Rider.OnlineFingerBody.Size = new Vector2(80, 80);
		Rider.UltimateRoot = Obj("UltimateRoot", game);
		Rider.TopSpeedRoot = Obj("TopSpeedRoot", game);

		//the path: PivotUP above PivotDown, the body on the path's layer between them
		var seg = Add<Segment>("Segment", null);
		seg.PivotDown = Obj("PivotDown", seg.transform).transform;
		// A child of PivotDown, so it keeps SegmentLength above it wherever PivotDown moves.
		seg.PivotUP = Obj("PivotUP", seg.PivotDown, 0, SegmentLength).transform;
		seg.BodySpr = Add<NSprite>("Body", seg.PivotDown, 0, SegmentLength / 2);
		seg.BodySpr.Size = new Vector2(60, SegmentLength);
		seg.BodySpr.gameObject.layer = PathLayer;
		Collider(seg.BodySpr.gameObject, 60, SegmentLength, false);
		seg.BodyShadow = Add<NSprite>("Shadow", seg.PivotDown);
		// Three waves at local y 0, 50 and 100.
		seg.SegWaves = Enumerable.Range(0, 3).Select(i => Add<NSprite>("Wave" + i, seg.PivotDown, 0, 50 * i).gameObject).ToArray();
		Rider.SegmentPool = Pool("SegmentPool", game, seg.gameObject, 24, new Vector3(0, -200, 0));

		Rider.CoinPools = new Pool[3];
		// Paired by index: CoinPool0 holds 12 coins worth 10, CoinPool1 holds 10 worth 20, and
		// CoinPool2 holds 4 worth 50.
		int[] scores = { 10, 20, 50 }, sizes = { 12, 10, 4 };
		for (int i = 0; i < 3; i++)
		{
			var coin = Add<Coin>("Coin" + scores[i], null);
			coin.Score = scores[i];
			coin.BodySpr = Add<NSprite>("Body", coin.transform);
			coin.BodySpr.Size = new Vector2(40, 40);
			coin.ParticleSystem = Add<ParticleEmitter>("Particles", coin.transform);
			// A trigger, unlike the segment bodies' solid colliders.
			Collider(coin.gameObject, 40, 40, true);
			Rider.CoinPools[i] = Pool("CoinPool" + i, game, coin.gameObject, sizes[i], Vector3.zero);
		}
		Fill(Rider);

		var finger = Add<Finger>("Finger", game);
		finger.PointDistance = 30;
		finger.FingerLayer = 1 << PathLayer;
		// Starts at (-10000, 100000), far from every page position in PagePositions.
		finger.FingerObj = Obj("FingerObj", null, -10000, 100000).transform;
		finger.FingerObj.gameObject.layer = FingerLayer;
		Collider(finger.FingerObj.gameObject, 40, 40, false);
		finger.FingerObj.gameObject.AddComponent<Rigidbody>();

		var go123 = Add<Go123>("Go123", game);
		go123.Time123 = 0.5f;
		go123.SoundStop = 1;
		go123.SoundGo = 2;
		go123.BodySprt = Add<NSprite>("Body", go123.transform);
		go123.Lamp0 = Framed("Lamp0", go123.BodySprt.transform, 3);
		go123.Lamp1 = Framed("Lamp1", go123.BodySprt.transform, 3);
		go123.Lamp2 = Framed("Lamp2", go123.BodySprt.transform, 3);
		go123.GOSprt = Add<NSprite>("GO", go123.BodySprt.transform);

		var temp = Add<UltimateTemp>("UltimateTemp", Rider.UltimateRoot.transform, 0, 600);
		// Set before Fill, so Fill does not make a child object for Gauge.
		temp.Gauge = temp.gameObject.AddComponent<GOAnimator>();
		temp.ShowPosition = new Vector3(0, 400, 0);
		temp.HidePosition = new Vector3(0, 600, 0);
		Fill(temp);
		Fill(Add<TopSpeedTimer>("TopSpeedTimer", Rider.TopSpeedRoot.transform, 0, 400));
		Fill(Add<PerfectScore>("PerfectScore", game));
		// Fill returns its argument, so AttentionSpr, created by Fill if unset, can be switched
		// off in the same statement.
		Fill(Add<Attention>("Attention", game)).AttentionSpr.gameObject.active = false;
	}

	void BuildPages(Transform main, Transform play)
	{
		Fill(Add<EndGameResult>("EndGameResult", Page(MenuPage.EndGame)));
		var top = Fill(Add<TopRiders>("TopRiders", Page(MenuPage.TopRiders)));
		top.MinX = -150;
		top.MaxX = 150;
		top.MaxY = 300;
		top.Distance = 80;

		OnlineGame = Fill(Add<OnlineGamePrefab>("OnlineGame", play, 0, -450));
		OnlineGame.Name = "Dress Up";
		OnlineGame.Description = "Our new dress-up game";
		// A file URL into the program's base directory.
		OnlineGame.GameImageURL = "file://" + Path.Combine(AppContext.BaseDirectory, "game.png");
		OnlineGame.LoadingImageAtlas = new Texture2D(64, 64);

		OfflineAd = Add<OfflineTimerAd>("OfflineAd", play, 0, -350);
		OfflineAd.EventID = OfflineAdEventID;
		// Relies on OfflineTimerAd's object already carrying a TapButton and a BoxCollider. The
		// cast on the next line throws if the collider is of another type.
		OfflineAd.GetComponent<TapButton>().EventID = OfflineAdEventID;
		((BoxCollider)OfflineAd.collider).size = new Vector3(300, 80, 10);
		OfflineAd.BackSprite = Framed("Back", OfflineAd.transform, 3);
		OfflineAd.FrontSprite = Framed("Front", OfflineAd.transform, 3);
		// A parallel array to AppNames: three IDs for three names.
		OfflineAd.AppID = new[] { "111", "222", "333" };
		OfflineAd.AppNames = new[] { "Finger Jump", "Dress Up", "Sea Wave" };
		Fill(OfflineAd);

		Wind = Add<CircleWind>("CircleWind", null);
		Wind.CirclesSpeed = 20;
		Wind.CircleAppearSpeed = 2;
		Wind.MainDirection = new Vector3(0, 1, 0);
		Wind.DeltaDirection = new Vector3(0.5f, 0.2f, 0);
		Wind.StartSize = new Vector2(40, 40);
		Wind.DisappearColor = new Color(1, 1, 1, 0);
		Wind.AppearPosition = Obj("AppearPosition", main, 0, -400).transform;
		var circle = Add<WindedCircle>("Circle", null);
		circle.SpriteObj = circle.gameObject.AddComponent<NSprite>();
		circle.Trans = circle.transform;
		// Ten WindedCircle copies of the circle template.
		Wind.Circles = Pool("Circles", Wind.transform, circle.gameObject, 10, Vector3.zero);

		Fps = Add<FPS>("FPS", null);

		//the controls and sprites that the game's own pages don't use, as their short example
		var settings = Page(MenuPage.Settings);
		// AddComponent bypasses Add, so the CustomButton is appended to All by hand.
		var custom = Add<NSprite>("Custom", settings, 0, 200).gameObject.AddComponent<CustomButton>();
		custom.EventID = 200;
		Collider(custom.gameObject, 200, 60, false);
		All.Add(custom);
		var selection = Framed("Selection", settings, 2).gameObject.AddComponent<TapSelection>();
		selection.transform.localPosition = new Vector3(0, 100, 0);
		selection.SelectedIndex = 1;
		selection.EventID = 201;
		Collider(selection.gameObject, 200, 60, false);
		All.Add(selection);
		// Collider resizes the BoxCollider this object already has, if any, instead of adding a
		// second one.
		var timed = Add<TimeTapButton>("TimeTap", settings, 0, 0);
		timed.EventID = 202;
		timed.TimerDelay = 0.5f;
		Collider(timed.gameObject, 200, 60, false);
		Animated = Add<ASprite>("ASprite", settings, -150, -150);
		// Four blank frames, each given a quarter of the texture by Rects(4).
		Animated.Animations = new[] { new AnimFrame { FPS = 8, Frames = new Texture2D[4], FrameRect = Rects(4), PingPong = true } };
		Animated.PlayOnStart = true;
		Clipped = Add<CSprite>("CSprite", settings, 150, -150);
		Clipped.TextureSize = new Vector2(64, 64);
		// A 2x2 grid of 32x32 cells fills the 64x64 texture exactly, giving the clip's four
		// frames.
		Clipped.Clips = new[] { new AnimClip { FPS = 8, Frames = 4, Rows = 2, Columns = 2, CellWidth = 32, CellHeight = 32, PlayCount = 2, EndAction = AnimationEndAct.LastFrame } };
		Clipped.PlayOnStart = true;
	}

	public Transform Page(MenuPage page)
	{
		// Throws NullReferenceException before Menu is built, and IndexOutOfRangeException for a
		// page outside MenuPivot.
		return Menu.MenuPivot[(int)page];
	}

	/// <summary>
	/// The position is local. With a null parent the object stays at the root and the position is
	/// in world coordinates.
	/// </summary>
	GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	T Add<T>(string name, Transform parent, float x = 0, float y = 0, float z = 0) where T : Component
	{
		var c = Obj(name, parent, x, y, z).AddComponent<T>();
		All.Add(c);
		return c;
	}

	/// <summary>
	/// The collider is cast to BoxCollider, so TapButton's object must already carry one, and it is
	/// sized 200 x 60 x 10.
	/// </summary>
	TapButton Button(string name, Transform parent, float x, float y, int id)
	{
		var b = Obj(name, parent, x, y).AddComponent<TapButton>();
		b.EventID = id;
		((BoxCollider)b.collider).size = new Vector3(200, 60, 10);
		All.Add(b);
		return b;
	}

	static void Collider(GameObject go, float width, float height, bool trigger)
	{
		// Reuses an existing BoxCollider, so a second call resizes rather than stacks. Depth is
		// always 10.
		var c = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
		c.size = new Vector3(width, height, 10);
		c.isTrigger = trigger;
	}

	FSprite Framed(string name, Transform parent, int frames)
	{
		// Frames holds nulls, which leaves sprites blank. The texture is 64 wide per frame: 3
		// frames make 192 x 64.
		var f = Add<FSprite>(name, parent);
		f.Frames = new Texture2D[frames];
		f.FrameRects = Rects(frames);
		f.TextureSize = new Vector2(64 * frames, 64);
		return f;
	}

	static Rect[] Rects(int n)
	{
		// Makes n equal vertical strips in normalized coordinates: for n = 4, x is 0, 0.25, 0.5
		// and 0.75, each 0.25 wide and full height.
		return Enumerable.Range(0, n).Select(i => new Rect(i / (float)n, 0, 1f / n, 1)).ToArray();
	}

	static AudioClip[] Clips(params float[] lengths)
	{
		return lengths.Select(l => new AudioClip { length = l }).ToArray();
	}

	Pool Pool(string name, Transform parent, GameObject prefab, int size, Vector3 start)
	{
		// The prefab is registered with Host before the pool that uses it exists. The pool itself
		// is recorded in All through Add.
		Host.Prefab(prefab);
		var pool = Add<Pool>(name, parent);
		pool.Prefab = prefab;
		pool.PrefabsPoolSize = size;
		pool.StartPosition = start;
		return pool;
	}

	/// <summary>
	/// Gives each unset public reference field a child object with its component
	/// </summary>
	T Fill<T>(T c) where T : Component
	{
		// Only public instance fields are visited, and non-null ones are kept. Array fields of
		// components fail IsAssignableFrom and stay null, which is why arrays such as TutorialPage
		// are set explicitly.
		foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(c) != null) continue;
			if (f.FieldType == typeof(GameObject))
				f.SetValue(c, Obj(f.Name, c.transform));
			else if (f.FieldType == typeof(Transform))
				f.SetValue(c, Obj(f.Name, c.transform).transform);
			else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
				f.SetValue(c, Add(f.FieldType == typeof(NSpriteBase) ? typeof(NSprite) : f.FieldType, f.Name, c.transform));
		}
		return c;
	}

	Component Add(Type type, string name, Transform parent)
	{
		// Does the same as Add<T>, for a type known only at run time, as Fill needs.
		var c = Obj(name, parent).AddComponent(type);
		All.Add(c);
		return c;
	}
}
