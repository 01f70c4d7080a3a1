/*
 * Cycles through ad frames every AdvertiseTime seconds by cross-fading two sprites, showing the
 * matching app name. A tap event whose EventID matches opens the App Store page for the ad
 * currently shown.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider))]
[RequireComponent (typeof (FSprite))]
[RequireComponent (typeof (TapButton))]
public class OfflineTimerAd : MonoBehaviour {
	
	// PUBLIC
	public float AdvertiseTime = 5f;    // How long each ad should last before switching.
	
	public FSprite BackSprite;  // The sprite that is in the background
	public FSprite FrontSprite; // The sprite that is in the foreground
	
	public string[] AppID;
	public string[] AppNames;

	public TextMesh NameText;
	public int EventID = -1;
	
	// PRIVATE
	int current_ad_index = 0;
	/// <summary>
	/// -1 means nothing has been shown yet, so the first Update shows index 0 without advancing.
	/// </summary>
	float last_ad = -1;
	
	

	/// <summary>
	/// Setting the property shows that ad at once and restarts its display timer.
	/// </summary>
	public int CurrentAd {
		set {
			current_ad_index = value;
			last_ad = Time.time;
			showCurrentIndex();
		}
		get {
			return current_ad_index;
		}
	}

	void Start () {
		// Reads GameManager.main, so the GameManager must have run its Awake first.
		GameManager.main.OnUIEvent += new GameManager.HandleUIEvent(handleTapEvent);
	}

	void OnDestroy () {
		GameManager.main.OnUIEvent -= new GameManager.HandleUIEvent(handleTapEvent);
	}
	
	void Update () {
		
		// This gets evaluated initially
		if (last_ad == -1 || Time.time - last_ad >= AdvertiseTime) {
			
			// Increment index, but show the first ad first
			if (last_ad != -1) current_ad_index = (current_ad_index + 1);
			last_ad = Time.time;
			// The number of ads is the length of FrontSprite's frame list: with 3 frames, index 3
			// wraps to 0.
			if (current_ad_index >= FrontSprite.FrameRects.Length) {
				current_ad_index = 0;
			}
			// Update sprites
			showCurrentIndex();
			
		}
	}
	
	// Helpers
	void showCurrentIndex(){
		// The hidden sprite gets the new frame and fades in while the visible one fades out.
		if (FrontSprite.VertexColor.a > 0) {
			BackSprite.CurrentFrame = current_ad_index;
			BackSprite.animator.FadeTo(1, new ActionSetting (0.5f, 1,false, EaseMode.CubicIn, ActionEndAct.Nothing));
			FrontSprite.animator.FadeTo(0, new ActionSetting (0.5f, 1,false, EaseMode.CubicIn, ActionEndAct.Nothing));
		}
		else {
			FrontSprite.CurrentFrame = current_ad_index;
			BackSprite.animator.FadeTo(0, new ActionSetting (0.5f, 1,false, EaseMode.CubicIn, ActionEndAct.Nothing));
			FrontSprite.animator.FadeTo(1, new ActionSetting (0.5f, 1,false, EaseMode.CubicIn, ActionEndAct.Nothing));
		}
		
		//change name
		if(current_ad_index < AppNames.Length && NameText != null)
		NameText.text = AppNames[current_ad_index];

	}
	
	/// <summary>
	/// Receives UI events from every control, so EventID decides which ones belong to this ad.
	/// </summary>
	void handleTapEvent(UIEvent ev, UIEventEvent type)
	{

		//check
		if(ev.EventID == EventID)
		if(type == UIEventEvent.ButtonTapped && AppID != null && current_ad_index < AppID.Length)
		{
			
			Application.OpenURL( "http://itunes.apple.com/app/id"+AppID[current_ad_index] );
			
		}
		
	}
}
