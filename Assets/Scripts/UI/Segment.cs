using UnityEngine;

/// <summary>
/// This class is in charge of a single segment
/// </summary>
public class Segment : MonoBehaviour,Fish
{
	
	public Transform PivotUP;
	public Transform PivotDown;
	public NSpriteBase BodySpr;
	public NSpriteBase BodyShadow;

	public Color DefaultColor;

	public GameObject[] SegWaves;

	public Segment AlignSeg;
	public Segment AboveSeg;

	Transform maincam;

	Pool manager;
	/// <summary>
	/// Pool manager of this segment.
	/// </summary>
	public Pool Manager {
		get { return manager; }
		set { manager = value; }
	}
	/// <summary>
	/// Gets whether this segment is alive or not
	/// </summary>
	public bool Alive {
		// Alive mirrors the active state of PivotDown.
		get { return PivotDown.gameObject.active; }
		set { 
			//if the segment dies, it will be removed from the controller lists
			if(!value)
			{
				// The controller is told before the segment is deactivated; ForceKill alone never
				// calls SegmentRemoved.
				FingerRider.main.SegmentRemoved(this);
				ForceKill();
			}
			else
			{
				this.enabled = true;
				PivotDown.gameObject.SetActiveRecursively(true);
			}
		}
	}

	public void AlignWith(Segment s,int angle)
	{
		AlignSeg = s;
		AlignSeg.AboveSeg = this;
		//show a random sea wave on current segment to look more realistic (the sea wave is actuall a hole that shows the sea)
		if(angle == 0)
		{
			// The int Range excludes the upper bound, so x runs from -1 to Length-1. The waves at
			// x-1 and x+1 are shown: two, one or none.
			int x = Random.Range(-1,SegWaves.Length);
			for(int i=0;i<SegWaves.Length;i++)
			{
				if(x+1 == i || x-1 == i)
				{
					SegWaves[i].active = true;
				}
				else
				{
					SegWaves[i].active = false;
				}
			}
			BodyShadow.transform.localPosition = new Vector3(5,-5,1f);
		}
		else if(angle > 0)
		{
			// Negative x shows no wave, so more negative lower bounds make a wave less likely.
			int x = Random.Range(-5,SegWaves.Length);
			for(int i=0;i<SegWaves.Length;i++)
			{
				if(x == i)
				{
					SegWaves[i].active = true;
				}
				else
				{
					SegWaves[i].active = false;
				}
			}
			// The shadow flips to the left for positive angles.
			BodyShadow.transform.localPosition = new Vector3(-5,-5,1f);
		}
		else
		{
			int x = Random.Range(-8,SegWaves.Length);
			for(int i=0;i<SegWaves.Length;i++)
			{
				if(x == i)
				{
					SegWaves[i].active = true;
				}
				else
				{
					SegWaves[i].active = false;
				}
			}
			BodyShadow.transform.localPosition = new Vector3(5,-5,1f);
		}
		// This segment continues from the top of s.
		PivotDown.position = s.PivotUP.position;
		PivotDown.rotation = Quaternion.Euler(0,0,angle);
	}

	public void AlignCenter()
	{
		AlignSeg = null;
		AboveSeg = null;
		PivotDown.localRotation = Quaternion.identity;
		PivotDown.localPosition = new Vector3(0,-200,0);
		BodyShadow.transform.localPosition = new Vector3(5,-5,1f);
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void LateUpdate()
	{
		if(FingerRider.main.isRiding)
		{
			//move it opposite of the way we want to go
			PivotDown.position += new Vector3(0,FingerRider.rideDeltaTime * -FingerRider.main.Speed,0);
			// A segment dies once its top is 500 units below the camera. With the camera at y =
			// 1000, that is below 500.
			if(PivotUP.position.y < -500 + maincam.localPosition.y)
			{
				Alive = false;
			}
		}
	}

	/// <summary>
	/// Start this instance to find the main camera.
	/// </summary>
	void Start()
	{
		maincam = Camera.main.transform;
	}

	/// <summary>
	/// Forces this segment to be destroyed and removed from everything
	/// </summary>
	public void ForceKill()
	{
		this.enabled = false;
		PivotDown.gameObject.SetActiveRecursively(false);
		for(int i=0;i<SegWaves.Length;i++)
		{
			SegWaves[i].active = false;
		}
	}
}
