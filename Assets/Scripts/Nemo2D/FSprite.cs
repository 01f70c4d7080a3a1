/*
 * Shows one of several frames, each a stored UV rectangle in FrameRects, by writing it into
 * ManualCoord. An out-of-range index falls back to the static texture and records -1. With
 * AutoResize on, each frame change also resizes the sprite to the frame's pixel size. GizmoFSprite
 * keeps a snapshot of CurrentFrame. Outside play mode, OnDrawGizmos reapplies the frame whenever
 * the stored index differs from that snapshot, which covers edits to the serialized field that
 * bypass the setter.
 */
using UnityEngine;

public class GizmoFSprite
{
	int CurrentFrame = 0;
	bool AutoResize = false;

	public void makeSame(FSprite f)
	{
		CurrentFrame = f.CurrentFrame;		
	} //**********************

	public bool isSame(FSprite f)
	{
		if(CurrentFrame != f.CurrentFrame)
			return false;

		return true;
	} //******************
} //***************

[AddComponentMenu("Nemo 2D/Framed NSprite")]
public class FSprite : NSprite
{
	public Texture2D[] Frames;

	[HideInInspector()]
	public Rect[] FrameRects;
 	
	public int CurrentFrame
	{
		get{return _CurrentFrame;}
		set{SetFrame(value);}
	}
	[SerializeField]
	int _CurrentFrame = -1;


	public bool AutoResize
	{
		get{ return _AutoResize;}
		set{
			_AutoResize = value;
			SetFrameSize();
		}
	}
	[SerializeField]
	bool _AutoResize = true;


	// Use this for initialization
	void Start () 
	{
		UseManualCoord = true;
	} //*************
	
	void SetFrame(int index)
	{		
		if(index >= 0 && index < Frames.Length)
		{
			_CurrentFrame = index;
            ManualCoord = FrameRects[index];
		}
		else
		{
			_CurrentFrame = -1;
			DisplayStaticTexture();
		}
        
        if(_AutoResize) 
			SetFrameSize();
	} //*********************

	[ContextMenu("Current Frame Size")]
	void SetFrameSize()
	{
		// Multiplies the UV fraction by the texture's pixels: width 0.25 on a 512-wide texture
		// gives 128.
		Size = new Vector2(
			  _ManualCoord.width * TextureSize.x , 
			  _ManualCoord.height * TextureSize.y);
	} //************


	//***************public prototype  overrides
    
	protected override void OnDrawGizmos()
	{
		if(!Application.isPlaying)
		{
			base.OnDrawGizmos();
			if(_gizmofsprite == null)
			{
				_gizmofsprite = new GizmoFSprite();
				_gizmofsprite.makeSame(this);
			}			
			else if(!_gizmofsprite.isSame(this))
			{
				SetFrame(_CurrentFrame);
				_gizmofsprite.makeSame(this);
			}
		}		
	} //*********************

	protected override void _implUseManualCoord()
	{
		_UseManualCoord = true;
        base._implUseManualCoord();
	} //************

    //**************
    GizmoFSprite _gizmofsprite;
}
