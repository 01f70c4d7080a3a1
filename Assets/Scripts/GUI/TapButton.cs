using UnityEngine;

[AddComponentMenu("Galvelio GUI/Tap Button")]
public class TapButton : UIEvent {
	public NSpriteBase Target;
	
	public Color Default = Color.white;
	public Color TapColor = Color.gray;
	
	public bool DoColoring = true;
	
	public int TapSFXIndex = -1;
	
	protected override void Start ()
	{
		
		//call base
		base.Start ();
		
		//find comps
		if(Target == null && DoColoring) Target =  (NSpriteBase)GetComponent(typeof(NSpriteBase));
		// Without a sprite, coloring is switched off so the handlers never write to a null Target.
		if(Target == null) DoColoring = false;
		
	}// end of Start 
	
	protected override void _uiTouched (Vector3 pos, int index)
	{
		
		//make sprite color
		if(DoColoring) Target.VertexColor = TapColor;
		
	}// end of _uiTouched 
	
	/// <summary>
	/// The tap counts only on release: sound and ButtonTapped fire here, never on touch.
	/// </summary>
	protected override void _uiDetouched (Vector3 pos, int index)
	{
		
		//undo color
		if(DoColoring) Target.VertexColor = Default;
		
		//play sfx
		if(TapSFXIndex >= 0) SoundManager.main.PlaySFXSound(TapSFXIndex);

		//send the event
		GameManager.RecieveUIEvent(this, UIEventEvent.ButtonTapped);
	}// end of _uiDetouched 
	
	/// <summary>
	/// A canceled touch only restores the color and sends no event.
	/// </summary>
	protected override void _uiCanceled (Vector3 pos, int index)
	{
		
		//undo color
		if(DoColoring) Target.VertexColor = Default;
		
	}// end of _uiCanceled 
	

} // end of TapButton 
