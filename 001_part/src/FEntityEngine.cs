using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fixed table of entities seen by one camera on one layer. An entity has a position, rotation,
/// physical scale and visual data, sprites that follow it, optional logic and touch rectangle,
/// tweens, a GameObject and a Unity physics body. update() moves the entities with bodies to their
/// bodies, runs the logic, then delivers this frame's touches, then the tweens, then moves the
/// GameObjects.
/// </summary>
public class FEntityEngine
{
	/// <summary>Every engine not yet destroyed, for the console player.</summary>
	public static readonly List<FEntityEngine> s_liveEngines = new List<FEntityEngine>();
	// The meshes carry no clip data, so every mesh animation clip plays this long.
	private const float MESH_ANIM_SECONDS = 1f;

	public FEntity[] m_entities;
	public FTweener m_tweener;
	private Camera m_camera;
	private int m_layer;
	private int m_touchFrame = -1;

	public FEntityEngine(int maxEntities, Camera camera, int layer)
	{
		m_entities = new FEntity[maxEntities];
		for (int i = 0; i < maxEntities; i++)
		{
			m_entities[i] = new FEntity();
		}
		m_camera = camera;
		m_layer = layer;
		m_tweener = new FTweener(maxEntities * 4, applyTween);
		s_liveEngines.Add(this);
	}

	public int addEntity(EntityType type)
	{
		return addEntity(type, Vector3.zero);
	}

	/// <summary>Returns the entity id, or -1 when the table is full.</summary>
	public int addEntity(EntityType type, Vector3 position)
	{
		for (int i = 0; i < m_entities.Length; i++)
		{
			if (!m_entities[i].active)
			{
				FEntity entity = new FEntity();
				entity.active = true;
				entity.type = type;
				entity.position = position;
				entity.depth = position.z;
				m_entities[i] = entity;
				return i;
			}
		}
		return -1;
	}

	public void initEntityLogic(int entityId, IEntityLogic logic)
	{
		m_entities[entityId].logic = logic;
		logic.init();
	}

	/// <summary>Frees the id with the entity's sprites, tweens and GameObject; the logic is not called.</summary>
	public void removeEntity(int entityId)
	{
		if (entityId < 0 || !m_entities[entityId].active)
		{
			return;
		}
		FEntity entity = m_entities[entityId];
		removeAllEntitySprites(entityId);
		m_tweener.removeTweens(entityId);
		if (entity.visualData.hasGameObject)
		{
			Object.Destroy(entity.visualData.m_gameObject);
		}
		entity.active = false;
		entity.logic = null;
	}

	// ------------------------------------------------------------------ sprites

	/// <summary>A new sprite following the entity, at that offset from it.</summary>
	public int createEntitySprite(int entityId, FSpriteEngine spriteEngine, Vector3 position, FFrame frame)
	{
		int spriteId = spriteEngine.addSprite(position, frame);
		if (spriteId >= 0)
		{
			attachSprite(m_entities[entityId], spriteId, spriteEngine);
		}
		return spriteId;
	}

	/// <summary>
	/// The sprite follows the entity from now on, at its current offset from it. Sprites always
	/// follow the entity's current scale, so the flag changes nothing.
	/// </summary>
	public void addEntitySprite(int entityId, int spriteId, FSpriteEngine spriteEngine, bool flag = false)
	{
		FEntity entity = m_entities[entityId];
		FSprite sprite = spriteEngine.m_sprites[spriteId];
		if (sprite.entity == entity)
		{
			return;
		}
		sprite.position = spriteEngine.currentGlobalPos(spriteId) - new Vector3(entity.position.x, entity.position.y, entity.depth);
		attachSprite(entity, spriteId, spriteEngine);
	}

	private void attachSprite(FEntity entity, int spriteId, FSpriteEngine spriteEngine)
	{
		spriteEngine.m_sprites[spriteId].entity = entity;
		entity.spriteEngines.Add(spriteEngine);
		entity.spriteIds.Add(spriteId);
	}

