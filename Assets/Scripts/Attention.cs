/*
 * Slides an attention sprite in from the left and out to the right, reached through the static
 * main that Awake sets.
 */
using UnityEngine;


public class Attention : MonoBehaviour
{
	static Attention refrence;
	
	public NSpriteBase AttentionSpr;
	
	public static Attention main
	{ get { return refrence; } }
	
	void Awake()
	{ refrence = this; }
	
	public void Show(float averageme, float averageenemy, int currentdelta)
	{
		AttentionSpr.gameObject.active = true;
		
		// Every Show restarts the sprite at x -550 and eases it to the origin over half a second.
		AttentionSpr.transform.localPosition = new Vector3(-550, 0, 0);
		AttentionSpr.animator.MoveTo(Vector3.zero, new ActionSetting(0.5f, 1, false, EaseMode.easeOut, ActionEndAct.Stay));
	}
	
	
	public void Hide()
	{
		// The Hide end action hides the sprite once it reaches x 550.
		AttentionSpr.animator.MoveTo(new Vector3(550, 0, 0), new ActionSetting(0.5f, 1, false, EaseMode.easeIn, ActionEndAct.Hide));
	}
}
