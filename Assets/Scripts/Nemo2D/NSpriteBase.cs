/*
 * Holds the serialized state of a 2D sprite and sends each change through a virtual hook. Every
 * property setter stores its field and then calls one _impl method, which derived sprite classes
 * override to update their mesh. In the editor, OnDrawGizmos keeps a GizmoSprite snapshot of the
 * state. When the live values differ from it, all the hooks run again and the snapshot is retaken,
 * so values changed without going through a setter still reach the mesh.
 */
using UnityEngine;

/// <summary>
/// Snapshot of the NSpriteBase values last sent to the hooks; StaticCoord and the texture are not
/// part of it, so they change only through their own setters.
/// </summary>
public class GizmoSprite
{
	  bool Visible;
	  bool UseManual;


	  bool Clockwise;
	  AnchorPoint Anchor;
	  Rect ManualCoord;
	  Rect Coord1;

	  Vector2 Size;
	  Color VertexColor;

	  /// <summary>
	  /// Returns false at the first field that differs from the sprite, so any single change
	  /// triggers a full refresh in OnDrawGizmos.
	  /// </summary>
	  public bool isSame (NSpriteBase b)
	  {
		    if (b.UseManualCoord != UseManual)
				    return false;
		    if (b.Visible != Visible)
				    return false;
		    if (b.Clockwise != Clockwise)
				    return false;
		    if (b.Anchor != Anchor)
				    return false;
		    if (b.Size != Size)
				    return false;
		    if (b.VertexColor != VertexColor)
				    return false;
		
		    if (b.Coord1 != Coord1)
				    return false;
		    if (b.ManualCoord != ManualCoord)
				    return false;
		
		
		    return true;
	  }
	
	  public void makeSame (NSpriteBase b)
	  {
		    UseManual = b.UseManualCoord; 
		    Visible = b.Visible;
		    Clockwise = b.Clockwise;
		    Anchor = b.Anchor;
		    Size = b.Size;
		    Coord1 = b.Coord1;
		    ManualCoord = b.ManualCoord;
		    VertexColor = b.VertexColor;
	  }
}

public class NSpriteBase : MonoBehaviour
{
	  [SerializeField]
	  protected bool _visible = true;

	  [SerializeField]
	  protected bool _UseManualCoord;

	  [SerializeField]
	  protected bool _Clockwise = true;

	   [SerializeField]
	   protected  AnchorPoint _anchor = AnchorPoint.MiddleCenter;

	   [SerializeField]
	   protected Vector2 _size=new Vector2(60,60);

	   [SerializeField]
	   protected Rect _ManualCoord;

	   [SerializeField]
	   protected Rect _coord1;

	   [SerializeField]
	   protected Color _color=Color.white;

	   public Texture2D StaticTexture;
	   [HideInInspector]
	   [SerializeField]
	   protected Animator _animator;



	   [HideInInspector]
	   [SerializeField]
	   public Rect _static_coord;


		[HideInInspector]
		public Vector2 TextureSize;

	   protected Rect _final_coord;
	   #region property implement
	   public bool Visible {
		    get {
				    return _visible;
		    }
    
		    set {
				    _visible = value;
				    _implUpdateVisibility ();
		    }
	   }
	  
	   public bool UseManualCoord {
		    get {
				    return _UseManualCoord;	
		    }
    
		    set {
				    _UseManualCoord = value;
				    _implUpdateCoord ();
		    }
	   }

	   public bool Clockwise {
		    get {
				    return _Clockwise;	
		    }
    
		    set {
				    _Clockwise = value;
				    _implUpdateVertices ();
		    }
	   }

	   public AnchorPoint Anchor {
		    get {
				    return _anchor;	
		    }
    
		    set {
				    _anchor = value;
				    _implUpdateAnchor ();
		    }
	   }
	   public Vector2 Size {
		    get {
				    return _size;	
		    }
    
		    set {
				    _size = value;
				    _implUpdateVertices ();
		    }
	   }

	   public Rect ManualCoord {
		    get {
				    return _ManualCoord;	
		    }
    
		    set {
				    _ManualCoord = value;
				    _implUpdateCoord ();
		    }
	   }


	   public Rect Coord1 {
		    get {
				    return _coord1;	
		    }
    
		    set {
				    _coord1 = value;
				    _implUpdateCoord1 ();
		    }
	   }

	   public Color VertexColor {
		    get {
				    return _color;	
		    }
    
		    set {
				    _color = value;
				    _implUpdateVertexColor ();
		    }
	   }

	   public Rect StaticCoord {
		    get {
				    return _static_coord;	
		    }
    
		    set {
				    _static_coord = value;
				    _implUpdateStaticCoord ();
		    }
	   }
  

		/// <summary>
		/// Adds an Animator component on first access and points it back at this sprite, so reading
		/// the property creates the component when none is serialized.
		/// </summary>
		public Animator animator {
			get {
				if (_animator == null) {
					_animator = gameObject.AddComponent (typeof(Animator)) as Animator;
					_animator.TargetSprite = this;
				}
            
				return _animator;
			}
	
		}

	   //expadnded for backwards
	   public float Width {
		    get {
				    return _size.x;		
		    }
		    set {
				    _size.x = value;	
				    _implUpdateVertices ();
		    }
	   }
    
	   public float Height {
		    get {
				    return _size.y;		
		    }
		    set {
				    _size.y = value;
				    _implUpdateVertices ();
		    }
	   }
	  #endregion
    #region functions to implement
	   protected virtual void _implUpdateCoord ()
	   {
	   }

	   protected  virtual void _implUpdateVisibility ()
	  {
	  }

	   protected virtual void _implUpdateCoord1 ()
	   {
	   }

	   protected virtual void _implUpdateVertices ()
	   {
	   }

	   protected virtual void _implUpdateVertexColor ()
	   {
	   }

	   protected virtual void _implUpdateAnchor ()
	   {
	   }

	   protected virtual void _implUseManualCoord ()
	   {
	   }
	  
	  protected virtual void _implUpdateStaticCoord(){
		  
	  }
	  #endregion
	  
	  
		/// <summary>
		/// Runs only in the editor; the first call only takes the snapshot, so nothing is refreshed
		/// until a value later differs from it.
		/// </summary>
		protected virtual void OnDrawGizmos(){
		  
		  if(!Application.isEditor)return;
		  if(_gizmosprite == null){
			  _gizmosprite = new GizmoSprite();
				_gizmosprite.makeSame(this);
		  }
				
		  if(!_gizmosprite.isSame(this))
		  {
			  // Every hook runs again, not just the one for the changed field, because the
			  // snapshot check only reports that something differs.
			  _implUpdateVertices();
				  	_implUpdateCoord1 ();
			_implUpdateCoord ();
			_implUpdateVertexColor ();
				  	_implUpdateVisibility ();
				  	_implUpdateAnchor ();
                _implUseManualCoord();
				  _gizmosprite.makeSame(this);
			  
		  }
	  }
	  GizmoSprite _gizmosprite;
	  /// <summary>
	  /// Changes only alpha and keeps the RGB channels; SetColor below replaces all four channels.
	  /// </summary>
	  public void SetAlpha(float a){
		    _color.a = a;
		    _implUpdateVertexColor();
	  }
        public void SetColor(Color c){
		  _color.r = c.r;
		  _color.g = c.g;
		  _color.b = c.b;
		  _color.a = c.a;
			_implUpdateVertexColor();
	  }
	  
}