	public void removeAllEntitySprites(int entityId)
	{
		FEntity entity = m_entities[entityId];
		for (int i = 0; i < entity.spriteIds.Count; i++)
		{
			FSprite sprite = entity.spriteEngines[i].m_sprites[entity.spriteIds[i]];
			// The sprite may have gone already (its engine cleared), and its slot reused.
			if (sprite != null && sprite.entity == entity)
			{
				entity.spriteEngines[i].removeSprite(entity.spriteIds[i]);
			}
		}
		entity.spriteEngines.Clear();
		entity.spriteIds.Clear();
	}

	// ------------------------------------------------------------------ tweens

	/// <summary>Returns the tween id in m_tweener, or -1. Scale and alpha tweens use the x component.</summary>
	public int addEntityTween(int entityId, TweenProperty property, TweenStyle style, Vector3 from, Vector3 to, float duration, float delay = 0)
	{
		return m_tweener.addTween(entityId, property, style, from, to, duration, delay);
	}

	public void removeEntityTweens(int entityId)
	{
		m_tweener.removeTweens(entityId);
	}

	public void removeEntityTweensWithProperty(int entityId, TweenProperty property)
	{
		m_tweener.removeTweens(entityId, property);
	}

	private void applyTween(int entityId, TweenProperty property, Vector3 value)
	{
		FEntity entity = m_entities[entityId];
		switch (property)
		{
			case TweenProperty.position:
				entity.position = value;
				entity.depth = value.z;
				break;
			case TweenProperty.scale:
				entity.visualData.scale = value.x;
				break;
			case TweenProperty.local_rot:
				entity.rotation = value;
				break;
			case TweenProperty.alpha:
				entity.visualData.color.a = value.x;
				break;
		}
	}

	// ------------------------------------------------------------------ placement and look

	public Vector3 getEntityPosition(int entityId)
	{
		FEntity entity = m_entities[entityId];
		return new Vector3(entity.position.x, entity.position.y, entity.depth);
	}

	public void setEntityPosition(int entityId, Vector3 position)
	{
		m_entities[entityId].position = position;
		m_entities[entityId].depth = position.z;
	}

	public void moveEntity(int entityId, Vector2 delta)
	{
		m_entities[entityId].position += delta;
	}

	/// <summary>Distance in the plane, depth left out.</summary>
	public float getDistanceBetweenEntities(int entityId1, int entityId2)
	{
		return Vector2.Distance(m_entities[entityId1].position, m_entities[entityId2].position);
	}

	public void rotateEntity(int entityId, Vector3 rotation)
	{
		m_entities[entityId].rotation += rotation;
	}

	public void setEntityRotation(int entityId, Vector3 rotation)
	{
		m_entities[entityId].rotation = rotation;
	}

	public void setEntityAlpha(int entityId, float alpha)
	{
		m_entities[entityId].visualData.color.a = alpha;
	}

	/// <summary>Tints the entity's sprites; without includeAlpha the entity keeps its alpha.</summary>
	public void setEntityColor(int entityId, Color color, bool includeAlpha = true)
	{
		FEntityVisualData visual = m_entities[entityId].visualData;
		visual.color = new Color(color.r, color.g, color.b, includeAlpha ? color.a : visual.color.a);
	}

	/// <summary>Among entities under a touch, the higher order gets it first.</summary>
	public void setEntityOrder(int entityId, float order)
	{
		m_entities[entityId].order = order;
	}

	/// <summary>Sizes the sprites, their offsets and the touch rectangle.</summary>
	public void setEntityPhysicalScale(int entityId, float scale)
	{
		m_entities[entityId].scale = scale;
	}

	/// <summary>Sizes what is seen only; 0 hides the entity and stops its touches.</summary>
	public void setEntityVisualScale(int entityId, float scale)
	{
		m_entities[entityId].visualData.scale = scale;
	}

	// ------------------------------------------------------------------ touches

