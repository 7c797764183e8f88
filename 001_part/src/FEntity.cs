using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One slot of FEntityEngine.m_entities. position is the 2D position, depth its z; scale is the
/// physical scale, which sizes the sprites, their offsets and the touch rectangle. A removed
/// entity keeps its record with active off until the slot is handed out again.
/// </summary>
public class FEntity
{
	public bool active;
	public EntityType type;
	public Vector2 position;
	public float depth;
	public Vector3 rotation;
	public float scale = 1f;
	public float order;
	public IEntityLogic logic;
	public bool hasVisualData = true;
	public FEntityVisualData visualData = new FEntityVisualData();
	public bool hasTouchData;
	public FEntityTouchData touchData = new FEntityTouchData();
	public bool hasUnityPhysicsData;
	public FEntityUnityPhysicsData unityPhysicsData = new FEntityUnityPhysicsData();
	// The sprites that follow the entity, and the engine of each.
	public List<FSpriteEngine> spriteEngines = new List<FSpriteEngine>();
	public List<int> spriteIds = new List<int>();
}
