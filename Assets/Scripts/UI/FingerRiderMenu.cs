using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum MenuPage
{
	MainMenu,
	PlayMenu,
	TopRiders,
	Settings,
	Game,
	Tutorials,
	PauseMenu,
	EndGame,
	Loading,
	None
}

/// <summary>
/// EventID of every button that handleUIEvent answers
/// </summary>
public enum UIEventIDs
{
	MM_Settings = 1,
	MM_Rate,
	MM_Like,
	MM_MoreGames,
	MM_TopRiders,
	MM_Play,
	PM_Ultimate,
	PM_TopSpeed,
	PM_Back,
	PM_Galvelio,
	PM_Tutorial,
	PM_More,
	PM_ADDressUp,
	S_Back,
	TR_Services,
	TR_Leaderboards,
	TR_Share,
	TR_Back,
	TUT_Back,
	TUT_PlayTutorials,
	G_Resume,
	G_Replay,
	G_Exit,
	G_Glass
}

/// <summary>
/// SoundManager music channels: the menus' ambient music; the ride's music is channel 1
/// </summary>
public static class SoundChannels
{
	public const int AMBIENT = 0;
}

/// <summary>
/// This class handles everything about FingerRider's main menu
/// </summary>
public class FingerRiderMenu : MonoBehaviour
{
	public static string PPThanked = "ThankYouDeveloper";
	public static string PPScore = "Score";
	public static string PPTopSpeed = "TopSpeed";
	public static string PPCoinC = "CoinC.";
	public static string PPAvSpeed = "AvSpeed";
	public int AdmobBannerID;

	public static int[] RankAverageSpeed ={10,100,150,200,250,280,300,340,380,420,440,460,480,10000};
	public static string[] RankTitle = { "Unranked","Toyota iQ","KIA Sorento","BMW M5","Astonmartin Vantage","Lamburgini Gallardo","Mercedes Benz SLR","Bugatti Veyron","Ferrari Enzo","Paggani Zonda F","McLaren F1","Koenigsegg CCX","Ultimate Aero", "Buggati Veyron","Phantom"};

	static string[] TutorialTitles = { 
		"- Stay Online!" ,
		"- Stay Focused",
		"- Be Smart",
		"- Be Fast",
		"- Final notes",
		"- Master Riders",
		"- Rate FingerRider"};

	static string[] TutorialPages = {
		"In Finger Rider your objective is\nto stay on a line with your\nfinger. Sounds simple\nbut ...!",
		"While you are online, your speed\nwill rise. The faster you go,\nthe more score you gain.\n",
		"In Ultimate mode, you can gain\nextra score by collecting coins,\ndont forget that you have to\nstay online at all cost!",
		"If your finger gets out of the\nline, you will loose your speed.",
		"There is minum speed you must meet\nIf your speed is below this value\nafter a little while, you will loose.",
		"In TopSpeed mode there is no\nmin speed or coins. You have\n1 minute time to make the highest\nspeed you can handle!",
		"Thats it.\nPlease dont forget to\nRate/Review FingerRider.\n\nYou can also share your progress\non your facebook wall from\nthe \"Top Riders\" menu."
		};

	public static string Leaderboards_Ultimate = "YOUR_ULTIMATE_LEADERBOARD_ID";
	public static string Leaderboards_TopSpeed = "YOUR_TOPSPEED_LEADERBOARD_ID";

	public static string MoreGamesURL = "market://search?q=pub:Galvelio Games";
	public static string RateAppURL = "market://details?id=com.nemogames.fingerrider";
	public static string AdmobApplicationID = "YOUR_ADMOB_APP_ID";


	static FingerRiderMenu _refrence;
	/// <summary>
	/// Main (global) access to the Menu
	/// </summary>
	public static FingerRiderMenu main
	{
		get { return _refrence; }
	}

