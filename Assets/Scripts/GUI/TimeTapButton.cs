using UnityEngine;

[AddComponentMenu("Galvelio GUI/Tap Timer")]
public class TimeTapButton : UIEvent {

	public float TimerDelay = 1f;
	float _touch_time = 0;

	protected override void _uiTouched (Vector3 pos, int index)
	{

		//start timer
		_touch_time = Time.time;
		
		GameManager.RecieveUIEvent(this, UIEventEvent.TimerTapBegin);
		
	}// end of _uiTouched 
	
	protected override void _uiDetouched (Vector3 pos, int index)
	{
		
		//send the event
		GameManager.RecieveUIEvent(this, UIEventEvent.TimerTapEnd);
		
	}// end of _uiDetouched 
	
	/// <summary>
	/// Updates fire only while moves arrive. With TimerDelay 1, moves at 0.5s and 1.2s send one
	/// update, at 1.2s.
	/// </summary>
	protected override void _uiMoved (Vector3 pos, int index)
	{

		//check time
		if(Time.time-_touch_time >= TimerDelay)
		{

			//send the event
			GameManager.RecieveUIEvent(this, UIEventEvent.TimerTapUpdate);
			_touch_time = Time.time;

		}

		
	}// end of _uiMoved 

} // end of TimeTapButton 
