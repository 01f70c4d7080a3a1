/*
 * Declares animation kinds and easing modes; lowercase and extra easing names alias existing
 * members.
 */
using UnityEngine;

public enum AnimType{
	Fade,
	Move,
	Rotate,
	Scale,
	VertexColor,
}

public enum EaseMode{
	Linear,
	CubicIn,
	CubicOut,
	CubicInOut,
	BounceOut,
	linear = Linear,
	easeIn = CubicIn,
	EaseIn = CubicIn,
	easeOut = CubicOut,
	EaseOut = CubicOut,
	Ease = CubicInOut
}
