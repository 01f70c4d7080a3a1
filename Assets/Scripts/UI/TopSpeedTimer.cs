using UnityEngine;

/// <summary>
/// The Top Speed mode's clock: counts down while riding and ends the ride at 0
/// </summary>
public class TopSpeedTimer : MonoBehaviour
{
	static TopSpeedTimer _refrence;
	public static TopSpeedTimer main
	{
		get{ return _refrence; }
	}

	public TextMesh TimeTxt;

	float time_left = -1;

	void Awake()
	{
		_refrence = this;
	}

	/// <summary>
	/// Sets the time left in seconds (-1: no limit) and stops counting until Show
	/// </summary>
	public void ResetTime(int seconds)
	{
		time_left = seconds;
		showTime();
		enabled = false;
	}

	public void Show()
	{
		enabled = true;
	}

	void Update()
	{
		// The clock holds still between rides.
		if(!FingerRider.main.isRiding) return;

		time_left -= Time.deltaTime;
		if(time_left <= 0)
		{
			// Clamped so it reads 0:00, and disabled so the end of the ride is reported once.
			time_left = 0;
			enabled = false;
			FingerRider.main._notifyEndGame();
		}
		showTime();
	}

	void showTime()
	{
		// Rounded up, so 61.2 seconds left shows 1:02.
		int sec = Mathf.CeilToInt(time_left);
		TimeTxt.text = time_left < 0 ? "-:--" : (sec / 60).ToString() + ":" + (sec % 60).ToString("00");
	}
}
