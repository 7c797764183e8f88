using UnityEngine;

/// <summary>
/// An entity's Unity physics body: the Rigidbody and the GameObject carrying it (the entity's own
/// GameObject). The entity's position and rotation follow the body.
/// </summary>
public class FEntityUnityPhysicsData
{
	public Rigidbody m_rigidBody;
	public GameObject physicsObject;
}
