using UnityEngine;

/// <summary>
/// The Ultimate mode's gauge: how far the rival is behind the rider
/// </summary>
public class UltimateTemp : MonoBehaviour
{
	static UltimateTemp _refrence;
	public static UltimateTemp main
	{
		get{ return _refrence; }
	}

	public GOAnimator Gauge;
	public Vector3 ShowPosition;
	public Vector3 HidePosition;

	public NSpriteBase Marker;
	/// <summary>
	/// Distance the marker moves from the middle of the gauge to either end
	/// </summary>
	public float MarkerRange = 200;

	public NSpriteBase Warning;
	public Color FlashColor = Color.red;

	float meter;
	bool flashing = false;
	Color warning_color;

	void Awake()
	{
		_refrence = this;
		// Taken before any flashing so EndFlashing can restore the colour set in the scene.
		warning_color = Warning.VertexColor;
	}

	/// <summary>
	/// -1: far ahead, 0: the start distance, 1: the rival caught up and the ride is lost
	/// </summary>
	public float MeterME
	{
		get{ return meter; }
		set
		{
			// Only this setter ends the ride at 1 or more; ResetTemp moves the marker without that
			// check.
			ResetTemp(value);
			if(meter >= 1)
				FingerRider.main._notifyEndGame();
		}
	}

	public void ResetTemp(float value)
	{
		meter = value;
		// x is meter times MarkerRange: 0.5 with a range of 200 puts it 100 right of the middle; y
		// and z are kept.
		Marker.transform.localPosition = new Vector3(meter * MarkerRange,Marker.transform.localPosition.y,Marker.transform.localPosition.z);
	}

	public void StartFlashing()
	{
		flashing = true;
		Warning.animator.VertexColorTo(FlashColor,new ActionSetting(0.25f,-1,true,EaseMode.BounceOut));
	}

	public void EndFlashing()
	{
		flashing = false;
		Warning.animator.StopColoring();
		Warning.SetColor(warning_color);
	}

	public bool isFlashing()
	{
		return flashing;
	}

	public void Show()
	{
		Gauge.MoveTo(ShowPosition,ActionSetting.ComeIn(0.5f));
	}

	public void Hide()
	{
		Gauge.MoveTo(HidePosition,ActionSetting.GoOut(0.5f));
	}
}
