using UnityEngine;

public class CustomButton : UIEvent {
	public NSpriteBase Target;
	
	public Color Default = Color.white;
	public Color TapColor = Color.gray;
	
	public bool DoColoring = true;
	
	public bool DiableOnMove = false;
	
	public int TouchSFXIndex = -1;
	public int DeTouchSFXIndex = -1;
	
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
		// downpos keeps where the touch began; _uiMoved compares later positions against it.
		downpos = currentpos = pos;
		
		//play sfx
		if(TouchSFXIndex >= 0) SoundManager.main.PlaySFXSound(TouchSFXIndex);		

		//send the event
		GameManager.RecieveUIEvent(this, UIEventEvent.CButton_Touched);
		
	}// end of _uiTouched 
	
	protected override void _uiDetouched (Vector3 pos, int index)
	{
		
		//undo color
		if(DoColoring) Target.VertexColor = Default;
		
		//play sfx
		if(DeTouchSFXIndex >= 0) SoundManager.main.PlaySFXSound(DeTouchSFXIndex);
		
		//send the event
		GameManager.RecieveUIEvent(this, UIEventEvent.CButton_Detouched);
		currentpos = pos;
		
	}// end of _uiDetouched 
	
	protected override void _uiCanceled (Vector3 pos, int index)
	{
		
		//undo color
		if(DoColoring) Target.VertexColor = Default;
		
		//send the event
		GameManager.RecieveUIEvent(this, UIEventEvent.CButton_Canceled);
		currentpos = pos;
		
	}// end of _uiCanceled 
	
	/// <summary>
	/// With DiableOnMove set, any position that differs even slightly from downpos ends the press
	/// and restores the color. The Moved event is still sent either way.
	/// </summary>
	protected override void _uiMoved (Vector3 pos, int index)
	{
		
		//chk move
		if(DiableOnMove && down_on_me && !pos.Equals(downpos) ) 
		{
			//stop touch
			down_on_me = false;

			//undo color
			if(DoColoring) Target.VertexColor = Default;
		}
		
		//send the event
		GameManager.RecieveUIEvent(this, UIEventEvent.CButton_Moved);
		currentpos = pos;
		
	}// end of _uiMoved 
	
	/// <summary>
	/// Each handler except _uiTouched leaves the last reported position here, after the event is
	/// sent.
	/// </summary>
	[System.NonSerialized] 
	public Vector3 currentpos;
	[System.NonSerialized]
	public Vector3 downpos = Vector3.zero;

} // end of CustomButton 
