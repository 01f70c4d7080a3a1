/*
 * Renders a sprite through a SpriteMesh attached to this object's MeshFilter, and runs in the
 * editor as well as in play mode. Awake builds the mesh once with size, winding, UVs, second UVs,
 * color and anchor; the overridden update hooks then push single changes into it. In edit mode
 * OnDisable drops the mesh reference and OnEnable rebuilds or repairs it, so every hook checks for
 * a null mesh before writing. The UV actually sent is _final_coord, which _calcFinalCoord chooses
 * from ManualCoord or the static texture coordinates.
 */
using UnityEngine;

[AddComponentMenu("Nemo 2D/NSprite")]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[ExecuteInEditMode]
public class NSprite : NSpriteBase {

	//*****************
	protected SpriteMesh _meshref;
    protected MeshFilter _meshfilter;

	//********** MUNO~~
	
	protected virtual void Awake () 
	{
		if(_meshref == null)
		{
			_meshfilter = (this.GetComponent(typeof(MeshFilter)) as MeshFilter);
		   _meshref = new SpriteMesh(true);		                     
            // The final UVs must be computed before SetBodyParams reads them.
            _calcFinalCoord();
            _meshref.SetMeshfilter(_meshfilter);                        
   		   _meshref.SetBodyParams(_size,_Clockwise,
                _final_coord,_coord1,
                _color,_anchor);			
		}				
	} //*********
	
	void OnEnable()
	{ //call is editor mode
		if(!Application.isPlaying)
		{
			if(_meshref == null)
			{
				_meshref = new SpriteMesh(true);										
				_meshref.SetMeshfilter(_meshfilter);	
				_calcFinalCoord();
				_meshref.SetBodyParams(_size,_Clockwise,
					_final_coord,_coord1,
					_color,_anchor);
			}
			else
			{ //do mesh recreation if necessary
				// Keeps the existing mesh, but rebuilds it when NeedRecreation reports true and
				// then reattaches it to the filter.
				if(_meshref.NeedRecreation()) //some values are curropted
				{
					_meshref.RecreateMesh();
					_meshref.SetMeshfilter(_meshfilter);
				}
			}
		}
	} //************

	void OnDisable()
	{ //call in editor mode				
		if(!Application.isPlaying)
		{						
			_meshref = null; //knock out the mesh reference												
		}
	} //*******************

    void _calcFinalCoord()
    {
        // Manual mode uses ManualCoord; otherwise the static texture's coordinates are shown.
        if(_UseManualCoord)                      
                _final_coord = _ManualCoord;            
        else
            _final_coord = _static_coord;
    } //********************

	//********* PUBLIC API

	[ContextMenu("Size Static Tex")]
    public void SetSizeAsStaticTexture()
	{		
		if(StaticTexture != null)
			Size = new Vector2(
				StaticTexture.width , 
				StaticTexture.height);
	} //************

	[ContextMenu("Add Sprtie Animator")]
	void addAnimator()
	{
		if(_animator == null)
		{
			// Added only once; TargetSprite is the sprite the Animator tweens.
			_animator = this.gameObject.AddComponent(typeof(Animator)) as Animator;
			_animator.TargetSprite = this;			
		}
	} //***********

	[ContextMenu("Size Manual UV")]
    public void SetSizeAsManualUV()
	{
		// Converts UV fractions to pixels; for example, height 0.5 on a 256-high texture gives
		// 128.
		Size = new Vector2(
			ManualCoord.width * TextureSize.x,
			ManualCoord.height * TextureSize.y			
			);
	} //*********

	[ContextMenu("Static Tex Coord")]
    public void SetManualCoordAsStaticTexture()
	{
		ManualCoord = _static_coord;		
	} //*************

	[ContextMenu("Static Tex Coord1")]
    public void SetCoord1AsStaticTexture()
	{
		Coord1 = _static_coord;		
	} //*************

    public void DisplayStaticTexture()
	{
		// In manual mode the static coordinates are copied into ManualCoord, so manual mode stays
		// on. Otherwise _implUpdateCoord recomputes the same static coordinates and sends them to
		// the mesh.
		if(UseManualCoord)						
			SetManualCoordAsStaticTexture();						
		else
		{				
			_final_coord = _static_coord;
			_implUpdateCoord();
		}
	}

	//***************** prototype overrides

	protected override void _implUpdateVertices()
	{
		if(_meshref != null)
			_meshref.SetVertices(_size,_Clockwise);		
	}

	protected override void _implUpdateVisibility()
	{		
		renderer.enabled = _visible;
	}

	protected override void _implUpdateCoord1()
	{
        if(_meshref != null)            
			_meshref.SetCoord1(_coord1);            
	}

	protected override void _implUpdateCoord()
	{					
		_calcFinalCoord();		                  
		
		if(_meshref != null)
			_meshref.SetCoord(_final_coord);		
	}

	protected override void _implUpdateVertexColor()
	{
		if(_meshref != null)
			_meshref.SetVertexColor(_color);
	}

	protected override void _implUpdateAnchor()
	{
		if(_meshref != null)
			_meshref.SetAnchor((int)_anchor,_size,_Clockwise);
	}

	protected override void _implUseManualCoord()
	{
        _calcFinalCoord();		                  
                     
		if(_meshref != null)
			_meshref.SetCoord(_final_coord);		
	}

    protected override void _implUpdateStaticCoord()
	{					
		_calcFinalCoord();		                  
		
		if(_meshref != null)
			_meshref.SetCoord(_final_coord);		
	}
}	