	/// <summary>
	/// The touch rectangle, centred on the entity and scaled by its physical scale. A blocking
	/// rectangle keeps the touches it takes from the entities ordered below it.
	/// </summary>
	public void setEntityTouchRect(int entityId, Vector2 dimensions, bool blocking = false)
	{
		FEntity entity = m_entities[entityId];
		entity.hasTouchData = true;
		entity.touchData.dimensions = dimensions;
		entity.touchData.blocking = blocking;
	}

	/// <summary>The entity's touch rectangle in screen pixels, through the camera, within its viewport.</summary>
	private Rect getTouchRect(FEntity entity)
	{
		Vector2 half = entity.touchData.dimensions * (entity.scale * 0.5f);
		Vector3 a = m_camera.WorldToScreenPoint(new Vector3(entity.position.x - half.x, entity.position.y - half.y, entity.depth));
		Vector3 b = m_camera.WorldToScreenPoint(new Vector3(entity.position.x + half.x, entity.position.y + half.y, entity.depth));
		Rect view = m_camera.pixelRect;
		float xMin = Mathf.Max(Mathf.Min(a.x, b.x), view.xMin);
		float yMin = Mathf.Max(Mathf.Min(a.y, b.y), view.yMin);
		float xMax = Mathf.Min(Mathf.Max(a.x, b.x), view.xMax);
		float yMax = Mathf.Min(Mathf.Max(a.y, b.y), view.yMax);
		return new Rect(xMin, yMin, Mathf.Max(0f, xMax - xMin), Mathf.Max(0f, yMax - yMin));
	}

	private bool canBeTouched(FEntity entity)
	{
		return entity.active && entity.hasTouchData && entity.visualData.scale != 0f;
	}

	/// <summary>The entities under the point, highest order first, up to the first blocking one.</summary>
	private List<int> getEntitiesUnder(Vector2 point)
	{
		List<int> hits = new List<int>();
		for (int i = 0; i < m_entities.Length; i++)
		{
			if (canBeTouched(m_entities[i]) && getTouchRect(m_entities[i]).Contains(point))
			{
				hits.Add(i);
			}
		}
		// Equal orders: the later entity is on top.
		hits.Sort((p, q) => m_entities[p].order != m_entities[q].order ? m_entities[q].order.CompareTo(m_entities[p].order) : q.CompareTo(p));
		for (int i = 0; i < hits.Count; i++)
		{
			if (m_entities[hits[i]].touchData.blocking)
			{
				hits.RemoveRange(i + 1, hits.Count - i - 1);
				break;
			}
		}
		return hits;
	}

	/// <summary>
	/// Press goes to every entity under a new touch, which then holds that finger: it gets rollOut
	/// and rollIn as the finger leaves and comes back, and on the end release inside or
	/// releaseOutside. An entity the finger did not press ends under it with release, not started
	/// inside. Touches are delivered once per frame, and only while input is available.
	/// </summary>
	private void deliverTouches()
	{
		if (m_touchFrame == FTouchManager.s_frame)
		{
			return;
		}
		m_touchFrame = FTouchManager.s_frame;
		Touch[] touches = FTouchManager.m_touches;
		for (int t = 0; t < touches.Length; t++)
		{
			// flushTouches from a handler drops the rest of the frame's touches.
			if (FTouchManager.m_touches != touches)
			{
				return;
			}
			Vector2 point = touches[t].position;
			int finger = touches[t].fingerId;
			TouchPhase phase = touches[t].phase;
			if (phase == TouchPhase.Began)
			{
				foreach (int id in getEntitiesUnder(point))
				{
					FEntity entity = m_entities[id];
					if (entity.logic != null && entity.active)
					{
						entity.touchData.fingerId = finger;
						entity.touchData.contactStartedInside = true;
						entity.touchData.inside = true;
						entity.logic.handleTouch(TouchEventType.press, true, t);
					}
				}
				continue;
			}
			bool ended = phase == TouchPhase.Ended || phase == TouchPhase.Canceled;
			List<int> holders = new List<int>();
			for (int i = 0; i < m_entities.Length; i++)
			{
				FEntity entity = m_entities[i];
				if (!entity.active || entity.logic == null || !entity.touchData.contactStartedInside || entity.touchData.fingerId != finger)
				{
					continue;
				}
				holders.Add(i);
				bool inside = canBeTouched(entity) && getTouchRect(entity).Contains(point);
				if (ended)
				{
					entity.touchData.contactStartedInside = false;
					entity.touchData.fingerId = -1;
					entity.logic.handleTouch(inside && phase == TouchPhase.Ended ? TouchEventType.release : TouchEventType.releaseOutside, true, t);
				}
				else if (inside != entity.touchData.inside)
				{
					entity.touchData.inside = inside;
					entity.logic.handleTouch(inside ? TouchEventType.rollIn : TouchEventType.rollOut, true, t);
				}
			}
			if (phase == TouchPhase.Ended)
			{
				foreach (int id in getEntitiesUnder(point))
				{
					if (!holders.Contains(id) && m_entities[id].logic != null && m_entities[id].active)
					{
						m_entities[id].logic.handleTouch(TouchEventType.release, false, t);
					}
				}
			}
		}
	}

