// Stand-in for the Unity engine: input, time and screen fed by the frame loop, PlayerPrefs kept in
// a file and written on Save, logging, the application, WWW downloads (http:// and file://) and the
// WP8 build's serialization hooks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] s_touches = new Touch[0];
		static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		static float s_scroll;
		static bool s_mouseDown, s_mouseUp;
		static Vector3 s_mousePosition;

		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static Vector3 mousePosition { get { return s_mousePosition; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_mouseUp; }
		/// <summary>
		/// Any other axis name reads 0 here. Unity throws an ArgumentException for an axis that is
		/// not set up in its input settings, and it reports real values for defined axes.
		/// </summary>
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? s_scroll : 0f; }
		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }

		/// <summary>The first touch also works the mouse, as Unity does on a touch screen.</summary>
		internal static void SetFrame(Touch[] touches, KeyCode[] keysDown, float scroll)
		{
			s_touches = touches;
			s_keysDown.Clear();
			foreach (KeyCode k in keysDown) s_keysDown.Add(k);
			s_scroll = scroll;
			s_mouseDown = s_mouseUp = false;
			if (touches.Length > 0)
			{
				Touch t = touches[0];
				s_mousePosition = t.position;
				s_mouseDown = t.phase == TouchPhase.Began;
				s_mouseUp = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
			}
		}

		internal static void EndFrame()
		{
			SetFrame(new Touch[0], new KeyCode[0], 0f);
		}
	}

	public static class Time
	{
		static float s_time, s_deltaTime;
		static int s_frameCount;
		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_deltaTime; } }
		/// <summary>
		/// Fixed at 0.02 with no setter. In Unity this value can be set, and 0.02 is only its
		/// default.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		/// <summary>The run's own clock, so that a run is the same each time.</summary>
		public static float realtimeSinceStartup { get { return s_time; } }
		public static int frameCount { get { return s_frameCount; } }
		internal static void Advance(float dt)
		{
			s_frameCount++;
			s_deltaTime = dt;
			s_time += dt;
		}
	}

	public static class Screen
	{
		static int s_width = 800, s_height = 480;
		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
		/// <summary>
		/// The fullscreen argument is ignored, and the new size applies at once. Unity switches the
		/// resolution when the current frame is finished.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_width = width;
			s_height = height;
		}
	}

	/// <summary>Kept in memory, read from PlayerLoop.PlayerPrefsPath on first use and written there on Save.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_prefs;

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (s_prefs != null) return s_prefs;
				s_prefs = new Dictionary<string, object>();
				if (File.Exists(PlayerLoop.PlayerPrefsPath))
				{
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(PlayerLoop.PlayerPrefsPath)))
					{
						foreach (JsonProperty p in doc.RootElement.EnumerateObject())
						{
							JsonElement v = p.Value.GetProperty("v");
							switch (p.Value.GetProperty("t").GetString())
							{
								case "int": s_prefs[p.Name] = v.GetInt32(); break;
								case "float": s_prefs[p.Name] = v.GetSingle(); break;
								default: s_prefs[p.Name] = v.GetString(); break;
							}
						}
					}
				}
				return s_prefs;
			}
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder("{\n");
			bool first = true;
			foreach (KeyValuePair<string, object> p in Prefs)
			{
				string type = p.Value is int ? "int" : p.Value is float ? "float" : "string";
				string value = p.Value is string ? JsonSerializer.Serialize((string)p.Value)
					: p.Value is float ? ((float)p.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : p.Value.ToString();
				sb.Append(first ? "" : ",\n").Append("  ").Append(JsonSerializer.Serialize(p.Key)).Append(": {\"t\": \"").Append(type).Append("\", \"v\": ").Append(value).Append("}");
				first = false;
			}
			File.WriteAllText(PlayerLoop.PlayerPrefsPath, sb.Append("\n}\n").ToString());
		}

		public static void DeleteAll() { Prefs.Clear(); }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
	}

	public static class Debug
	{
		/// <summary>
		/// Always true here. Unity gives true only in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Write("Log", message); }
		public static void LogError(object message) { Write("Error", message); }
		static void Write(string kind, object message)
		{
			string line = kind + ": " + message;
			PlayerLoop.Log.Add(line);
			Console.WriteLine(line);
		}
	}

	public static class Application
	{
		/// <summary>Ends the run after the current frame (see PlayerLoop.QuitRequested).</summary>
		public static void Quit() { PlayerLoop.QuitRequested = true; }
		/// <summary>
		/// Only a log line is written and nothing is opened. Unity opens the address in the
		/// platform's browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	/// <summary>Reads http:// and https:// addresses over the network and file:// addresses from disk.</summary>
	public sealed class WWW
	{
		static readonly HttpClient s_client = new HttpClient();
		readonly Task<byte[]> m_task;
		readonly string m_error;

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("http://") || url.StartsWith("https://")) m_task = s_client.GetByteArrayAsync(url);
			else if (url.StartsWith("file://"))
			{
				string path = Uri.UnescapeDataString(url.Substring("file://".Length));
				m_task = File.Exists(path) ? Task.FromResult(File.ReadAllBytes(path)) : null;
				if (m_task == null) m_error = "Couldn't open file " + path;
			}
			else m_error = "Unsupported URL " + url;
		}

		public string url { get; private set; }
		public bool isDone { get { return m_task == null || m_task.IsCompleted; } }
		public string error
		{
			get
			{
				if (m_error != null) return m_error;
				if (m_task == null || !m_task.IsCompleted) return null;
				return m_task.IsFaulted ? m_task.Exception.GetBaseException().Message : null;
			}
		}
		public byte[] bytes { get { return isDone && error == null ? m_task.Result : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	/// <summary>The WP8 build's serialization hooks: scripts write and read their fields in order.</summary>
	public interface IUnitySerializable { }
}

namespace UnityEngine.Serialization
{
	using System.Collections.Generic;

	public sealed class SerializedStateWriter
	{
		static readonly SerializedStateWriter s_instance = new SerializedStateWriter();
		internal readonly Queue<object> m_values = new Queue<object>();
		public static SerializedStateWriter Instance { get { return s_instance; } }
		public void WriteSingle(float value) { m_values.Enqueue(value); }
	}

	/// <summary>Reads back, in order, what the writer wrote.</summary>
	public sealed class SerializedStateReader
	{
		static readonly SerializedStateReader s_instance = new SerializedStateReader();
		public static SerializedStateReader Instance { get { return s_instance; } }
		public float ReadSingle() { return (float)SerializedStateWriter.Instance.m_values.Dequeue(); }
		public int ReadInt32() { return (int)SerializedStateWriter.Instance.m_values.Dequeue(); }
	}
}
