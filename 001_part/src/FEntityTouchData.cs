using UnityEngine;

/// <summary>
/// An entity's touch rectangle (dimensions, centred on the entity, times its physical scale) and the
/// touch it holds: the finger that pressed inside and whether that finger is inside now. A blocking
/// rectangle keeps its touches from the entities ordered below it.
/// </summary>
public class FEntityTouchData
{
	public Vector2 dimensions;
	public bool blocking;
	public bool contactStartedInside;
	public int fingerId = -1;
	public bool inside;
}
