using UnityEngine;

[AddComponentMenu("Galvelio GUI/Tap Selection")]
public class TapSelection : UIEvent {

	public FSprite Target;

	[SerializeField] bool _Selected = false;

	public bool Selected
	{
		set
		{_Selected = value; updateSelection( );}
		get
		{return _Selected;}
	}

	
	public int DefaultIndex = 0;
	public int SelectedIndex = 0;
	
	public int DefaultDisabled = 0;
	public int SelectedDisabled = 0;
	
	public Color Default = Color.white;
	public Color TapColor = Color.gray;
	
	public int TapSFXIndex = -1;
	
	public bool DoRecting = true;
	public bool DoColoring = true;
	
	void Awake ()
	{
		//find comps
		if(Target == null && (DoRecting || DoColoring)) Target =  (FSprite)GetComponent(typeof(FSprite));
		// Without a sprite, both features are switched off, so later uses of Target are skipped.
		if(Target == null) {DoRecting = DoColoring = false;}
		
		//set state
		updateSelection( );
	}
	
	protected override void _uiTouched (Vector3 pos, int index)
	{
		
		//make sprite color
		if(DoColoring) Target.VertexColor = TapColor;
		
	}// end of _uiTouched 
	
	/// <summary>
	/// Selection toggles on release, and the event sent reports the new state.
	/// </summary>
	protected override void _uiDetouched (Vector3 pos, int index)
	{
		
		//select or deselect
		Selected = !Selected;
		
		//play sfx
		if(TapSFXIndex >= 0) SoundManager.main.PlaySFXSound(TapSFXIndex);
		
		//undo back color
		if(DoColoring) Target.VertexColor = Default;

		//send the event
		if(Selected) 
		GameManager.RecieveUIEvent(this, UIEventEvent.OptionSelected);
		else 
		GameManager.RecieveUIEvent(this, UIEventEvent.OptionUnselected);
		
	}// end of _uiDetouched 
	
	protected override void _uiCanceled (Vector3 pos, int index)
	{
		
		//undo back color
		if(DoColoring) Target.VertexColor = Default;
		
	}// end of _uiCanceled 

	void updateSelection( )
	{

		// The Selected setter still stores the value when frames are not changed.
		if(!DoRecting) return;

		if (_Selected) {Target.CurrentFrame = SelectedIndex;}
		else {Target.CurrentFrame = DefaultIndex;}
		
}


} // end of TapSelection 
