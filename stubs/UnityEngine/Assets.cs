// Stand-in for the Unity engine: Resources.Load reads the project's Resources folder (prefabs and
// assets as JSON text, images, text and sounds), and Instantiate copies objects the way Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	/// <summary>
	/// Resources.Load(path) finds, in the Resources folder, the file whose name without extension is
	/// the path. ".prefab": a GameObject as JSON {"name", "position", "rotation" (euler), "scale",
	/// "active", "layer", "components": [{"type": "ClassName", field: value...}], "children": [...]}.
	/// ".asset": any other engine object as JSON {"type": "Material", field or property: value...}.
	/// Values follow the field's type: numbers, strings, enum names, [x, y(, z(, w))] for vectors and
	/// colours, arrays for lists, objects for serializable classes, and a Resources path for a
	/// reference to another asset (a shader by its name). ".png": a texture of the image's size.
	/// ".txt": a TextAsset. ".wav": an AudioClip (length from its header).
	/// </summary>
	public static class Resources
	{
		internal static bool s_loadingAsset;
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		/// <summary>
		/// Only files with these five extensions are found, tried in this order when names clash;
		/// Unity also loads other imported formats, such as .jpg images or .ogg and .mp3 audio, by
		/// the same extensionless path.
		/// </summary>
		static readonly string[] s_order = { ".prefab", ".asset", ".png", ".txt", ".wav" };

		public static Object Load(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			Object cached;
			if (s_cache.TryGetValue(path, out cached) && cached != null) return cached;
			string file = FindFile(path);
			if (file == null) return null;
			bool wasLoading = s_loadingAsset;
			s_loadingAsset = true;
			try
			{
				Object asset = LoadFile(file);
				if (asset != null)
				{
					if (asset.name == null) asset.name = Path.GetFileName(path);
					s_cache[path] = asset;
				}
				return asset;
			}
			finally { s_loadingAsset = wasLoading; }
		}

		/// <summary>
		/// Unloads nothing and hands back a new AsyncOperation; Unity frees the assets that nothing
		/// references any more.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		static string FindFile(string path)
		{
			string dir = Path.Combine(PlayerLoop.ResourcesPath, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string wanted = Path.GetFileName(path);
			foreach (string ext in s_order)
			{
				string candidate = Path.Combine(dir, wanted + ext);
				if (File.Exists(candidate)) return candidate;
			}
			return null;
		}

		static Object LoadFile(string file)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			switch (ext)
			{
				case ".prefab":
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
						return BuildGameObject(doc.RootElement, null);
				case ".asset":
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
					{
						Type t = GameObject.TypeByName(doc.RootElement.GetProperty("type").GetString());
						Object asset = (Object)Activator.CreateInstance(t, true);
						Serialized.Apply(asset, doc.RootElement);
						return asset;
					}
				case ".png":
					Texture2D tex = new Texture2D(2, 2);
					tex.LoadImage(File.ReadAllBytes(file));
					return tex;
				case ".wav":
					// Only WAV files load as clips here, and a clip gets just a length: data size
					// over the header's byte rate, e.g. 176400 bytes at 44100 bytes a second gives
					// 4 seconds, or 0 when the header or data chunk is not found; a Unity
					// AudioClip also carries its samples.
					return new AudioClip { length = WavLength(File.ReadAllBytes(file)) };
				default:
					return new TextAsset(File.ReadAllText(file));
			}
		}

		/// <summary>A WAV file's play time: its data chunk's size over the header's bytes per second.</summary>
		static float WavLength(byte[] b)
		{
			if (b.Length < 44 || b[0] != 'R' || b[8] != 'W') return 0f;
			int byteRate = BitConverter.ToInt32(b, 28);
			for (int i = 12; i + 8 <= b.Length && byteRate > 0; i += 8 + BitConverter.ToInt32(b, i + 4))
				if (b[i] == 'd' && b[i + 1] == 'a' && b[i + 2] == 't' && b[i + 3] == 'a') return BitConverter.ToInt32(b, i + 4) / (float)byteRate;
			return 0f;
		}

		static GameObject BuildGameObject(JsonElement e, Transform parent)
		{
			GameObject go = new GameObject(Serialized.Str(e, "name") ?? "GameObject", true);
			if (parent != null) go.transform.SetParent(parent, false);
			JsonElement v;
			if (e.TryGetProperty("position", out v)) go.transform.localPosition = (Vector3)Serialized.Convert(v, typeof(Vector3));
			if (e.TryGetProperty("rotation", out v)) go.transform.localRotation = Quaternion.Euler((Vector3)Serialized.Convert(v, typeof(Vector3)));
			if (e.TryGetProperty("scale", out v)) go.transform.localScale = (Vector3)Serialized.Convert(v, typeof(Vector3));
			if (e.TryGetProperty("active", out v)) go.SetActive(v.GetBoolean());
			if (e.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
			if (e.TryGetProperty("components", out v))
			{
				foreach (JsonElement c in v.EnumerateArray())
				{
					Type t = GameObject.TypeByName(c.GetProperty("type").GetString());
					if (t == null) { Debug.LogError("Resources: no component class " + c.GetProperty("type").GetString()); continue; }
					Component comp = t == typeof(Transform) ? go.transform : go.AddComponentInternal(t);
					Serialized.Apply(comp, c);
				}
			}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement child in v.EnumerateArray()) BuildGameObject(child, go.transform);
			return go;
		}
	}

	/// <summary>Unity's serialization rules: which fields are kept, and how values are read and copied.</summary>
	static class Serialized
	{
		const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static string Str(JsonElement e, string key)
		{
			JsonElement v;
			return e.TryGetProperty(key, out v) ? v.GetString() : null;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		static FieldInfo FindField(Type t, string name)
		{
			for (; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Instance);
				if (f != null) return f;
			}
			return null;
		}

		/// <summary>Sets the fields (or writable properties) named in the JSON object.</summary>
		internal static void Apply(object target, JsonElement obj)
		{
			foreach (JsonProperty p in obj.EnumerateObject())
			{
				if (p.Name == "type") continue;
				FieldInfo f = FindField(target.GetType(), p.Name);
				if (f != null) { f.SetValue(target, Convert(p.Value, f.FieldType)); continue; }
				PropertyInfo prop = target.GetType().GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (prop != null && prop.CanWrite) prop.SetValue(target, Convert(p.Value, prop.PropertyType));
				else Debug.LogError("Resources: " + target.GetType().Name + " has no field " + p.Name);
			}
		}

		internal static object Convert(JsonElement v, Type t)
		{
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t == typeof(bool)) return v.GetBoolean();
			if (t == typeof(int)) return v.GetInt32();
			if (t == typeof(long)) return v.GetInt64();
			if (t == typeof(float)) return v.GetSingle();
			if (t == typeof(double)) return v.GetDouble();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt32());
			if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color) || t == typeof(Rect))
			{
				float[] n = new float[4];
				int i = 0;
				foreach (JsonElement x in v.EnumerateArray()) n[i++] = x.GetSingle();
				if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
				if (t == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
				if (t == typeof(Rect)) return new Rect(n[0], n[1], n[2], n[3]);
				return new Color(n[0], n[1], n[2], i > 3 ? n[3] : 1f);
			}
			if (t == typeof(Shader)) return Shader.Find(v.GetString());
			if (typeof(Object).IsAssignableFrom(t))
			{
				Object asset = Resources.Load(v.GetString());
				if (typeof(Component).IsAssignableFrom(t) && asset is GameObject) return ((GameObject)asset).GetComponent(t);
				if (asset != null && !t.IsInstanceOfType(asset)) { Debug.LogError("Resources: " + v.GetString() + " is not a " + t.Name); return null; }
				return asset;
			}
			if (t.IsArray)
			{
				List<object> items = new List<object>();
				foreach (JsonElement x in v.EnumerateArray()) items.Add(Convert(x, t.GetElementType()));
				Array a = Array.CreateInstance(t.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement x in v.EnumerateArray()) list.Add(Convert(x, t.GetGenericArguments()[0]));
				return list;
			}
			object o = Activator.CreateInstance(t, true);
			Apply(o, v);
			return o;
		}

		/// <summary>
		/// Copies the serialized fields of a script (every field of an engine component), making new
		/// copies of serializable classes and lists, and pointing references into the copied hierarchy
		/// at their copies.
		/// </summary>
		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool allFields)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Instance))
				{
					if (f.IsStatic || f.IsInitOnly || !(allFields || IsSerialized(f))) continue;
					bool keep;
					object value = CopyValue(f.GetValue(src), map, allFields, out keep);
					if (keep) f.SetValue(dst, value);
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, bool shallow, out bool keep)
		{
			keep = true;
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v.GetType().IsValueType) return v;
			Object o = v as Object;
			if (o != null) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
			if (shallow) return v;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) { bool k; a.SetValue(CopyValue(a.GetValue(i), map, false, out k), i); }
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in (IList)v) { bool k; list.Add(CopyValue(item, map, false, out k)); }
				return list;
			}
			if (v.GetType().IsSerializable && !(v is Delegate))
			{
				object copy = Activator.CreateInstance(v.GetType(), true);
				CopyFields(v, copy, map, false);
				return copy;
			}
			keep = false;
			return null;
		}
	}

	static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject srcGo = original as GameObject ?? (comp != null ? comp.gameObject : null);
			if (srcGo == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				Serialized.CopyFields(original, copy, new Dictionary<Object, Object>(), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneHierarchy(srcGo, null, map);
			root.name = srcGo.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					Serialized.CopyFields(pair.Key, pair.Value, map, pair.Key.GetType().Namespace == "UnityEngine");
			}
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			foreach (Component c in root.GetComponentsInChildren<Component>(true)) PlayerLoop.Awaken(c);
			return comp != null ? map[comp] : root;
		}

		static GameObject CloneHierarchy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name, false);
			dst.layer = src.layer;
			dst.SetActive(src.activeSelf);
			map[src] = dst;
			map[src.transform] = dst.transform;
			if (parent != null) dst.transform.SetParent(parent, false);
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components)
				if (!(c is Transform)) map[c] = dst.AddComponentInternal(c.GetType());
			foreach (Transform child in src.transform.m_children) CloneHierarchy(child.gameObject, dst.transform, map);
			return dst;
		}
	}
}
