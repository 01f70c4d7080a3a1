/*
 * Turns touch or mouse input into screen events and, in RayCast mode, into collider events for
 * whichever handlers have subscribed. On iPhone, or whenever ForceMouseEvent is off, each touch is
 * handled by its phase. Otherwise the left mouse button is turned into touch, release or stay
 * events. Each frame the colliders that are hit are collected, and CheckAndSendCancelEvent reports
 * the colliders hit last frame but not in this one. Event modes are numbered 1 touch, 2 release, 3
 * stay or move, 4 cancel.
 */
using UnityEngine;
using System.Collections;

public class FingerManager : MonoBehaviour
{
	  public ColliderTouchMode ColliderCheck;

	  /// <summary>
	  /// Layer mask for the raycast; it starts as 1, so only layer 0 is hit until more layers are
	  /// turned on.
	  /// </summary>
	  public LayerMask Culling = 1;
	  public bool SendCancelEvent = true;

	  public delegate void HandlerColliderTouch (Vector3 pos, int index, Collider c);

	  public delegate void HandlerScreenTouch (Vector3 pos, int index);

  
  
	  public event HandlerScreenTouch OnFingerTouched;
	  public event HandlerScreenTouch OnFingerStayed;
	  public event HandlerScreenTouch OnFingerDetouched;
	  public event HandlerScreenTouch OnFingerCanceled;

	  public event HandlerColliderTouch OnColliderTouchCanceled;
	  public event HandlerColliderTouch OnColliderDetouched;
	  public event HandlerColliderTouch OnColliderTouched;
	  public event HandlerColliderTouch OnColliderTouchMoved;
  

  
    public float SphereRadius = 1;



	  Ray _mouse = new Ray();
	  bool _touching= false;




	  public static float InnerTimeScale = 1;
	  RaycastHit[] _rayhits;
    
	  int _currentIndex;
	  /// <summary>
	  /// _last_frame_coll holds the colliders hit in the previous frame and _curent_frame_coll
	  /// those hit in this one; the two lists are swapped rather than copied.
	  /// </summary>
	  ArrayList _last_frame_coll = new ArrayList ();
	  ArrayList _curent_frame_coll = new ArrayList ();
	  Vector3 _origin;
	  static FingerManager _reference = null;
  
	  public bool ForceMouseEvent = true;

  public static FingerManager getSingleton()
  {
    return _reference;
  }

  public static FingerManager main
  {
    get
    {
      return _reference;
    }
  }

    void Awake()
	  {
		    if (_reference == null) {
				    _reference = this;
				    DontDestroyOnLoad (this);
		    }
		    else
				    Debug.LogError ("Multiply refrences for singleton class FingerManager not allowed!");
    
	  }

	  // Use this for initialization
	  void Start ()
	  {
		    _touching = false;
		    _mouse.direction = new Vector3 (0, 0, 1);
		
	  }
  
	  /// <summary>
	  /// Tests one bit of the mask: with Culling 1, isLayerOn(0) is true, while isLayerOn(5) tests
	  /// bit value 32 and is false.
	  /// </summary>
	  public bool isLayerOn (int l)
	  {
    
		    return (Culling & (1 << l)) != 0;
	  }
  
	  public void TurnLayerOff (int l)
	  {
		    // l & 31 keeps the shift within an int, so layer 33 would clear bit 1.
		    Culling &= ~(1 << (l & 31));
	  }
  
	  public void TurnLayerOn (int l)
	  {
    
		    Culling |= (1 << (l & 31));
	  }
  
	  public void TurnOnAllLayers ()
	  {
    
		    Culling = -1;
	  }
  
	  public void TurnOffExcept (int l)
	  {
    
		    Culling = 1 << (l & 31);
	  }



	  void CheckAndSendCancelEvent ()
	  {
		    if (SendCancelEvent) {
				    // Colliders that drop out of the hit set are canceled with index -1, since no
				    // single finger is tied to them.
				    for (int i=0; i<_last_frame_coll.Count; i++) {
						    if (!_curent_frame_coll.Contains (_last_frame_coll [i])) {
								    if (OnColliderTouchCanceled != null)
										    OnColliderTouchCanceled (_origin, -1, _last_frame_coll [i] as Collider);
						    }
				    }


				    // After the swap the old list becomes this frame's list and is cleared at the
				    // start of the next Update. With SendCancelEvent off no swap happens, and only
				    // the current list is reused.
				    ArrayList tmp = _last_frame_coll;
				    _last_frame_coll = _curent_frame_coll;
				    _curent_frame_coll = tmp;
		    }
	  }

	  void CallCollidersSphere (int mode)
	  {
        
		    Debug.LogWarning("Sphere UI is not supported anymore!");
	  }

