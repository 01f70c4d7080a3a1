/*
 * Shows a "+score" banner in two halves that slide in from opposite sides at height y, hold, and
 * then slide out. The opened flag links the steps: the body sprite's move-end event starts the
 * close timer only while opened is true. Hide clears the flag, so the end of the slide-out does
 * not restart the timer.
 */
using UnityEngine;
using System.Collections;

public class PerfectScore : MonoBehaviour
{
	static PerfectScore _refrence;
	public static PerfectScore main
	{
		get{ return _refrence; }
	}

	public TextMesh ScoreTxt;
	public GOAnimator ScoreAnim;
	public NSpriteBase BodySpr;

	public float WindowShowTime = 1;
	public float WindowOpenTime = 2;

	/// <summary>
	/// True from Show until Hide, so only the slide-in's end schedules a close.
	/// </summary>
	bool opened = false;

	void Awake()
	{
		_refrence = this;
	}

	void Start()
	{
		BodySpr.animator.OnActionEnded += handleOpeningEnded;
	}

	IEnumerator waitAndCloseWindow()
	{
		yield return new WaitForSeconds(WindowOpenTime);
		Hide();
	}

	void handleOpeningEnded (Animator a, AnimType t)
	{
		if(opened)
			StartCoroutine(waitAndCloseWindow());
	}

	[ContextMenu("Show 1000")]
	public void Show()
	{
		Show(1000,100);
	}

	public void Show(int score,float y)
	{
		opened = true;
		// The char and the string concatenate, so 1000 gives "+1000".
		ScoreTxt.text = '+' + score.ToString();
		//soulthern part
		BodySpr.transform.localPosition = new Vector3(600,y,0);
		BodySpr.animator.MoveTo(new Vector3(0,y,0),new ActionSetting(WindowShowTime,1,false,EaseMode.EaseOut,ActionEndAct.None));
		//nothern part
		ScoreAnim.transform.localPosition = new Vector3(-600,y,0);
		// The score half stops 20 units below the body and 30 units nearer in z.
		ScoreAnim.MoveTo(new Vector3(0,y - 20,-30),new ActionSetting(WindowShowTime,1,false,EaseMode.EaseOut,ActionEndAct.None));
	}

	/// <summary>
	/// With the defaults, the banner takes 1 s to slide in, holds for 2 s and takes 1 s to slide
	/// out.
	/// </summary>
	public void Hide()
	{
		opened = false;
		BodySpr.animator.MoveTo(new Vector3(-600,BodySpr.transform.localPosition.y,0),new ActionSetting(WindowShowTime,1,false,EaseMode.EaseIn,ActionEndAct.None));
		ScoreAnim.MoveTo(new Vector3(600,ScoreAnim.transform.localPosition.y,-30),new ActionSetting(WindowShowTime,1,false,EaseMode.EaseIn,ActionEndAct.None));
	}
}
