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
	CubicInOut
}
