using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

/// <summary>
/// Runs a test again in a new load context of its own, so that the game's and the Unity
/// stand-in's statics start anew for it, as a new run of the game does.
/// </summary>
public static class Fresh
{
	/// <summary>
	/// Use as the test's first line: <c>if (Fresh.Outside(this)) return;</c>. Outside a fresh
	/// context it runs the same test in one and returns true; inside it returns false.
	/// </summary>
	public static bool Outside(object test, [CallerMemberName] string method = "")
	{
		if (AssemblyLoadContext.GetLoadContext(typeof(Fresh).Assembly) != AssemblyLoadContext.Default) return false;
		Run(test.GetType(), method);
		return true;
	}

	/// <summary>
	/// Runs a method of a test class (on a new instance unless static) in a new load context, as a
	/// new start of the game, and returns what it returns.
	/// </summary>
	public static object Run(Type type, string method, params object[] args)
	{
		Context context = new Context(Path.GetDirectoryName(typeof(Fresh).Assembly.Location));
		try
		{
			Type fresh = context.LoadFromAssemblyPath(typeof(Fresh).Assembly.Location).GetType(type.FullName);
			MethodInfo m = fresh.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
			return m.Invoke(m.IsStatic ? null : Activator.CreateInstance(fresh), args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			return null;
		}
		finally
		{
			context.Unload();
		}
	}

	class Context : AssemblyLoadContext
	{
		static readonly string[] s_own = { "Game.Tests", "Player", "Assembly-CSharp", "UnityEngine", "SimpleJSON", "HostServices" };
		readonly string m_dir;

		public Context(string dir) : base(true) { m_dir = dir; }

		protected override Assembly Load(AssemblyName name)
		{
			return Array.IndexOf(s_own, name.Name) >= 0 ? LoadFromAssemblyPath(Path.Combine(m_dir, name.Name + ".dll")) : null;
		}
	}
}