	/// <summary>
	/// Starting UI page, using MenuPage enum
	/// </summary>
	public MenuPage StartPage;
	/// <summary>
	/// The page that must be active in this moment of time.
	/// </summary>
	MenuPage current = MenuPage.None;
	/// <summary>
	/// Global access to the active menu page
	/// </summary>
	public MenuPage CurrentPage { get { return current; } }
	/// <summary>
	/// Alias to every single menu page, used to change the camera
	/// when switching from a page to another
	/// </summary>
	public Transform[] MenuPivot;
	/// <summary>
	/// Camera that must take care of smoothly changing antoher page,
	/// So it has to point to the Cameras. They are the child of these
	/// </summary>
	public GOAnimator RootCam;
	/// <summary>
	/// Time in seconds to change the dameras from a page to another
	/// </summary>
	public float MenuChangeTime = 1f;
	public GameObject RemoveAdButton;
	public NSpriteBase FingerRiderTitle;
	public NSpriteBase BigCircle0;
	public NSpriteBase BigCircle1;

	public TextMesh TutTitle;
	public TextMesh TutMsg;
	public GameObject[] TutorialPage;

	public FSprite Ad;

	int tut_page;

	Vector2 def_size;

	NSpriteBase thankSpr;

	#region Unity events
	void Awake()
	{
		_refrence = this;
	}
	void Start()
	{
		GameManager.main.OnUIEvent += handleUIEvent;
		PlayerPrefs.SetInt(PPThanked,1);
		if(PlayerPrefs.GetInt(PPThanked,0) == 0)
		{
			thankSpr = RemoveAdButton.GetComponent(typeof(NSpriteBase)) as NSpriteBase;
			def_size = thankSpr.Size;
			RemoveAdButton.SetActiveRecursively(true);
		}
		current = MenuPage.Loading;
		StartCoroutine(waitAndOpenPage(1f,StartPage));

		FingerRiderTitle.animator.ScaleTo(FingerRiderTitle.Size * 1.02f,new ActionSetting(0.25f,-1,true,EaseMode.BounceOut));

		TryCreatingBanner();
	}
	#endregion

	public void TryCreatingBanner()
	{
		if(AdmobBannerID > 0)
		{
			if(AdmobAgent.instance.isBannerLoadedWithAd(AdmobBannerID) == false)
			{
				AdmobAgent.instance.RefreshBanner(AdmobBannerID);
			}
		}
		else
		{
		#if UNITY_ANDROID
			AdmobBannerID = AdmobAgent.instance.CreateBanner(AdmobAgent.AdmobBannerSize.SmartBanner,AdmobApplicationID,
				delegate(AdmobAgent.AdmobEvent e, int width, int height, string error) {
					if(e == AdmobAgent.AdmobEvent.OnReceiveAd)
					{
						float dst = (float)AndroidDisplay.HeightPixels - (float)height;
						AdmobAgent.instance.SetBannerPosition(AdmobBannerID,0,(int)dst );
					}
				});
		#endif
		}
	}

	/// <summary>
	/// Wait for few seconds, opend the specified page with OpenPage method
	/// </summary>
	/// <param name="wait">Time to wait in seconds</param>
	IEnumerator waitAndOpenPage(float wait,MenuPage page)
	{
		yield return new WaitForSeconds(wait);
		OpenPage(page);
	}

