using UnityEngine;

/// <summary>
/// Names the kinds of collision shape.
/// </summary>
public enum ucpShapeType
{
    /// <summary>
    /// Enumerators are numbered consecutively from zero, so inserting or reordering entries shifts
    /// every later value.
    /// </summary>
    CP_CIRCLE_SHAPE = 0,
    CP_SEGMENT_SHAPE,
    CP_POLY_SHAPE,
    /// <summary>
    /// Holds the count of the shape kinds above only while it stays last in the list; new kinds
    /// must go before it.
    /// </summary>
    CP_NUM_SHAPES
};

/// <summary>
/// This struct contains information about a collision.
/// </summary>
public struct ucpCollisionInfo
{
	/// @brief The body ID of the shape we are colliding with.
	public int collidedWithBodyId;
	
	/// @brief The collision normal.				
	public Vector2 normal;
	
	/// @brief The collision velocity.				
	public Vector2 velocity;
};

/// <summary>
/// Spring constants for shapes
/// </summary>
public struct ucpDampedSpring
{
	/// @brief The rest length of the spring.						
	public float restLength;
	
	/// @brief The stiffness of the spring.						
	public float stiffness;
	
	/// @brief The damping of the spring.						
	public float damping;
	
	/// @brief The calculated value of the spring
	public float nMass;
	
	/// @brief The normal of the spring.	
	public Vector2 n;
};

/// <summary>
/// The result type of cpSegmentQuery.
/// </summary>
public struct ucpSegmentQueryResult
{
	/// @brief The time of impact.
	public float t;
	
	/// @brief The normal of the hit.
	public Vector2 n;
	
	/// @brief The body ID of the shape we hit, -1 if none.	
	public int bodyId;
};
