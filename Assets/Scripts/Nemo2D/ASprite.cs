/*
 * Plays frame animations whose frames are prepared UV rectangles in each AnimFrame set. AnimBase's
 * Update advances a 0–1 flow, calls SetFlowFrame on every frame, and calls DoEndAction once the
 * play count is reached. PrepareForSet must pick a set before any frame is shown, because every
 * other override reads _frame.
 */
using System;
using UnityEngine;

[AddComponentMenu("Nemo 2D/Animated NSprite")]
public class ASprite : AnimBase
{
	public AnimFrame[] Animations;

	AnimFrame _frame;	

	protected override bool PrepareForSet(int index)
	{
		if(index < 0 || Animations.Length == 0 || index >= Animations.Length)
			return false;

		_frame = Animations[index];	

		_current_set = index;	
		_current = _frame;		

		// This is flow units per second: 10 frames at 20 FPS last 0.5 s, so the scale is 2.
		_time_scale = 1.0f / (_frame.Frames.Length / _frame.FPS);		

		SetFrame(_frame.DefaultFrame);

		return true;
	}

	//***************** prototype overrides

	protected override void DoEndAction ()
	{
		switch(_frame.EndAction)
		{
		case AnimationEndAct.DefaultFrame: 			
			SetFrame(_frame.DefaultFrame);
			break;

		case AnimationEndAct.Destroy:			
			UnityEngine.Object.Destroy(gameObject);			
			break;

		case AnimationEndAct.Disable:			
			gameObject.active = false;
			break;

		case AnimationEndAct.DisableResc:		
			gameObject.SetActiveRecursively(false);
			break;

		case AnimationEndAct.FirstFrame:			
			SetFrame(0);
			break;

		case AnimationEndAct.LastFrame:			
			SetFrame(_frame.Frames.Length - 1);
			break;

		case AnimationEndAct.StaticTexture:
			if(!_frame.DoCoord1)
				ManualCoord = _static_coord;			
			else
				Coord1 = _static_coord;			
			break;
		}
	} //*******************

	protected override void SetFlowFrame()
	{
		// Rounds the eased flow onto 0..n-1, then shifts it by DefaultFrame and wraps it. With 8
		// frames and DefaultFrame 2, flow 1 gives 7+2=9, which shows as frame 1.
		SetFrame((
			(int)(AnimHelper.getEaseFlow(_flow,_frame.PlayEase) * //ease flow						  
			  (_frame.Frames.Length-1) + //відносимо момены у проміжку (0 і макс)		  
			  0.5f) + //defualt offset 
			  _frame.DefaultFrame)%_frame.Frames.Length //зациклюємо
			); 					
	} //*******************

	protected override void SetFrame(int index)
	{
		_current_frame = index;
		if(!_frame.DoCoord1)		
			ManualCoord  = _frame.FrameRect[index];		
        else        
            Coord1 = _frame.FrameRect[index];                      
	} //********************
}