	/// <summary>For the console player: the screen rectangle of each entity that can take touches, named by its first sprite's frame (else its type).</summary>
	public void collectTouchRects(List<KeyValuePair<string, Rect>> into)
	{
		for (int i = 0; i < m_entities.Length; i++)
		{
			FEntity entity = m_entities[i];
			if (entity.logic != null && canBeTouched(entity))
			{
				Rect rect = getTouchRect(entity);
				if (rect.width > 0f && rect.height > 0f)
				{
					FFrame frame = entity.spriteIds.Count > 0 ? entity.spriteEngines[0].m_sprites[entity.spriteIds[0]].frame : null;
					into.Add(new KeyValuePair<string, Rect>(frame != null && frame.name != null ? frame.name : entity.type.ToString(), rect));
				}
			}
		}
	}

	// ------------------------------------------------------------------ GameObjects

	public GameObject createEntityGameObject(int entityId, GameObject prefab, float scale, bool flag)
	{
		return createEntityGameObject(entityId, prefab, scale, null, flag);
	}

	/// <summary>
	/// The entity's GameObject: a copy of the prefab, or an empty one. It follows the entity's
	/// position, rotation and scale (times its own scale and this one). The flag is not used.
	/// </summary>
	public GameObject createEntityGameObject(int entityId, GameObject prefab, float scale, string name = null, bool flag = false)
	{
		GameObject gameObject = newGameObject(prefab, name);
		attachGameObject(entityId, gameObject, scale);
		return gameObject;
	}

	private static GameObject newGameObject(GameObject prefab, string name)
	{
		GameObject gameObject = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject("Entity");
		if (name != null)
		{
			gameObject.name = name;
		}
		return gameObject;
	}

	internal void attachGameObject(int entityId, GameObject gameObject, float scale)
	{
		FEntityVisualData visual = m_entities[entityId].visualData;
		visual.hasGameObject = true;
		visual.m_gameObject = gameObject;
		visual.m_transform = gameObject.transform;
		visual.m_gameObjectScale = gameObject.transform.localScale * scale;
		gameObject.layer = m_layer;
		writeTransform(m_entities[entityId], true);
	}

	/// <summary>A copy of the prefab (or an empty GameObject) under the entity's GameObject.</summary>
	public GameObject addChildGameObject(int entityId, GameObject prefab, Vector3 localPosition, string name)
	{
		GameObject child = newGameObject(prefab, name);
		child.transform.SetParent(m_entities[entityId].visualData.m_transform, false);
		child.transform.localPosition = localPosition;
		return child;
	}

