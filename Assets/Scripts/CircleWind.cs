/*
 * Spawns pooled circles at one point at a set rate, then moves each outward on a randomized
 * direction while it shrinks and fades. StartWind and StopWind turn spawning on and off by
 * enabling or disabling the component.
 */
using UnityEngine;


public class CircleWind : MonoBehaviour
{
	static CircleWind refrence;
	
	public Pool Circles;
	public float CirclesSpeed;
	public float CircleAppearSpeed;
	public Color AppearColor = Color.white;
	public Color DisappearColor = Color.white;
	public Vector3 MainDirection;
	public Vector3 DeltaDirection;
	public Transform AppearPosition;
	public Vector2 StartSize;
	
	/// <summary>
	/// Time of the last spawn; StartWind resets it, so the first circle waits a full interval.
	/// </summary>
	float lastCircle = 0;
	
	public static CircleWind main
	{
		get { return refrence; }
	}
	
	void Awake()
	{ refrence = this; }
	
	void Start()
	{
		StartWind();
	}
	
	void Update()
	{		
		// With CircleAppearSpeed 4, a circle spawns once more than 0.25 seconds have passed since
		// the last one.
		if (Time.time - lastCircle > 1.0f / CircleAppearSpeed)
		{
			Vector2 rand = Random.insideUnitCircle;
			
			WindedCircle circ = Circles.getNextFish() as WindedCircle;
			
			// If the pool item is not a WindedCircle, lastCircle stays put and the next frame
			// tries again.
			if (circ != null)
			{
				circ.SpriteObj.VertexColor = AppearColor;
				circ.SpriteObj.Size = StartSize + Random.value * 30 * Vector2.one;
				circ.SpriteObj.animator.ScaleTo(Vector2.zero, new ActionSetting(20 / CirclesSpeed, 3, true, EaseMode.easeIn, ActionEndAct.Stay));
				circ.SpriteObj.animator.VertexColorTo(DisappearColor, new ActionSetting(60 / CirclesSpeed, 1, false, EaseMode.linear, ActionEndAct.Stay));
				circ.Trans.position = AppearPosition.position;
				// The target is the appear point plus 500 times MainDirection, offset per axis by
				// a random unit-circle point scaled by DeltaDirection.
				circ.SpriteObj.animator.MoveTo((MainDirection + new Vector3(rand.x * DeltaDirection.x, rand.y * DeltaDirection.y, 0)) * 500 + AppearPosition.position, new ActionSetting(60 / CirclesSpeed, 1, false, EaseMode.linear, ActionEndAct.Hide));
				lastCircle = Time.time;
			}
		}		
	}
	
	
	public void StartWind()
	{
		lastCircle = Time.time;
		
		enabled = true;
	}
	
	public void StopWind()
	{
		enabled = false;
	}
}
