using UnityEngine;

/// <summary>
/// The log of builds without debugging: each message is printed with its category.
/// </summary>
public static class InfoConsole
{
	public static void Log(string message, InfoConsoleCategory category)
	{
		Debug.Log("[" + category.ToString() + "] " + message);
	}
}
