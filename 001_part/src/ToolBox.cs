using UnityEngine;

/// <summary>
/// Small helpers shared by the game: angles, clamping and wrapping, colours from 0-255 values, time
/// text and particle objects.
/// </summary>
public static class ToolBox
{
	public static float DEG_TO_RAD = Mathf.Deg2Rad;

	/// <summary>The vector's direction in radians, 0 along +x and PI/2 along +y.</summary>
	public static float getAngleFromVector2(Vector2 v)
	{
		return Mathf.Atan2(v.y, v.x);
	}

	/// <summary>The unit vector of an angle in radians.</summary>
	public static Vector2 getVector2FromAngle(float angle)
	{
		return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
	}

	/// <summary>The angle in degrees brought into 0..360.</summary>
	public static float getCappedAngle(float angle)
	{
		return Mathf.Repeat(angle, 360f);
	}

	public static Color getColor(int r, int g, int b)
	{
		return new Color(r / 255f, g / 255f, b / 255f, 1f);
	}

	public static Color getDoubleColor(int r, int g, int b, int a)
	{
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	/// <summary>Where value lies from min (0) to max (1), clamped to 0..1.</summary>
	public static float getPositionBetween(float value, float min, float max)
	{
		return Mathf.Clamp01((value - min) / (max - min));
	}

	/// <summary>Wraps value into min..max, both included: one past max gives min.</summary>
	public static int getRolledValue(int value, int min, int max)
	{
		int range = max - min + 1;
		return min + ((value - min) % range + range) % range;
	}

	/// <summary>Wraps value into min..max, a range of max - min.</summary>
	public static float getRolledValue(float value, float min, float max)
	{
		return min + Mathf.Repeat(value - min, max - min);
	}

	public static int limitBetween(int value, int min, int max)
	{
		return Mathf.Clamp(value, min, max);
	}

	public static float limitBetween(float value, float min, float max)
	{
		return Mathf.Clamp(value, min, max);
	}

	public static float getScreenHeight()
	{
		return Screen.height;
	}

	/// <summary>Race time as minutes:seconds:hundredths, e.g. 83.456 gives "01:23:45".</summary>
	public static string getTimeStringFromSeconds(float seconds)
	{
		int hundredths = Mathf.FloorToInt(seconds * 100f);
		return string.Format("{0:00}:{1:00}:{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
	}

	/// <summary>The object the interface hangs from: the UI camera's.</summary>
	public static GameObject getUiRoot()
	{
		return Main.m_uiCam.gameObject;
	}

	/// <summary>A new copy of the prefab Resources/Pools/poolName, placed and hung under parent.</summary>
	public static GameObject SpawnPoolDynamic(string poolName, Vector3 position, Quaternion rotation, Transform parent)
	{
		GameObject spawned = (GameObject)Object.Instantiate(Resources.Load("Pools/" + poolName), position, rotation);
		spawned.transform.parent = parent;
		return spawned;
	}

	/// <summary>Starts or stops every particle system of the object and its children.</summary>
	public static void setParticleSystemsActiveWithChildren(GameObject root, bool active)
	{
		foreach (ParticleSystem particles in root.GetComponentsInChildren<ParticleSystem>(true))
		{
			particles.enableEmission = active;
			if (active)
			{
				particles.Play();
			}
			else
			{
				particles.Stop();
			}
		}
	}
}
