// Stand-in for the Unity engine: Object, GameObject, Component, Transform, Behaviour and MonoBehaviour,
// with the scene's object list, Instantiate copies and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		public string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.m_destroyed;
			bool bNull = ReferenceEquals(b, null) || b.m_destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return (name ?? "") + " (" + GetType().Name + ")"; }

		/// <summary>Destroyed at the end of the current frame, as in Unity.</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			PlayerLoop.ScheduleDestroy(obj, Time.time + t);
		}
		public static void DestroyImmediate(Object obj)
		{
			if (obj != null) obj.DestroyNow();
		}
		internal virtual void DestroyNow() { m_destroyed = true; }

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, null);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null, null);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in GameObject.s_scene.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		/// <summary>Every live GameObject of the running scene (prefab assets are not in it).</summary>
		internal static readonly List<GameObject> s_scene = new List<GameObject>();
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_isAsset;
		bool m_active = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Resources.s_loadingAsset) { }
		internal GameObject(string name, bool isAsset)
		{
			this.name = name;
			m_isAsset = isAsset;
			AddComponentInternal(typeof(Transform));
			if (!isAsset) s_scene.Add(this);
		}

		public Transform transform { get { return (Transform)m_components[0]; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy
		{
			get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		/// <summary>
		/// Only the flag changes here. Unity also sends OnEnable or OnDisable to the object's
		/// scripts when their active state in the hierarchy changes.
		/// </summary>
		public void SetActive(bool value) { m_active = value; }

		public Light light { get { return GetComponent<Light>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		/// <summary>Unity 4's AddComponent by class name: engine types first, then the game's.</summary>
		public Component AddComponent(string className)
		{
			Type t = TypeByName(className);
			if (t == null) { Debug.LogError("AddComponent: no class named " + className); return null; }
			return AddComponent(t);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = AddComponentInternal(type);
			if (!m_isAsset) PlayerLoop.Awaken(c);
			return c;
		}
		internal Component AddComponentInternal(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			c.name = name;
			m_components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : Component
		{
			return m_components.FindAll(c => !c.m_destroyed && c is T).ConvertAll(c => (T)c).ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			CollectInChildren(found, includeInactive);
			return found.ToArray();
		}
		void CollectInChildren<T>(List<T> found, bool includeInactive) where T : Component
		{
			if (!includeInactive && !m_active) return;
			found.AddRange(GetComponents<T>());
			foreach (Transform child in transform.m_children) child.gameObject.CollectInChildren(found, includeInactive);
		}

		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			// Marked first, so the Transform's own DestroyNow does not come back here.
			m_destroyed = true;
			Transform t = transform;
			foreach (Transform child in t.m_children.ToArray()) child.gameObject.DestroyNow();
			foreach (Component c in m_components.ToArray()) c.DestroyNow();
			if (t.m_parent != null) t.m_parent.m_children.Remove(t);
			s_scene.Remove(this);
		}

		static readonly Dictionary<string, Type> s_typesByName = new Dictionary<string, Type>();
		internal static Type TypeByName(string className)
		{
			Type found;
			if (s_typesByName.TryGetValue(className, out found)) return found;
			found = typeof(GameObject).Assembly.GetType("UnityEngine." + className);
			if (found == null)
			{
				// The game's assemblies are those loaded beside this one (a test may load several copies).
				foreach (Assembly a in System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(GameObject).Assembly).Assemblies)
				{
					found = a.GetType(className);
					if (found != null) break;
				}
			}
			s_typesByName[className] = found;
			return found;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		/// <summary>Engine components' own start-up (a particle system that plays on awake).</summary>
		internal virtual void OnEngineAwake() { }
		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			// Destroying a Transform here destroys its whole GameObject. Unity refuses to destroy
			// a Transform component, logs an error and leaves the object in place.
			if (this is Transform && !m_gameObject.m_destroyed) { m_gameObject.DestroyNow(); return; }
			MonoBehaviour mb = this as MonoBehaviour;
			if (mb != null && mb.m_awoken) PlayerLoop.SendMessage(mb, "OnDestroy");
			m_gameObject.m_components.Remove(this);
			m_destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			// Setting this only stores the flag. Unity also calls OnEnable or OnDisable on a
			// MonoBehaviour when the value changes on an active object.
			set { m_enabled = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started;
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			m_coroutines.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
	}

	public class Transform : Component
	{
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 lossyScale
		{
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}
		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = newParent;
			if (newParent != null) newParent.m_children.Add(this);
			// Only position and rotation are restored here. Unity's SetParent with
			// worldPositionStays also adjusts localScale so that the world scale stays the same.
			if (worldPositionStays) { position = pos; rotation = rot; }
		}
		/// <summary>Finds a child by name; a path like "a/b" descends.</summary>
		public Transform FindChild(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				current = current.m_children.Find(t => t.gameObject.name == part);
				if (current == null) return null;
			}
			return current;
		}

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		/// <summary>Rotates in local space, as Unity's default Space.Self.</summary>
		public void Rotate(Vector3 eulerAngles) { m_localRotation = m_localRotation * Quaternion.Euler(eulerAngles); }
		public void Rotate(Vector3 axis, float angle) { m_localRotation = m_localRotation * Quaternion.AngleAxis(angle, axis); }
		/// <summary>Moves along the local axes, as Unity's default Space.Self.</summary>
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
	}
}
