/*
 * Shows one game entry. Offline entries fill their name, shadow and description text in Start.
 * LoadGameImage always fills the text and, for online entries, downloads the banner and puts it on
 * the GameImage sprite. If the download fails, it falls back to the loading atlas.
 */
using UnityEngine;
using System.Collections;

public class OnlineGamePrefab : MonoBehaviour {

	public string Name;
	public string Description;

	[HideInInspector]
	public bool isAvailable= false;
	
	[HideInInspector]
	public bool isOffline = false;
	public string AppStoreID;
	public string GalvelioBlogURL;
	public string GameImageURL;
	public TextMesh txtName;

	public TextMesh txtNameShadow;
	public TextMesh txtDesc;

	public NSprite GameImage;

	public Texture2D LoadingImageAtlas;

	private Texture2D _banner;

	// Use this for initialization
	void Start () {
		if (isOffline) {
			txtName.text = Name;
			txtNameShadow.text = Name;
			txtDesc.text = Description;
		}
	
	}

	/// <summary>
	/// _banner is set only on success, so after a failed download the next LoadGameImage call
	/// starts another one.
	/// </summary>
	IEnumerator _loadBanner(){
		WWW bnr = new WWW (GameImageURL);
		yield return bnr;
			
		try {
			if (bnr.error != null) throw new UnityException(bnr.error);
			_banner = bnr.texture;
			// Rect (0,0,1,1) maps the whole downloaded texture onto the sprite; ResetGameImage
			// turns these manual coordinates off again for the atlas.
			GameImage.ManualCoord = new Rect (0, 0, 1, 1);
			GameImage.UseManualCoord = true;
			GameImage.renderer.material.mainTexture = _banner;
			
				Debug.Log("Done: "+GameImageURL);
		} catch (UnityException e) {
			Debug.Log(e.Message);
			ResetGameImage();
		}
	
	}
	
	public void ResetGameImage(){
			GameImage.UseManualCoord = false;
		GameImage.renderer.material.mainTexture = LoadingImageAtlas;	
	}

	public void LoadGameImage(){
		if(!isOffline)
			if(_banner == null)
				StartCoroutine(_loadBanner());
		txtName.text = Name;
		txtNameShadow.text = Name;
		txtDesc.text = Description;
	}
}
