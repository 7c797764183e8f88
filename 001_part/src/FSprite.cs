using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One sprite of an FSpriteEngine. position, scale, rotation, colour and visibility are its own,
/// relative to its parent sprite, its entity or the engine; the global values are where and how it
/// was drawn at the engine's last update.
/// </summary>
public class FSprite
{
	public FFrame frame;
	public bool flipX;
	public bool flipY;
	public Vector3 position;
	public float width;
	public float height;
	public float scale = 1f;
	public Vector3 rotation;
	public Color color = Color.white;
	public float order;
	public bool visible = true;
	public int parent = -1;
	public List<int> children;
	public FEntity entity;
	public int animStrip = -1;
	public int animFrame;
	public int animTicks;
	public int animLoops;
	public Vector3 globalPos;
	public float globalScale;
	public Color globalColor;
	public bool globalVisible;
}