	/// <summary>Writes the entity's position, rotation and scale that changed since the last write (all with force).</summary>
	private void writeTransform(FEntity entity, bool force)
	{
		FEntityVisualData visual = entity.visualData;
		Vector3 position = new Vector3(entity.position.x, entity.position.y, entity.depth);
		Vector3 scale = visual.m_gameObjectScale * (entity.scale * visual.scale);
		if (force || position != visual.m_writtenPosition)
		{
			visual.m_transform.position = position;
			visual.m_writtenPosition = position;
		}
		if (force || entity.rotation != visual.m_writtenRotation)
		{
			visual.m_transform.rotation = Quaternion.Euler(entity.rotation);
			visual.m_writtenRotation = entity.rotation;
		}
		if (force || scale != visual.m_writtenScale)
		{
			visual.m_transform.localScale = scale;
			visual.m_writtenScale = scale;
		}
	}

	/// <summary>The entity takes the place and turn of its physics body.</summary>
	private void readBody(FEntity entity)
	{
		Rigidbody body = entity.unityPhysicsData.m_rigidBody;
		Vector3 position = body.position;
		entity.position = position;
		entity.depth = position.z;
		entity.rotation = body.rotation.eulerAngles;
		entity.visualData.m_writtenPosition = position;
		entity.visualData.m_writtenRotation = entity.rotation;
	}

	/// <summary>The mesh whose clips the entity plays; without one no clip plays.</summary>
	public void addMeshAnimationController(int entityId, GameObject mesh)
	{
		m_entities[entityId].visualData.m_animMesh = mesh;
	}

	public void playMeshAnimation(int entityId, string clip)
	{
		startMeshAnimation(m_entities[entityId].visualData, clip, null);
	}

	/// <summary>Plays the transition clip, then the clip.</summary>
	public void playMeshAnimation(int entityId, string clip, string transitionClip)
	{
		startMeshAnimation(m_entities[entityId].visualData, transitionClip, clip);
	}

	private void startMeshAnimation(FEntityVisualData visual, string clip, string nextClip)
	{
		if (visual.m_animMesh != null)
		{
			visual.m_animClip = clip;
			visual.m_nextAnimClip = nextClip;
			visual.m_animStart = Time.time;
		}
	}

	public bool isMeshAnimPlaying(int entityId)
	{
		FEntityVisualData visual = m_entities[entityId].visualData;
		return visual.m_animClip != null && Time.time < visual.m_animStart + MESH_ANIM_SECONDS;
	}

	/// <summary>The clip playing, or the last one played.</summary>
	public string getMeshAnimCurrentClip(int entityId)
	{
		return m_entities[entityId].visualData.m_animClip;
	}

	private void stepMeshAnimation(FEntityVisualData visual)
	{
		if (visual.m_nextAnimClip != null && Time.time >= visual.m_animStart + MESH_ANIM_SECONDS)
		{
			visual.m_animClip = visual.m_nextAnimClip;
			visual.m_nextAnimClip = null;
			visual.m_animStart += MESH_ANIM_SECONDS;
		}
	}

	// ------------------------------------------------------------------ Unity physics

	/// <summary>
	/// Puts a Rigidbody on the entity's GameObject (made if it has none) and returns that
	/// GameObject. A flat body keeps its depth and turns only about z.
	/// </summary>
	public GameObject addEntityUnityPhysicsBody(int entityId, bool flat, bool useGravity, bool isKinematic, float mass)
	{
		FEntity entity = m_entities[entityId];
		if (!entity.visualData.hasGameObject)
		{
			attachGameObject(entityId, new GameObject(entity.type.ToString()), 1f);
		}
		GameObject gameObject = entity.visualData.m_gameObject;
		Rigidbody body = gameObject.AddComponent<Rigidbody>();
		body.mass = mass;
		body.useGravity = useGravity;
		body.isKinematic = isKinematic;
		if (flat)
		{
			body.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		}
		entity.hasUnityPhysicsData = true;
		entity.unityPhysicsData.m_rigidBody = body;
		entity.unityPhysicsData.physicsObject = gameObject;
		return gameObject;
	}

	public BoxCollider unityPhysicsAddBoxCollider(int entityId, Vector3 size, PhysicMaterial material, bool isTrigger = false)
	{
		BoxCollider collider = m_entities[entityId].unityPhysicsData.physicsObject.AddComponent<BoxCollider>();
		collider.size = size;
		collider.material = material;
		collider.isTrigger = isTrigger;
		return collider;
	}