	/// <summary>
	/// Helper method to handle all UI events
	/// </summary>
	/// <param name="ev">Triggered UI request</param>
	/// <param name="type">Type of the event: Click or DoubleClick</param>
	void handleUIEvent(UIEvent ev,UIEventEvent type)
	{
		switch(ev.EventID)
		{
			#region Main menu
			//If user pressed on Settings
			case (int)UIEventIDs.MM_Settings:
				if(CurrentPage == MenuPage.MainMenu)
					OpenPage(MenuPage.Settings);
				break;
			//If user pressed on Rate
			case (int)UIEventIDs.MM_Rate:
				Application.OpenURL (RateAppURL);
				break;
			//If user pressed on Like
			case (int)UIEventIDs.MM_Like:
				Application.OpenURL("http://m.facebook.com/GalvelioGames");
				break;
			//If user pressed on MoreGames
			case (int)UIEventIDs.MM_MoreGames:
				Application.OpenURL(MoreGamesURL);
				break;
			//If user pressed on TopRiders
			case (int)UIEventIDs.MM_TopRiders:
				if(CurrentPage == MenuPage.MainMenu)
				{
					OpenPage(MenuPage.TopRiders);
					TopRiders.main.ShowStatistics();
				}
				break;
			//If user pressed on Play
			case (int)UIEventIDs.MM_Play:
				if(CurrentPage == MenuPage.MainMenu)
					OpenPage(MenuPage.PlayMenu);
				break;
			#endregion
			#region Play Menu
			//If User pressed on Ultimate
			case (int)UIEventIDs.PM_Ultimate:
				if(CurrentPage != MenuPage.PlayMenu)  break;
				OpenPage(MenuPage.Game);
				SoundManager.main.StopMusic(SoundChannels.AMBIENT);
				FingerRider.main.RideMode = FingerRiderMode.Ultimate;
				FingerRider.main.StartPath();
				break;
			//If User pressed on TopSpeed
			case (int)UIEventIDs.PM_TopSpeed:
				if(CurrentPage != MenuPage.PlayMenu)  break;
				OpenPage(MenuPage.Game);
				SoundManager.main.StopMusic(SoundChannels.AMBIENT);
				FingerRider.main.RideMode = FingerRiderMode.TopSpeed;
				FingerRider.main.StartPath();
				break;
			//If user pressed on Back
			case (int)UIEventIDs.PM_Back:
				if(CurrentPage == MenuPage.PlayMenu)
					OpenPage(MenuPage.MainMenu);
				break;
			//If user pressed on the logo
			case (int)UIEventIDs.PM_Galvelio:
				break;
			//If user pressed on Tutorial
			case (int)UIEventIDs.PM_Tutorial:
				if(CurrentPage == MenuPage.PlayMenu)
					OpenPage(MenuPage.Tutorials);
				break;
			//If user pressed on More
			case (int)UIEventIDs.PM_More:
				break;
			//If user pressed on our new dressup app!
			case (int)UIEventIDs.PM_ADDressUp:
				Application.OpenURL("market://details?id=com.nemogames.dressup");
				break;
			#endregion
			#region Settings
			//If user pressed on Back
			case (int)UIEventIDs.S_Back:
				if(CurrentPage == MenuPage.Settings)
					OpenPage(MenuPage.MainMenu);
				break;
			#endregion
			#region Top Riders
			//If user pressed on a Gameplay service
			case (int)UIEventIDs.TR_Services:
				break;
			//If user pressed on a Leaderboard service
			case (int)UIEventIDs.TR_Leaderboards:
				if(PlayServicesAgent.instance.isConnected())
				{
					PlayServicesAgent.instance.ShowLeaderboards();
				}
				else
				{
					PlayServicesAgent.instance.Connect();
				}
				break;
			//If user pressed on Share
			case (int)UIEventIDs.TR_Share:
				break;
			//If user pressed on Back
			case (int)UIEventIDs.TR_Back:
				if(CurrentPage == MenuPage.TopRiders)
					OpenPage(MenuPage.MainMenu);
				break;
			#endregion
			//If user pressed on Back
			case (int)UIEventIDs.TUT_Back:
				if(CurrentPage == MenuPage.Tutorials)
				{
					OpenPage(MenuPage.PlayMenu);
				}
				break;
			//If user pressed on play tutorial(s)
			case (int)UIEventIDs.TUT_PlayTutorials:
				tut_page++;
				if(tut_page == TutorialTitles.Length)
					tut_page = 0;
				TutTitle.text =string.Empty;
				for(int i=0;i<= tut_page;i++)
				{
					TutTitle.text += TutorialTitles[i] + "\n";
				}
				TutMsg.text = TutorialPages[tut_page];
				//deactivate all pages
				for(int i=0;i<TutorialPage.Length;i++)
				{
					if(TutorialPage[i])
					{
						TutorialPage[i].gameObject.SetActiveRecursively(false);
					}
				}
				//activate current page
				if(TutorialPage[tut_page])
				{
					TutorialPage[tut_page].gameObject.SetActiveRecursively(true);
				}
				break;
			//If user pressed Resume
			case (int)UIEventIDs.G_Resume:
				if(CurrentPage == MenuPage.PauseMenu || CurrentPage == MenuPage.EndGame)
				{
					OpenPage(MenuPage.Game);
				}
				FingerRider.main.ResumeRide();
				break;
			//If user pressed Replay
			case (int)UIEventIDs.G_Replay:
				if(CurrentPage == MenuPage.PauseMenu || CurrentPage == MenuPage.EndGame)
				{
					OpenPage(MenuPage.Game);
				}
				FingerRider.main.StartPath();
				break;
			//If user pressed Exit
			case (int)UIEventIDs.G_Exit:
				if(CurrentPage != MenuPage.PauseMenu && CurrentPage != MenuPage.EndGame)  break;

				//disable all gameover and pause menus
				MenuPivot[(int)MenuPage.PauseMenu].localPosition = new Vector3(MenuPivot[(int)MenuPage.MainMenu].localPosition.x,MenuPivot[(int)MenuPage.MainMenu].localPosition.y - 970,0);
				MenuPivot[(int)MenuPage.EndGame].localPosition = new Vector3(MenuPivot[(int)MenuPage.MainMenu].localPosition.x,MenuPivot[(int)MenuPage.MainMenu].localPosition.y - 970,0);
				RootCam.StopAll();
				RootCam.transform.localPosition = MenuPivot[(int)MenuPage.PauseMenu].transform.localPosition + new Vector3(0,0,-50);
				OpenPage(MenuPage.MainMenu);
				FingerRider.main.CloseRide();
				break;
			//When user pressed Game Pause button
			case (int)UIEventIDs.G_Glass:
				if(FingerRider.main.isRiding)
				{
					main.OpenPage(MenuPage.PauseMenu);
					FingerRider.main.PauseRide();
				}
				break;
		}
	}

