using UnityEngine;

/// <summary>
/// Fixed gameplay settings.
/// </summary>
public static class Config
{
	/// <summary>Start fuel at the lowest (x) and highest (y) fuel upgrade level.</summary>
	public static Vector2 startFuelMinMax = new Vector2(100f, 200f);
}