	/// <summary>Adds the script of that class name to the body's GameObject, for its collision messages.</summary>
	public Component unityPhysicsAddCollisionHandler(int entityId, string componentName)
	{
		return m_entities[entityId].unityPhysicsData.physicsObject.AddComponent(componentName);
	}

	public void unityPhysicsAddForce(int entityId, Vector3 force)
	{
		m_entities[entityId].unityPhysicsData.m_rigidBody.AddForce(force);
	}

	/// <summary>The force acts at that offset from the body's centre.</summary>
	public void unityPhysicsAddForce(int entityId, Vector3 force, Vector3 position, ForceMode mode)
	{
		Rigidbody body = m_entities[entityId].unityPhysicsData.m_rigidBody;
		body.AddForceAtPosition(force, body.position + position, mode);
	}

	/// <summary>Hinges the body to another entity's body, or to the world for a negative id.</summary>
	public HingeJoint unityPhysicsAddHingeJoint(int entityId, int connectedEntityId, Vector3 anchor, Vector3 axis, JointLimits limits)
	{
		HingeJoint joint = m_entities[entityId].unityPhysicsData.physicsObject.AddComponent<HingeJoint>();
		joint.anchor = anchor;
		joint.axis = axis;
		joint.limits = limits;
		joint.useLimits = true;
		if (connectedEntityId >= 0)
		{
			joint.connectedBody = m_entities[connectedEntityId].unityPhysicsData.m_rigidBody;
		}
		return joint;
	}

	public void unityPhysicsResetVelocity(int entityId)
	{
		Rigidbody body = m_entities[entityId].unityPhysicsData.m_rigidBody;
		body.velocity = Vector3.zero;
		body.angularVelocity = Vector3.zero;
	}

	public void unityPhysicsSetBodyRotation(int entityId, Vector3 rotation)
	{
		m_entities[entityId].unityPhysicsData.m_rigidBody.rotation = Quaternion.Euler(rotation);
		m_entities[entityId].rotation = rotation;
	}

	public void unityPhysicsSetCollisionMode(int entityId, CollisionDetectionMode mode)
	{
		m_entities[entityId].unityPhysicsData.m_rigidBody.collisionDetectionMode = mode;
	}

	/// <summary>The body's colliders get their own material with that friction.</summary>
	public void unityPhysicsSetFriction(int entityId, float friction)
	{
		foreach (Collider collider in m_entities[entityId].unityPhysicsData.physicsObject.GetComponents<Collider>())
		{
			PhysicMaterial material = new PhysicMaterial();
			material.bounciness = collider.material != null ? collider.material.bounciness : 0f;
			material.dynamicFriction = friction;
			material.staticFriction = friction;
			collider.material = material;
		}
	}

	// ------------------------------------------------------------------ running

	public void update()
	{
		for (int i = 0; i < m_entities.Length; i++)
		{
			FEntity entity = m_entities[i];
			if (entity.active && entity.hasUnityPhysicsData)
			{
				writeTransform(entity, false);
				readBody(entity);
			}
		}
		for (int i = 0; i < m_entities.Length; i++)
		{
			if (m_entities[i].active && m_entities[i].logic != null)
			{
				m_entities[i].logic.update();
			}
		}
		deliverTouches();
		m_tweener.update();
		for (int i = 0; i < m_entities.Length; i++)
		{
			FEntity entity = m_entities[i];
			if (entity.active && entity.visualData.hasGameObject)
			{
				stepMeshAnimation(entity.visualData);
				writeTransform(entity, false);
			}
		}
	}

	/// <summary>Frees every entity with its sprites and GameObject; the logic is not called.</summary>
	public void destroy()
	{
		for (int i = 0; i < m_entities.Length; i++)
		{
			removeEntity(i);
		}
		m_tweener.clear();
		s_liveEngines.Remove(this);
	}
}
