/*
 * Keeps a four-vertex quad in plain arrays and, when built with a mesh, copies every change into
 * that Mesh; without one only the arrays are updated. SetBodyParams calls the setters in order:
 * SetAnchor fixes the anchor offset and builds the vertices, then the two UV sets and the colour
 * are written. If the Mesh object is destroyed, NeedRecreation reports it and RecreateMesh
 * rebuilds it from the cached arrays.
 */
using UnityEngine;

public class SpriteMesh
{
  
	  Vector2 _anchor;
	  Vector2 _size;
    
	  Vector2[] _uv;
	  Vector2[] _uv1;
    
	  Vector3[] _vertices;
    
	  Color[] _colors;
    
	  Mesh _mesh;
	  int _z;

	  bool _got_mesh = false;
  
	  public SpriteMesh (bool create_mesh)
	  {
		    init (create_mesh);
	  }
  
	  void init (bool create_mesh)
	  {
		    _vertices = new Vector3[]{
				    Vector3.zero,Vector3.zero,
				    Vector3.zero,Vector3.zero,
		};
        
		    if (create_mesh) {
				    _got_mesh = true;
				    _mesh = new Mesh ();
				    _mesh.vertices = _vertices;
				    // The quad is drawn as triangles 0,1,2 and 0,2,3, so the vertex and UV arrays
				    // must keep the same corner order.
				    _mesh.triangles = new int[]{0,1,2,0,2,3};
		    } else
				    _got_mesh = false;
        
		    _colors = new Color[4];
		    _uv = new Vector2[4];
		    _uv1 = new Vector2[4];
		    _anchor = Vector3.zero;
		
		    _z = 0;
		
	  }
  
	  /// <summary>
	  /// In the editor any mesh already on the filter is destroyed before this one replaces it; the
	  /// filter then holds this mesh as both its shared and instance mesh.
	  /// </summary>
	  public void SetMeshfilter (MeshFilter m)
	  {
        
		    if (Application.isEditor && m.sharedMesh != null) {
				    GameObject.DestroyImmediate (m.sharedMesh, true);
		    }
		    m.sharedMesh = _mesh;
		    m.mesh = m.sharedMesh;
	  }
	  
	  public bool NeedRecreation(){
		  return _got_mesh && _mesh == null;
	  }
	  
	  public void RecreateMesh(){
		    _mesh = new Mesh ();
				    _mesh.vertices = _vertices;
        		    _mesh.colors = _colors;
					_mesh.uv = _uv;
				    _mesh.uv1 =_uv1;
				    _mesh.triangles = new int[]{0,1,2,0,2,3};
	  }
  
	  /// <summary>
	  /// Corners run bottom-left, top-left, top-right, bottom-right: Rect(0,0,1,1) gives (0,0),
	  /// (0,1), (1,1), (1,0).
	  /// </summary>
	  public void SetCoord (Rect coord)
	  {
		    _uv [0].x = coord.x;
		    _uv [0].y = coord.y;
        
		    _uv [1].x =  _uv [0].x ;
		    _uv [1].y =  _uv [0].y+coord.height ;
        
		    _uv [2].x =  _uv [1].x  +coord.width;
		    _uv [2].y =   _uv [1].y ; 
        
		    _uv [3].x =   _uv [2].x;
		    _uv [3].y =   _uv [0].y;		
        
		    if (_got_mesh)
				    _mesh.uv = _uv;
	  }
  
	  public void SetCoord1 (Rect coord)
	  {
		    _uv1 [0].x = coord.x;
		    _uv1 [0].y = coord.y;
        
		    _uv1 [1].x =  _uv1 [0].x ;
		    _uv1 [1].y =  _uv1 [0].y+coord.height ;
        
		    _uv1 [2].x =  _uv1 [1].x  +coord.width;
		    _uv1 [2].y =   _uv1 [1].y ; 
        
		    _uv1 [3].x =   _uv1 [2].x;
		    _uv1 [3].y =   _uv1 [0].y;	
        
		    if (_got_mesh)
				    _mesh.uv1 = _uv1;
	  }

	  /// <summary>
	  /// anchor % 3 picks the x offset and the tens range picks the y offset, as fractions of size.
	  /// Anchor 22 with size (60,60) gives (-0.5,-0.5), so SetVertices spans -30 to 30 on both
	  /// axes.
	  /// </summary>
	  public void SetAnchor (int anchor, Vector2 size, bool clockwise)
	  {
		    if (anchor % 3 == 0)
				    _anchor.x = 0;
		    else if (anchor % 3 == 1)
				    _anchor.x = -0.5f;
		    else
				    _anchor.x = -1;
        
		    if (anchor < 20)
				    _anchor.y = -1f;
		    else if (anchor < 30)
				    _anchor.y = -0.5f;
		    else
				    _anchor.y = 0;
        
		    SetVertices (size, clockwise);
	  }
  
	  public void SetVertices (Vector2 size, bool clockwise)
	  {
		    if (clockwise) {
				    _vertices [0].x = _anchor.x * size.x;
				    _vertices [0].y = _anchor.y * size.y;
            
				    _vertices [1].x = _vertices [0].x;
				    _vertices [1].y = _vertices [0].y + size.y;
            
				    _vertices [2].x = _vertices [1].x + size.x;
				    _vertices [2].y = _vertices [1].y; 
            
				    _vertices [3].x = _vertices [2].x;
				    _vertices [3].y = _vertices [0].y;
		    } else {
				    _vertices [3].x = _anchor.x * size.x;
				    _vertices [3].y = _anchor.y * size.y;
            
				    _vertices [2].x = _vertices [3].x;
				    _vertices [2].y = _vertices [3].y + size.y;
            
				    _vertices [1].x = _vertices [2].x + size.x;
				    _vertices [1].y = _vertices [2].y; 
            
				    _vertices [0].x = _vertices [1].x;
				    _vertices [0].y = _vertices [3].y;
		    }
            
		    // _z stays 0 here, so the quad lies flat at z 0.
		    _vertices [0].z = _vertices [1].z = _vertices [2].z = _vertices [3].z = _z;
		
		    if (_got_mesh) {
				    _mesh.vertices = _vertices;
				    _mesh.RecalculateBounds ();
		    }
	  }
  
	  public void SetVertexColor (Color c)
	  {
		    _colors [0] =  _colors [1] = _colors [2] = _colors [3] = c;
		    if (_got_mesh)
				    _mesh.colors = _colors;
	  }


	  public void SetBodyParams (Vector2 size, bool clockwise, Rect uv, Rect uv1, Color c, AnchorPoint a)
	  {
		    SetAnchor ((int)a, size, clockwise);
		    SetCoord (uv);
		    SetCoord1 (uv1);
		    SetVertexColor (c);
	  }
}
