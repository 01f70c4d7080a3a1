using UnityEngine;

[RequireComponent( typeof( SoundManager ) )]
[RequireComponent( typeof( FingerManager ) )]
public class GameManager : MonoBehaviour
{
	#region Delegates
	public delegate void HandleGamePause ();
	public event HandleGamePause OnGamePause;
	
	public delegate void HandleGameResume ();
	public event HandleGameResume OnGameResume;
	
	public delegate void HandleUIEvent (UIEvent ev, UIEventEvent type);
	public event HandleUIEvent OnUIEvent;
	#endregion
	
	#region Members
	//global pause setting
	public bool TimeScalePause = false;
	
	//should the game save the calibration information?
	public bool SaveCalibrationSetting = false;
	
	//pause the game of focus lost? (for iOS lock, minimize, etc)
	public bool PauseOnFocuseLost = true;
	
	public string AppName;
	public string AppStoreID;

	#endregion
	
	#region Privates
	private bool _paused = false;
	private bool _waspaused = false;
	private float _time_scale = 0;
	private int _run_count = 0;
	#endregion
	
	#region Singleton
	private static GameManager _refrence = null;
	
	public static GameManager main { 
		get { return _refrence; }
	}
	public static GameManager getSingleton ()
	{
		return _refrence;
	}
	
	//UI Events are forwarded here
	public static void RecieveUIEvent (UIEvent ev, UIEventEvent type)
	{
		// Requires an awake GameManager; _refrence is null before one exists.
		if (_refrence.OnUIEvent != null) _refrence.OnUIEvent ( ev, type );
	}
	#endregion
		
	/// <summary>
	/// The first instance survives scene loads. Later ones destroy themselves and return before
	/// touching the run count.
	/// </summary>
	void Awake ()
	{
		//singleton
		if (_refrence == null) {
			_refrence = this;
			DontDestroyOnLoad (this);
		} else {
			Debug.LogError ("Multiply refrences for singleton class GameManager not allowed!");
			Destroy (gameObject);
			return;
		}
		
		//check run count
		_run_count = PlayerPrefs.GetInt( "RunCount", 0 );
		// Counts every launch, so isFirstRun is true only when no count was stored before.
		PlayerPrefs.SetInt( "RunCount", _run_count+1 );

	}

	#region OnActived and OnDeActived
	/// <summary>
	/// A pause the game already made is left alone. _waspaused marks a pause caused by focus loss,
	/// so resuming undoes only that one. The flag is set even when PauseOnFocuseLost is off.
	/// </summary>
	void OnApplicationPause (bool state)
	{
		//deactive
		if (state) {
			
			//a pause already in force is left as it is
			if (_paused) return;

			//set pause flag
			_waspaused = true;
			
			//pause the game
			if (PauseOnFocuseLost)
				SetPause (true);
			
		} else if (_waspaused) {

			//unset pause flag
			_waspaused = false;
			
			//resume the game
			if (PauseOnFocuseLost)
				SetPause (false);
			
		}
		
	}
	#endregion



	#region Public methods
	public bool isFirstRun( )
	{
		return (_run_count==0);
	}
	public int getAppRunCount( )
	{
		return _run_count;
	}
	
	//shows if the game is paused
	public bool isGamePaused ()
	{
		return _paused;
	}
	
	//set the game pause state
	public void SetPause (bool state)
	{
		//pause
		if (state) {
			_paused = true;			//set the pause flag, stop timescale

			if (TimeScalePause) {
				// Saves the current scale so resume restores it, not 1.
				_time_scale = Time.timeScale;
				Time.timeScale = 0;
			}

			if (OnGamePause != null) OnGamePause();
		} else {
			_paused = false; //unset the pause flag, resume timescale

			if (TimeScalePause) {
				Time.timeScale = _time_scale;
			}
			
			if (OnGameResume != null) OnGameResume();
		}
	}
	
	//save sound manager settings
	public void SaveInternalSettings ()
	{
		//save sound map
		SoundManager.main.SaveSoundSettings ();
		
	}
	#endregion
	
	#region Helper Methods
	
	/* Display A Rate The Game Alert View*/
	public void PopupRateApplication()
	{
		//Code not applicable
	}
	
	/* If rejected it will pop up again next time the app is opened */
	public void ForceRateApplication()
	{
		// *Link to App in the app store */
		Application.OpenURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id="+AppStoreID);
	}

	public void SearchAppSore(string search)
	{
		// *Search AppSore */
		Application.OpenURL("itms-apps://ax.search.itunes.apple.com/WebObjects/MZSearch.woa/wa/search?media=software&term="+WWW.EscapeURL(search));
	}

	public void OpeniTunesAppPage() {
		Application.OpenURL(iTunesAppPage());
	}

	public string iTunesAppPage() {
		return (@"http://itunes.apple.com/app/id" + AppStoreID);
	}

	#endregion
	
} // end of class GameManager 
