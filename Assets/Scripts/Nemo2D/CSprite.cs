/*
 * Plays animations cut from one sprite sheet. Each AnimClip describes a grid, and PrepareForSet
 * turns it into a table of UV rectangles that SetFrame writes to ManualCoord or Coord1. AnimBase's
 * Update drives the flow, SetFlowFrame maps it to a frame index, and DoEndAction applies the
 * clip's end rule after the last play. The rect table is rebuilt on every set change, so SetFrame
 * only has rects to read after a successful PrepareForSet.
 */
using System;
using UnityEngine;

[AddComponentMenu("Nemo 2D/Cliped NSprite")]
public class CSprite : AnimBase
{
	public AnimClip[] Clips;

    //runtime params
	AnimClip _clip;
	Rect[] _frames;

    protected override bool PrepareForSet(int index)
	{	
		//validation
		if(index < 0 || Clips.Length == 0 || index >= Clips.Length)
			return false;

		_clip = Clips[index];	
					
		_current_set = index;
		_current = _clip;

		// 12 frames at 24 FPS run 0.5 s, which gives a flow step of 2 per second.
		_time_scale = 1.0f / (_clip.Frames / _clip.FPS);				

		//precalculating frame rects
		_frames = new Rect[_clip.Frames];

		int runner = 0;
		// Rows go from Rows-1 down to 0 and columns go left to right, so frame 0 takes the largest
		// y offset. Filling stops after Frames cells; if the grid holds fewer cells, the remaining
		// rects stay zero.
		for(int r = _clip.Rows-1; r >= 0; r--)
		{			
			for(int c = 0; c < _clip.Columns && runner < _clip.Frames; c++)
			{										
                _frames[runner].x = (_clip.x + c*_clip.CellWidth) / TextureSize.x;
                _frames[runner].y = (_clip.y + r * _clip.CellHeight) / TextureSize.y;

                _frames[runner].width = _clip.CellWidth  / TextureSize.x;
                _frames[runner].height = _clip.CellHeight / TextureSize.y;

                // Cell positions are relative to the static texture's UV origin.
                _frames[runner].x += _static_coord.x;
                _frames[runner].y += _static_coord.y;

                runner++;
			}
		}

		SetFrame(_clip.DefaultFrame);

		return true;//установка спрайта завершилась успешно
	} //***************end of PrepareForSet

	//***************** prototype overrides

	protected override void DoEndAction ()
	{
		switch(_clip.EndAction)
		{
		case AnimationEndAct.DefaultFrame: //задаємо дефолтний кадр
			SetFrame(_clip.DefaultFrame);
			break;

		case AnimationEndAct.Destroy: //знищуємо гейм об'єкт	
			UnityEngine.Object.Destroy(gameObject);			
			break;

		case AnimationEndAct.Disable: //дісейблимо гейм об'єкт
			gameObject.active = false;
			break;

		case AnimationEndAct.DisableResc: //рекурсивно дісейблимо гейм об'єкт
			gameObject.SetActiveRecursively(false);
			break;

		case AnimationEndAct.FirstFrame:			
			SetFrame(0);
			break;

		case AnimationEndAct.LastFrame:			
			SetFrame(_clip.Frames - 1);
			break;

		case AnimationEndAct.StaticTexture:
			if(!_clip.DoCoord1)
				ManualCoord = _static_coord;
			else
				Coord1 = _static_coord;	
			break;
		}
	} //*******************

	protected override void SetFlowFrame()
	{
		SetFrame((
			(int)(AnimHelper.getEaseFlow(_flow,_clip.PlayEase) * //ease flow						  
			  (_clip.Frames-1) + //відносимо момены у проміжку (0 і макс)		  
			  0.5f) + //defualt offset 
			  _clip.DefaultFrame)%_clip.Frames //зациклюємо
			); 					
	} //*******************

	protected override void SetFrame(int index)
	{
		_current_frame = index;
		if(!_clip.DoCoord1)		
			ManualCoord  = _frames[index];		
        else        
            Coord1 = _frames[index];                      
	} //********************
}