	  void CallCollidersRay (int mode)
	  {
        
        
		    // The ray starts at z -1000 and points along +z for 2000 units, so it covers colliders
		    // from z -1000 to 1000; handlers then get the position with z set to 0.
		    _rayhits = Physics.RaycastAll (_mouse, 2000, Culling);
		    _origin.z = 0;
		    switch (mode) {
		    case 1: {
						    // Colliders are recorded only when a handler exists, so with no
						    // subscriber nothing enters the hit lists and no cancel events follow.
						    if (OnColliderTouched == null) break;
						    for (int i=0; i<_rayhits.Length; i++) {
								    _curent_frame_coll.Add (_rayhits [i].collider);
								    OnColliderTouched (_origin, _currentIndex, _rayhits [i].collider);
						    }
						    break;
				    }
		    case 2: {
						    if (OnColliderDetouched == null) break;
						    for (int i=0; i<_rayhits.Length; i++) {
								    _curent_frame_coll.Add (_rayhits [i].collider);
								    OnColliderDetouched (_origin, _currentIndex, _rayhits [i].collider);
						    }
						    break;
				    }
		    case 3: {
						    if (OnColliderTouchMoved == null) break;
						    for (int i=0; i<_rayhits.Length; i++) {
								    _curent_frame_coll.Add (_rayhits [i].collider);
								    OnColliderTouchMoved (_origin, _currentIndex, _rayhits [i].collider);
						    }
						    break;
				    }
		    }
        
        
	  }



	  void CallListeners_Mouse (int mode)
	  {
		    if (mode == 1) {
				    if (OnFingerTouched != null) OnFingerTouched (_mouse.origin, _currentIndex);
                
		    } else if (mode == 2) {
				    if (OnFingerDetouched != null)
						    OnFingerDetouched (_mouse.origin, _currentIndex);
		    } else if (mode == 3) {
				    if (OnFingerStayed != null)
						    OnFingerStayed (_mouse.origin, _currentIndex);
		    }else if(mode == 4){
				    if(OnFingerCanceled != null)
						    OnFingerCanceled(_mouse.origin , _currentIndex);
		    }
	  }


	  // Update is called once per frame
	  void Update ()
	  {
		    if (Application.platform == RuntimePlatform.IPhonePlayer || !ForceMouseEvent) {
				    // Cleared once before the loop, so the hit list gathers colliders from every
				    // touch this frame.
				    _curent_frame_coll.Clear ();
				    foreach (Touch touch in Input.touches) {
            
						    _origin = Camera.main.ScreenToWorldPoint (touch.position);
						    _origin.z = -1000;
						    _mouse.origin = _origin;
						    _currentIndex = touch.fingerId;
						    if (touch.phase == TouchPhase.Began) {
								    if (ColliderCheck == ColliderTouchMode.RayCast)
										    CallCollidersRay (1);
								    else if (ColliderCheck == ColliderTouchMode.SphereCast)
										    CallCollidersSphere (1);
								    CallListeners_Mouse (1);
                
						    } else if (touch.phase == TouchPhase.Ended) {
								    if (ColliderCheck == ColliderTouchMode.RayCast)
										    CallCollidersRay (2);
								    else if (ColliderCheck == ColliderTouchMode.SphereCast)
										    CallCollidersSphere (2);
								    CallListeners_Mouse (2);
						    } else if (touch.phase == TouchPhase.Moved ||
                         touch.phase == TouchPhase.Stationary) {
								    if (ColliderCheck == ColliderTouchMode.RayCast)
										    CallCollidersRay (3);
								    else if (ColliderCheck == ColliderTouchMode.SphereCast)
										    CallCollidersSphere (3);

								    CallListeners_Mouse (3);
						    } else if(touch.phase == TouchPhase.Canceled){
								    CallListeners_Mouse(4);
						    }
				    }
				    CheckAndSendCancelEvent ();
		    } else {
            
				    _origin = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0));
				    _origin.z = -1000;
				    _mouse.origin = _origin;
				    bool get_b0 = Input.GetMouseButton (0);
				    int event_id = -1;
				    // _touching remembers the button state across frames. Pressing gives 1 once
				    // and releasing gives 2 once; every other frame gives 3, even with no button
				    // held.
				    if (get_b0 && !_touching) {
						    _touching = true;
						    event_id = 1; //touch
				    } else if (_touching && !get_b0) {
						    _touching = false;
						    event_id = 2; //detouch
				    }else{
						    event_id = 3; // mouse stay on display
				    }
				    // Here the screen event fires before the raycast, the reverse of the touch
				    // path.
				    CallListeners_Mouse(event_id);
				    _curent_frame_coll.Clear();
				    if (ColliderCheck == ColliderTouchMode.RayCast)
						    CallCollidersRay(event_id);
				    else if (ColliderCheck == ColliderTouchMode.SphereCast)
						    CallCollidersSphere(event_id);


				    CheckAndSendCancelEvent();
        
		    }
     
     

	  }
}
