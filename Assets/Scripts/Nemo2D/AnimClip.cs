/*
 * Sprite sheet grid, in pixels, that CSprite cuts into per-frame UV rectangles.
 */
using System;

[Serializable]
public class AnimClip : AnimDef
{
	public int Frames;
	public int x;
	public int y;
	public int Rows;
	public int Columns;
	public int CellWidth;
	public int CellHeight;
}
