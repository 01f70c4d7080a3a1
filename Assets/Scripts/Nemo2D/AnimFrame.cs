/*
 * Animation set given as textures with matching frame UV rectangles for ASprite.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimFrame : AnimDef
{
	public Texture2D[] Frames;

	[HideInInspector()]
	public Rect[] FrameRect;
}
