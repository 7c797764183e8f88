// Stand-in for the Unity engine: cameras (projection maths), lights, materials, shaders, textures,
// text assets, renderers, particle systems, sound clips and immediate-mode GUI. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum LightType { Spot, Directional, Point }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		/// <summary>Normalized viewport rectangle.</summary>
		public Rect rect = new Rect(0, 0, 1, 1);
		float m_aspect = -1f;

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect
		{
			get { return m_aspect > 0 ? m_aspect : pixelWidth / pixelHeight; }
			set { m_aspect = value; }
		}

		/// <summary>Half the view's height at a distance z in front of the camera.</summary>
		float HalfHeight(float z)
		{
			return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(local.z);
			if (Math.Abs(h) < 1e-6f) h = 1e-6f;
			return new Vector3(0.5f + local.x / (2f * h * aspect), 0.5f + local.y / (2f * h), local.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 ViewportToScreenPoint(Vector3 v)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s)
		{
			Rect r = pixelRect;
			return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
	}

	public sealed class Light : Behaviour
	{
		public float range = 10f;
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f;
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			Shader s;
			if (name == null) return null;
			// An unknown shader name makes and caches a new Shader here, so Find never returns
			// null for a non-null name. Unity returns null when no shader has that name.
			if (!s_shaders.TryGetValue(name, out s)) s_shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();
		public Shader shader { get; set; }
		Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			foreach (KeyValuePair<string, object> p in source.m_properties) m_properties[p.Key] = p.Value;
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string propertyName, Color color) { m_properties[propertyName] = color; }
		public Color GetColor(string propertyName) { object v; return m_properties.TryGetValue(propertyName, out v) ? (Color)v : Color.white; }
		public void SetFloat(string propertyName, float value) { m_properties[propertyName] = value; }
		public void SetTexture(string propertyName, Texture texture) { m_properties[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { object v; return m_properties.TryGetValue(propertyName, out v) ? (Texture)v : null; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>Takes the size from a PNG header; the pixels are not kept.</summary>
		public bool LoadImage(byte[] data)
		{
			// Only a PNG header is accepted here. Unity's LoadImage also decodes JPG data and
			// fills the texture's pixels.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public class TextAsset : Object
	{
		readonly string m_text;
		TextAsset() { }
		public TextAsset(string text) { m_text = text; }
		public string text { get { return m_text; } }
	}

	public sealed class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[0];
		/// <summary>
		/// The getter hands back the shared material itself, so changes reach every renderer
		/// holding it. Unity's Renderer.material makes a copy of the shared material on first
		/// access.
		/// </summary>
		public Material material
		{
			get { return materials.Length > 0 ? materials[0] : null; }
			set { materials = new[] { value }; }
		}
		public Material sharedMaterial { get { return material; } set { material = value; } }
	}

	public class MeshRenderer : Renderer { }

	/// <summary>Keeps only whether the effect is playing, from its awakening or Play: for its duration, or until stopped if it loops.</summary>
	public sealed class ParticleSystem : Component
	{
		public float duration = 5f;
		public bool loop = true;
		public bool enableEmission = true;
		float m_startTime = -1f;
		bool m_stopped = true;

		public bool isPlaying
		{
			get { return !m_stopped && (loop || Time.time < m_startTime + duration); }
		}
		public void Play() { m_startTime = Time.time; m_stopped = false; }
		public void Stop() { m_stopped = true; }
		internal override void OnEngineAwake()
		{
			if (m_startTime < 0) Play();
		}
	}

	public sealed class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public sealed class GUIStyle
	{
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public GUIStyleState normal { get; set; }
		public GUIStyle() { normal = new GUIStyleState(); }
	}

	/// <summary>Immediate-mode drawing: nothing is drawn by the stand-in.</summary>
	public static class GUI
	{
		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}
}
