/*
 * Tracks one touch through FingerManager events. While riding, it casts two rays PointDistance
 * apart around the touch to decide whether the finger lies on the path layer. The first touch
 * after the game opens is locked by its index, and later touches are ignored until that one lifts
 * or is cancelled. Reset clears the lock.
 */
using UnityEngine;


public class Finger : MonoBehaviour 
{
	static Finger _refrence;
	
	public float PointDistance;
	public bool ForceOnline = false;
	public LayerMask FingerLayer;
	public Transform FingerObj;
	
	public static Finger main
	{ get { return _refrence;  } }
	
	Vector3 center;
	Vector3 dir;
		
	bool touched = false;
	bool online = false;
	int touch_index;
	
	public bool isOnline
	{ get { return (touched && online) || ForceOnline; } }
	
	void Awake()
	{_refrence = this;}
	
	void Start()
	{
		dir = new Vector3(0, 0, 1);
		
		FingerManager.main.OnFingerStayed += handleMouseStayed;
		FingerManager.main.OnFingerTouched += handleMouseTouched;
		FingerManager.main.OnFingerCanceled += handleMouseDetouched;
		FingerManager.main.OnFingerDetouched += handleMouseDetouched;
	}
	
	void handleMouseStayed(Vector3 pos, int index)
	{
		if (touched && touch_index == index)
		{
			center = pos;
			FingerObj.position = new Vector3(pos.x, pos.y, 0);	
		}
	}
	
	void handleMouseTouched(Vector3 pos, int index)
	{
		// No touch is accepted until FingerRider.StartPath has opened the game.
		if (!FingerRider.main.isGameOpened) return;
		
		if (!touched)
		{
			touch_index = index;
			touched = true;
			center = pos;
			
			FingerObj.position = new Vector3(pos.x, pos.y, 0);
		}
	}
	
	void handleMouseDetouched(Vector3 pos, int index)
	{
		if (touch_index == index)
		{
			touched = false;
			
			// Parks the finger object far off-screen instead of disabling it.
			FingerObj.position = new Vector3(-10000, 100000, 0);
		}
	}
	
	public void Reset()
	{
		online = false;
		touched = false;
		
		touch_index = -1;
		
		FingerObj.position = new Vector3(-10000, 100000, 0);
	}
	
	void Update()
	{
		if (touched && FingerRider.main.isRiding)
		{
			center.z = -100;
			// With PointDistance 20 and touch x 100, the rays start at x 90 and then x 110, both
			// at z -100 and cast 200 units along +z.
			center.x -= PointDistance / 2;
						
			online = Physics.Raycast(center, dir, 200, FingerLayer);
			
			if (!online)
			{			
				// The second ray is only cast when the first misses.
				center.x += PointDistance;

				online = Physics.Raycast(center, dir, 200, FingerLayer);
			}			
		}
	}
}
