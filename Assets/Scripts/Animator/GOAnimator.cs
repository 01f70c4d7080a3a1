/*
 * Moves a GameObject's local position and turns its local Z rotation over time, running up to one
 * move and one rotation at once. Each Update advances an action's flow by deltaTime/Duration in
 * its play direction and applies the eased value as an offset from the pose captured at start.
 * When flow reaches an end, _CommonActionCheck either ends the action, raises OnActionEnded and
 * may deactivate the object, or restarts or reverses it. The component disables itself when
 * neither action plays and is re-enabled by MoveTo/RotateZTo. Delayed starts run as coroutines
 * kept so the Stop methods can cancel them.
 */
using UnityEngine;
using System.Collections;

//action animator
//Class Version 3
public class GOAnimator : MonoBehaviour
{
	//delegates
	public delegate void HandleActionEnded(GOAnimator anim);
	public event HandleActionEnded OnActionEnded;
	
	//private vars
	Vector3 start_pos;
	/// <summary>
	/// An offset (pos minus start), not an absolute position, so each frame sets start plus eased
	/// flow times offset.
	/// </summary>
	Vector3	target_pos;
	/// <summary>
	/// The turn in degrees relative to start_z: start 30 and z 90 give 60.
	/// </summary>
	float	target_z;
	Quaternion start_z;
	
	ActionSetting Move, Rotate;		
	IEnumerator move_wait, rotate_wait;

	//private methods
	void Awake()
	{
		_CheckForDisabling();
	}
	void _CheckForDisabling()
	{
		// Neither action has started during Awake, so the component stays off until MoveTo or
		// RotateZTo enables it.
		if(!Move.playing && !Rotate.playing)
		{
			enabled = false;
		}
	}
	/// <summary>
	/// With PlayCount 2, the second finished pass makes playedcount 2 and stops the action; a
	/// PlayCount of 0 or less repeats forever.
	/// </summary>
	void _CommonActionCheck(ref ActionSetting act)
	{
		//Called before entering pingpong!
		if( (act.playedcount >= act.PlayCount) && (act.PlayCount > 0) )
		{
			act.playing = false;
			// The action is already marked stopped here, so a handler can tell which one ended
			// through isMoving/isRotating.
			if(OnActionEnded != null) OnActionEnded(this);
			if(act.ActionEnd == ActionEndAct.DisableGameObject)
			{
				gameObject.active = false;
			}
			else if(act.ActionEnd == ActionEndAct.DisableGOResc)
			{
				gameObject.SetActiveRecursively(false);
				
			}
			_CheckForDisabling();
		}		
		else
		{
			if(!act.PingPong)
			{
				// A non-pingpong repeat restarts at 0, so the object jumps back to its start pose
				// on the next frame.
				act.flow = 0f;
			}
			else
			{
				// A pass that ended at 1 runs backward next, and one that ended at 0 runs forward.
				if(act.flow==0f) act.playDir = 1; else act.playDir = -1;
			}
			
		}
	}

	//inherited methods
	void Update()
	{
		
		if(Rotate.playing)
		{
			Rotate.flow = Rotate.flow + Time.deltaTime * (1 / Rotate.Duration) * Rotate.playDir;
			// The 0 check needs playDir -1 so that a forward pass starting at 0 is not counted as
			// finished.
			if(Rotate.flow >= 1f || ( Rotate.flow <= 0f && Rotate.playDir == -1) )
			{
				// Clamping lands the last pose exactly on the end point, and it is applied before
				// the check that may end the action.
				Rotate.flow = (Rotate.flow>=1f)?1:0;
				Rotate.playedcount++;
				transform.localRotation = start_z * Quaternion.Euler(0f, 0f, Rotate.ease_flow( ) * target_z);
				_CommonActionCheck(ref Rotate);
			}
			else
			{	
				transform.localRotation = start_z * Quaternion.Euler(0f, 0f, Rotate.ease_flow( ) * target_z);
			}

		}

		if(Move.playing)
		{
			Move.flow = Move.flow + Time.deltaTime * (1 / Move.Duration) * Move.playDir;
			if(Move.flow >= 1f || ( Move.flow <= 0f && Move.playDir == -1) )
			{	
				Move.flow = (Move.flow>=1f)?1:0;
				Move.playedcount++;
				transform.localPosition = start_pos + Move.ease_flow() * target_pos;
				_CommonActionCheck(ref Move);

			}
			else
			{	
				transform.localPosition = start_pos + (Move.ease_flow() * target_pos);
			}

		}
	}

	
	//public methods for check
	public bool isMoving()
	{
		return Move.playing;
	}
	public bool isRotating()
	{
		return Rotate.playing;
	}
	
	
	//public methods for stop
	public void StopMove()
	{
		Move.playing = false;
		// Clearing playing leaves the object where it is; the coroutine stop cancels only a
		// delayed start still waiting.
		if(move_wait != null) StopCoroutine(move_wait);
	}
	public void StopRotate()
	{
		Rotate.playing = false;
		if(rotate_wait != null) StopCoroutine(rotate_wait);
	}
	public void StopAll()
	{
		Move.playing = Rotate.playing = false;
		StopAllCoroutines();
	}


	//public action methods
	IEnumerator _RotateZTo(float z, float wait)
	{
		yield return new WaitForSeconds(wait);
		RotateZTo(z, Rotate);
	}
	public void RotateZTo(float z, float wait, ActionSetting setting)
	{
		// The wait coroutine later calls RotateZTo with the stored setting, so the start rotation
		// is read when the wait ends.
		Rotate = setting; StartCoroutine(rotate_wait = _RotateZTo(z, wait));
	}
	public void RotateZTo(float z, ActionSetting setting)
	{
		if(!enabled) enabled = true;
		
		Rotate = setting;
		Rotate.playing = true;
		start_z = transform.localRotation;
		// eulerAngles.z lies between 0 and 360, so a start of -30 reads as 330.
		target_z = z - start_z.eulerAngles.z;
		
	}
	
	IEnumerator _MoveTo(Vector3 pos, float wait)
	{
		yield return new WaitForSeconds(wait);
		MoveTo(pos, Move);
	}
	public void MoveTo(Vector3 pos, float wait, ActionSetting setting)
	{
		Move = setting; StartCoroutine(move_wait = _MoveTo(pos, wait));
	}
	public void MoveTo(Vector3 pos, ActionSetting setting)
	{
		if(!enabled) enabled = true;
		//move-to
		Move = setting;
		Move.playing = true;
		start_pos = transform.localPosition;
		target_pos = pos - start_pos;
		
	}
	
}
