using UnityEngine;

/// <summary>
/// Per-body physics state, with angles in degrees, so convert before using radian-based math.
/// </summary>
public struct ucpBody
{
	public Vector2 p;      // position in physics space
	public Vector2 v;      // velocity in unit/s
	public Vector2 f;      // force in N
	public float a;        // angular position in degree (not in radian!)
	public float w;        // angular velocity in deg/s
	public float t;        // torque in Nm
	public Vector2 rot;    // rotation vector

	public float m;        // mass in Kg
	public float i;        // inertia
	
	/// <summary>
	/// The radius is only meaningful when the shape type is circle.
	/// </summary>
	public int shapeType;  // circle or polygon
	public float radius;   // if circle, then this is the radius
}
