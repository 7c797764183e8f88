// Stand-in for the Unity engine: the frame loop that the Unity player runs. It is not a Unity API:
// the console player and the tests drive it (input for the frame, then RunFrame), and it calls the
// scripts' Awake, Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI and OnDestroy in Unity's order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		/// <summary>Where PlayerPrefs are kept.</summary>
		public static string PlayerPrefsPath = "PlayerPrefs.json";
		/// <summary>The folder Resources.Load reads: the 001_part/Resources this was built from.</summary>
		internal static readonly string ResourcesPath = typeof(PlayerLoop).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "ResourcesPath").Value;
		public static float FrameTime = 1f / 30f;
		/// <summary>Set by Application.Quit: the scripts get OnApplicationQuit, PlayerPrefs are written and the run ends after this frame.</summary>
		public static bool QuitRequested;
		/// <summary>Every exception a script threw this run; Unity logs them and goes on.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>Every message Debug.Log* printed this run.</summary>
		public static readonly List<string> Log = new List<string>();

		static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static float s_fixedAccumulator;

		/// <summary>Sets this frame's touches (the first also drives the mouse), keys pressed and wheel.</summary>
		public static void SetInput(Touch[] touches, KeyCode[] keysDown, float scrollWheel)
		{
			Input.SetFrame(touches ?? new Touch[0], keysDown ?? new KeyCode[0], scrollWheel);
		}

		public static void RunFrame()
		{
			Time.Advance(FrameTime);
			List<MonoBehaviour> behaviours = LiveBehaviours();
			foreach (MonoBehaviour mb in behaviours) Awaken(mb);
			foreach (MonoBehaviour mb in behaviours)
			{
				if (!mb.m_started && Runs(mb)) { mb.m_started = true; SendMessage(mb, "Start"); }
			}
			s_fixedAccumulator += FrameTime;
			while (s_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				s_fixedAccumulator -= Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in behaviours) if (Runs(mb)) SendMessage(mb, "FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			foreach (MonoBehaviour mb in behaviours) if (Runs(mb)) SendMessage(mb, "Update");
			foreach (MonoBehaviour mb in behaviours)
			{
				if (!Runs(mb)) continue;
				foreach (Coroutine c in mb.m_coroutines.ToArray()) Catch(c.Step);
				mb.m_coroutines.RemoveAll(c => c.m_finished);
			}
			foreach (MonoBehaviour mb in behaviours) if (Runs(mb)) SendMessage(mb, "LateUpdate");
			foreach (MonoBehaviour mb in behaviours) if (Runs(mb)) SendMessage(mb, "OnGUI");
			foreach (KeyValuePair<Object, float> d in s_destroyQueue.ToArray())
			{
				if (d.Value <= Time.time + 1e-6f) { s_destroyQueue.Remove(d); d.Key.DestroyNow(); }
			}
			Input.EndFrame();
			if (QuitRequested)
			{
				foreach (MonoBehaviour mb in LiveBehaviours()) SendMessage(mb, "OnApplicationQuit");
				PlayerPrefs.Save();
			}
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.m_destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.s_scene.ToArray())
				foreach (Component c in go.m_components)
					if (c is MonoBehaviour && go.activeInHierarchy) list.Add((MonoBehaviour)c);
			return list;
		}

		internal static void ScheduleDestroy(Object obj, float time)
		{
			s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
		}

		/// <summary>Awake once, when the component's GameObject is active in the scene.</summary>
		internal static void Awaken(Component c)
		{
			if (c.m_gameObject.m_isAsset || !c.m_gameObject.activeInHierarchy) return;
			c.OnEngineAwake();
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.m_awoken) return;
			mb.m_awoken = true;
			SendMessage(mb, "Awake");
		}

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		/// <summary>Calls the script's method of that name that takes the arguments (each message has its own count), of any visibility, if it has one.</summary>
		internal static void SendMessage(object target, string method, params object[] args)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(target.GetType(), method);
			MethodInfo m;
			if (!s_methods.TryGetValue(key, out m))
			{
				Type[] types = Array.ConvertAll(args, a => a.GetType());
				for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
					m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
				s_methods[key] = m;
			}
			if (m != null) Catch(() => m.Invoke(target, args));
		}

		static void Catch(Action a)
		{
			try { a(); }
			catch (Exception e)
			{
				Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				Exceptions.Add(inner);
				Debug.LogError(inner.ToString());
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly Stack<System.Collections.IEnumerator> m_stack = new Stack<System.Collections.IEnumerator>();
		readonly MonoBehaviour m_owner;
		internal bool m_finished;
		float m_waitUntil;
		object m_waitFor;
		int m_lastFrame = -1;

		internal Coroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
		{
			m_owner = owner;
			m_stack.Push(routine);
		}

		/// <summary>Runs the routine up to its next yield, once what it waits for is over.</summary>
		internal void Step()
		{
			if (m_finished || m_owner.m_destroyed) { m_finished = true; return; }
			if (m_lastFrame == Time.frameCount) return;
			if (Time.time + 1e-6f < m_waitUntil) return;
			if (m_waitFor is Coroutine && !((Coroutine)m_waitFor).m_finished) return;
			if (m_waitFor is WWW && !((WWW)m_waitFor).isDone) return;
			m_waitFor = null;
			m_lastFrame = Time.frameCount;
			while (m_stack.Count > 0)
			{
				System.Collections.IEnumerator top = m_stack.Peek();
				if (!top.MoveNext()) { m_stack.Pop(); continue; }
				object current = top.Current;
				if (current is System.Collections.IEnumerator) { m_stack.Push((System.Collections.IEnumerator)current); continue; }
				if (current is WaitForSeconds) m_waitUntil = Time.time + ((WaitForSeconds)current).m_seconds;
				m_waitFor = current;
				return;
			}
			m_finished = true;
		}
	}

	public class AsyncOperation : YieldInstruction { }
}
