/*
 * Declares eight distinct end-of-animation choices, numbered zero through seven in declaration
 * order.
 */
using UnityEngine;

public enum AnimationEndAct{ 		
	Nothing,
	DefaultFrame,
	StaticTexture,
	LastFrame,
	FirstFrame,
	Destroy, 
	Disable,
	DisableResc
}
