/*
 * Sends log and error messages to Unity's console in development builds, and to InfoConsole,
 * tagged Debug or Error, in all other builds.
 */
using UnityEngine;

public static class FDebug
{
	public static void Log(object log)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log(log);
		}
		else
		{
			InfoConsole.Log(log.ToString(), InfoConsoleCategory.Debug);
		}
	}
	
	public static void LogError(object log)
	{
		if (Debug.isDebugBuild)
		{
			Debug.LogError(log);
		}
		else
		{
			InfoConsole.Log(log.ToString(), InfoConsoleCategory.Error);
		}
	}
}
