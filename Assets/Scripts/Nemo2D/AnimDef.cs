/*
 * Playback settings shared by every animation set: speed, repeats, ping-pong, easing and end
 * action.
 */
using System;

[Serializable]
public class AnimDef
{
	public float FPS;
	public int PlayCount;
	public bool PingPong;		
	public bool DoCoord1;
	public EaseMode PlayEase;
	public AnimationEndAct EndAction;
	public int DefaultFrame;	
}
