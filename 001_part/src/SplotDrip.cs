using UnityEngine;

/// <summary>
/// One paint drip of a PaintSplotFX: a stretched tile with an end cap that grows down to its
/// maximum height.
/// </summary>
public struct SplotDrip
{
	public bool alive;
	public float curHeight;
	public float maxHeight;
	public Vector2 pos;
	public float speed;
	public int tileSpriteId;
	public int endSpriteId;
	public float wScale;
}
