using UnityEngine;

/// <summary>
/// A rectangle of a sprite sheet, in texture pixels, with its drawing offset and flips. A sprite
/// copies the flips when the frame is set on it, so flipping a frame afterwards changes only the
/// sprites it is set on later.
/// </summary>
public class FFrame
{
	public float x;
	public float y;
	public float width;
	public float height;
	public Vector2 offset;
	public bool flipX;
	public bool flipY;
	/// <summary>The SpriteFrame it was made for, if any; the player names touch areas by it.</summary>
	public string name;

	public FFrame(float x, float y, float width, float height)
	{
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}
}
