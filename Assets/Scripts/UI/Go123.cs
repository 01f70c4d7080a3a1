/*
 * Runs a three-lamp countdown before a ride. Do123 slides the body in and resets its state. When
 * that slide ends, handleMoveEnd starts waitAndTurnIndex, which then reschedules itself once per
 * step, with index choosing the step. After the GO step the body slides out and FingerRider starts
 * the ride.
 */
using UnityEngine;
using System.Collections;

public class Go123 : MonoBehaviour
{
	static Go123 _refrence;
	public static Go123 main
	{
		get{ return _refrence; }
	}

	public float Time123;
	public FSprite Lamp0;
	public FSprite Lamp1;
	public FSprite Lamp2;
	public NSpriteBase BodySprt;
	public NSpriteBase GOSprt;

	public int SoundStop;
	public int SoundGo;

	/// <summary>
	/// Countdown step: 0 to 2 light one lamp each, 3 shows GO, and 4 slides the body out and starts
	/// the ride.
	/// </summary>
	int index;

	Vector3 outpos;

	void Awake()
	{
		_refrence = this;
	}

	void Start()
	{
		BodySprt.animator.OnActionEnded += handleMoveEnd;
		BodySprt.gameObject.SetActiveRecursively(false);
	}

	void handleMoveEnd (Animator a, AnimType type)
	{
		// The slide-out at step 4 also ends an action, but GO is visible by then, so no second
		// countdown starts.
		if(GOSprt.Visible == false)
		{
			StartCoroutine(waitAndTurnIndex(Time123));
		}
	}

	IEnumerator waitAndTurnIndex(float time)
	{
		yield return new WaitForSeconds(time);
		switch(index)
		{
		case 0:
			Lamp0.CurrentFrame = 2;
			StartCoroutine(waitAndTurnIndex(time));
			SoundManager.main.PlaySFXSound(SoundStop);
			break;
		case 1:
			Lamp1.CurrentFrame = 2;
			StartCoroutine(waitAndTurnIndex(time));
			SoundManager.main.PlaySFXSound(SoundStop);
			break;
		case 2:
			Lamp2.CurrentFrame = 2;
			StartCoroutine(waitAndTurnIndex(time));
			SoundManager.main.PlaySFXSound(SoundStop);
			break;
		case 3:
			Lamp2.CurrentFrame =Lamp1.CurrentFrame = Lamp0.CurrentFrame = 2;
			GOSprt.Visible = true;
			SoundManager.main.PlaySFXSound(SoundGo);
			//wait...
			StartCoroutine(waitAndTurnIndex(time));
			break;
		case 4:
			BodySprt.animator.MoveTo(outpos,new ActionSetting(1,1,false,EaseMode.EaseIn,ActionEndAct.Inactive));
			FingerRider.main.StartRide();
			break;
		}
		// The next step's coroutine is already scheduled above, but it only reads index after its
		// wait, so it sees the value incremented here.
		index++;
	}

	[ContextMenu("Do 123")]
	public void Do123()
	{
		Do123(new Vector3(-120,300,-5),new Vector3(-650,300,-5));
	}

	public void Do123(Vector3 inpos ,Vector3 outpos)
	{
		this.outpos = outpos;
		BodySprt.gameObject.SetActiveRecursively(true);
		BodySprt.transform.localPosition = outpos;
		GOSprt.Visible = false;
		Lamp2.CurrentFrame =Lamp1.CurrentFrame = Lamp0.CurrentFrame = 0;
		index = 0;
		// When this slide ends, handleMoveEnd begins the countdown. With Time123 = 1, GO shows
		// about 4 s after the slide ends, and the ride starts about 1 s later.
		BodySprt.animator.MoveTo(inpos,new ActionSetting(1,1,false,EaseMode.EaseOut,ActionEndAct.None));
	}

}