	/// <summary>
	/// Helper last-time function that is called before MenuPivot[page]
	/// is about to be active and show the related menu
	/// </summary>
	/// <param name="page">The requested page to be ready to show it</param>
	void doEnableMenu(MenuPage page)
	{
		//Some menus are not enabled in the scene for better performance
		if(MenuPivot[(int)page].gameObject.active == false)
			MenuPivot[(int)page].gameObject.SetActiveRecursively(true);

		//bind some events to target menus
		switch(page)
		{
		case MenuPage.Tutorials:
			tut_page = 0;
			TutTitle.text = TutorialTitles[tut_page];
			TutMsg.text = TutorialPages[tut_page];
			//deactivate all pages but the first one
			for(int i=1;i<TutorialPage.Length;i++)
			{
				if(TutorialPage[i])
				{
					TutorialPage[i].gameObject.SetActiveRecursively(false);
				}
			}
			break;
		case MenuPage.MainMenu:
			if(SoundManager.main.isPlayingMusic(SoundChannels.AMBIENT) == false)
			{
				SoundManager.main.PlayMusic(SoundChannels.AMBIENT);
			}
			break;
		case MenuPage.PlayMenu:
		case MenuPage.TopRiders:
			MenuPivot[(int)MenuPage.PlayMenu ].gameObject.SetActiveRecursively(page == MenuPage.PlayMenu );
			MenuPivot[(int)MenuPage.TopRiders].gameObject.SetActiveRecursively(page == MenuPage.TopRiders);
			if(page == MenuPage.PlayMenu )
			{
				if(PlayerPrefs.GetInt(PPThanked,0) == 0)
				{
					thankSpr.animator.VertexColorTo(new Color(0.8f,0.2f,0.2f,1f),new ActionSetting(0.25f,-1,true,EaseMode.BounceOut));
					thankSpr.animator.ScaleTo(def_size * 0.9f,new ActionSetting(0.25f,-1,true,EaseMode.BounceOut));
					RemoveAdButton.SetActiveRecursively(true);
					Ad.CurrentFrame = Random.Range(0,Ad.Frames.Length);
				}
			}
			break;
		case MenuPage.PauseMenu:
		case MenuPage.EndGame:
			MenuPivot[(int)MenuPage.EndGame ].gameObject.SetActiveRecursively(page == MenuPage.EndGame );
			MenuPivot[(int)MenuPage.PauseMenu].gameObject.SetActiveRecursively(page == MenuPage.PauseMenu);
			break;
		}
	}

