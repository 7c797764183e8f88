using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The log of builds without debugging: each message is kept with its category and printed.
/// </summary>
public static class InfoConsole
{
	public static readonly List<string> messages = new List<string>();

	public static void Log(string message, InfoConsoleCategory category)
	{
		string line = "[" + category.ToString() + "] " + message;
		messages.Add(line);
		Debug.Log(line);
	}
}
