// Stand-in for the Unity engine: rigid bodies that integrate forces, impulses and velocity each
// physics step, hinge joints that hold a body at its anchor, sphere colliders that answer raycasts,
// and OnTriggerEnter when a trigger box starts to overlap a body's box (flat, in the x/y plane).
// No collisions are detected, and no contact, trigger stay or trigger exit message is sent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		// The trigger and body box pairs that overlapped at the last step.
		static HashSet<KeyValuePair<BoxCollider, BoxCollider>> s_overlapping = new HashSet<KeyValuePair<BoxCollider, BoxCollider>>();

		/// <summary>One physics step: every awake body integrates, then joints hold their bodies, then triggers are tested.</summary>
		internal static void Simulate(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<HingeJoint> joints = new List<HingeJoint>();
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject go in GameObject.s_scene.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_components)
				{
					if (c is Rigidbody) bodies.Add((Rigidbody)c);
					else if (c is HingeJoint) joints.Add((HingeJoint)c);
					else if (c is BoxCollider) boxes.Add((BoxCollider)c);
				}
			}
			foreach (Rigidbody b in bodies) b.Step(dt);
			foreach (HingeJoint j in joints) j.Hold();
			SendTriggerEnters(boxes);
		}

		/// <summary>
		/// Each trigger box against each non-trigger box of another GameObject that has a body: on
		/// the step a pair starts to overlap, the trigger's scripts get OnTriggerEnter(other).
		/// </summary>
		static void SendTriggerEnters(List<BoxCollider> boxes)
		{
			HashSet<KeyValuePair<BoxCollider, BoxCollider>> overlapping = new HashSet<KeyValuePair<BoxCollider, BoxCollider>>();
			foreach (BoxCollider trigger in boxes)
			{
				if (!trigger.isTrigger) continue;
				foreach (BoxCollider other in boxes)
				{
					if (other.isTrigger || other.gameObject == trigger.gameObject || other.rigidbody == null || !Overlap(trigger, other)) continue;
					KeyValuePair<BoxCollider, BoxCollider> pair = new KeyValuePair<BoxCollider, BoxCollider>(trigger, other);
					overlapping.Add(pair);
					if (s_overlapping.Contains(pair)) continue;
					foreach (Component c in trigger.gameObject.m_components.ToArray())
						if (c is MonoBehaviour) PlayerLoop.SendMessage(c, "OnTriggerEnter", other);
				}
			}
			s_overlapping = overlapping;
		}

		/// <summary>Two boxes seen in the x/y plane overlap unless an edge normal of one of them separates them.</summary>
		static bool Overlap(BoxCollider a, BoxCollider b)
		{
			Vector2[] pa = Corners(a), pb = Corners(b);
			foreach (Vector2[] box in new[] { pa, pb })
			{
				for (int i = 0; i < 4; i++)
				{
					Vector2 edge = box[(i + 1) % 4] - box[i];
					Vector2 axis = new Vector2(-edge.y, edge.x);
					if (Max(pa, axis) < Min(pb, axis) || Max(pb, axis) < Min(pa, axis)) return false;
				}
			}
			return true;
		}

		/// <summary>The box's face in the x/y plane, corners in turn, in world space.</summary>
		static Vector2[] Corners(BoxCollider box)
		{
			Vector2[] corners = new Vector2[4];
			for (int i = 0; i < 4; i++)
			{
				corners[i] = box.transform.TransformPoint(new Vector3((i == 1 || i == 2 ? 0.5f : -0.5f) * box.size.x, (i >= 2 ? 0.5f : -0.5f) * box.size.y, 0));
			}
			return corners;
		}

		static float Min(Vector2[] corners, Vector2 axis) { return Math.Min(Math.Min(Vector2.Dot(corners[0], axis), Vector2.Dot(corners[1], axis)), Math.Min(Vector2.Dot(corners[2], axis), Vector2.Dot(corners[3], axis))); }
		static float Max(Vector2[] corners, Vector2 axis) { return -Min(corners, -axis); }
	}

	public sealed class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f;
		public float staticFriction = 0.6f;
		public float bounciness;
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		public float maxAngularVelocity = 7f;
		public CollisionDetectionMode collisionDetectionMode;
		public RigidbodyConstraints constraints;
		Vector3 m_force, m_torque;
		const float AngularDrag = 0.05f;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: m_force += force; break;
				case ForceMode.Acceleration: m_force += force * mass; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}
		/// <summary>A force off the centre of mass also turns the body.</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce(force, mode);
			Vector3 torque = Vector3.Cross(position - this.position, force);
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) m_torque += torque;
			else if (!isKinematic) angularVelocity += torque / mass;
		}

		internal void Step(float dt)
		{
			if (isKinematic) { m_force = m_torque = Vector3.zero; return; }
			velocity += (m_force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			angularVelocity += m_torque / mass * dt;
			angularVelocity *= 1f / (1f + AngularDrag * dt);
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			if ((constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation) angularVelocity = Vector3.zero;
			position = position + velocity * dt;
			float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
			if (angle > 0) rotation = Quaternion.AngleAxis(angle, angularVelocity) * rotation;
			m_force = m_torque = Vector3.zero;
		}
	}

	public struct JointLimits
	{
		public float min { get; set; }
		public float max { get; set; }
	}

	/// <summary>Keeps the body's anchor on the point of the connected body where it was first joined.</summary>
	public sealed class HingeJoint : Component
	{
		public Vector3 anchor;
		public Vector3 axis = Vector3.right;
		public JointLimits limits;
		public bool useLimits;
		Rigidbody m_connectedBody;
		Vector3 m_connectedAnchor;

		public Rigidbody connectedBody
		{
			get { return m_connectedBody; }
			set
			{
				m_connectedBody = value;
				if (value != null) m_connectedAnchor = value.transform.InverseTransformPoint(transform.TransformPoint(anchor));
			}
		}

		internal void Hold()
		{
			Rigidbody body = rigidbody;
			if (body == null || m_connectedBody == null) return;
			Vector3 target = m_connectedBody.transform.TransformPoint(m_connectedAnchor);
			body.position = body.position + (target - transform.TransformPoint(anchor));
			body.velocity = m_connectedBody.velocity;
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public PhysicMaterial material;

		/// <summary>Casts in the collider's local space, where a sphere is simple; only spheres are hit.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float len = d.magnitude;
			if (len < 1e-9f) return false;
			float t;
			Vector3 localNormal;
			if (!LocalRaycast(o, d / len, out t, out localNormal)) return false;
			Vector3 point = transform.TransformPoint(o + d / len * t);
			float worldDistance = (point - ray.origin).magnitude;
			if (worldDistance > distance) return false;
			hitInfo = new RaycastHit { point = point, normal = transform.TransformDirection(localNormal).normalized };
			return true;
		}
		internal virtual bool LocalRaycast(Vector3 o, Vector3 d, out float t, out Vector3 normal)
		{
			t = 0; normal = Vector3.zero;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override bool LocalRaycast(Vector3 o, Vector3 d, out float t, out Vector3 normal)
		{
			float b = Vector3.Dot(o, d), c = o.sqrMagnitude - radius * radius;
			float disc = b * b - c;
			normal = Vector3.zero;
			t = 0;
			if (disc < 0) return false;
			float sq = (float)Math.Sqrt(disc);
			t = -b - sq;
			if (t < 0) return false;
			normal = (o + d * t).normalized;
			return true;
		}
	}
}