	/// <summary>
	/// Wait for MenuChangeTime and hide the specified page
	/// </summary>
	/// <param name="page">The page that is about to become invisible</param>
	/// <returns></returns>
	IEnumerator waitAndDisableMenu(MenuPage page)
	{
		yield return new WaitForSeconds(MenuChangeTime);
		//if the page is not the page we want to visit in the coroutine, close it since it has left the vew
		if(CurrentPage != page)
			MenuPivot[(int)page].gameObject.SetActiveRecursively(false);
		switch(page)
		{
		case MenuPage.PauseMenu:
		case MenuPage.EndGame:
			MenuPivot[(int)MenuPage.PauseMenu].localPosition = new Vector3(0,2900,0);
			MenuPivot[(int)MenuPage.EndGame].localPosition = new Vector3(0,2900,0);
			break;
		}
	}

	/// <summary>
	/// Helper function to disable the right page at the right time
	/// </summary>
	/// <param name="page">The page that is about to disable</param>
	void doDisableMenu(MenuPage page)
	{
		if(page == MenuPage.None) return;
		//these two some how overlap each other
		if(page == MenuPage.Game)
		{
			if(CurrentPage == MenuPage.EndGame || CurrentPage == MenuPage.PauseMenu)
			{
				return;
			}
		}
		if(page == MenuPage.PlayMenu)
		{
			if(!isThanked)
			{
				iAdManager.SetVisible(false);
			}
		}
		StartCoroutine(waitAndDisableMenu(page));
	}

	/// <summary>
	/// Method in charge of smoothly moving to the target menu page
	/// </summary>
	/// <param name="page">Page to be actived</param>
	public void OpenPage(MenuPage page)
	{
		MenuPage lastpage = current; //gets the actived page
		current = page; //sets the new active page
		doDisableMenu(lastpage); //disable last life time
		doEnableMenu(page); //enable new one
		//move the camera to the target splace.
		Vector3 dst = MenuPivot[(int)page].localPosition;
		dst.z = -50;
		RootCam.MoveTo(dst,new ActionSetting(MenuChangeTime,1,false,EaseMode.Ease,ActionEndAct.None));
	}

	public void RecordNumbers(int score,int topspeed,int averagespeed,int coins)
	{
		if(score > Score)
		{
			PlayerPrefs.SetInt(PPScore,score);
		}
		if(topspeed >TopSpeed)
		{
			PlayerPrefs.SetInt(PPTopSpeed,topspeed);
		}
		if(coins > CoinCount)
		{
			PlayerPrefs.SetInt(PPCoinC,coins);
		}

		PlayerPrefs.SetInt(PPAvSpeed,AvSpeed == 0 ? averagespeed : (AvSpeed + averagespeed) /2);

		if(PlayServicesAgent.instance.isConnected())
		{
			if(FingerRider.main.RideMode == FingerRiderMode.Ultimate)
			{
				PlayServicesAgent.instance.SubmitScore(Leaderboards_Ultimate,Score);
			}
			PlayServicesAgent.instance.SubmitScore(Leaderboards_TopSpeed,TopSpeed);
		}
	}

	public int TopSpeed
	{
		get{
			return PlayerPrefs.GetInt(PPTopSpeed,0);
		}
	}
	public int AvSpeed
	{
		get{
			return PlayerPrefs.GetInt(PPAvSpeed,0);
		}
	}
	public int Score
	{
		get{
			return PlayerPrefs.GetInt(PPScore,0);
		}
	}

	public int CoinCount
	{
		get{
			return PlayerPrefs.GetInt(PPCoinC,0);
		}
	}

	public bool isThanked
	{
		get{
			return PlayerPrefs.GetInt(PPThanked,0) == 1;
		}
	}
}
