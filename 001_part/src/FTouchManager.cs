using UnityEngine;

/// <summary>
/// This frame's touches, read from Unity's Input once per frame by Main. The entity engines deliver
/// them to their entities; states read them directly. While isInputAvailable is off (the host app
/// clears it while its rate popup is open) the game gets no touches at all.
/// </summary>
public static class FTouchManager
{
	public static Touch[] m_touches = new Touch[0];
	/// <summary>A touch of this frame lies outside the screen or was cancelled.</summary>
	public static bool outside;
	public static bool isInputAvailable = true;
	/// <summary>Counts the updates, so an engine updated several times in a frame delivers its touches once.</summary>
	internal static int s_frame;

	public static void update()
	{
		s_frame++;
		m_touches = isInputAvailable ? Input.touches : new Touch[0];
		outside = false;
		Rect screen = new Rect(0, 0, Screen.width, Screen.height);
		for (int i = 0; i < m_touches.Length; i++)
		{
			if (m_touches[i].phase == TouchPhase.Canceled || !screen.Contains(m_touches[i].position))
			{
				outside = true;
			}
		}
	}

	/// <summary>Index in m_touches of the first touch in that phase, or -1.</summary>
	public static int getFirstTouchId(TouchPhase phase)
	{
		for (int i = 0; i < m_touches.Length; i++)
		{
			if (m_touches[i].phase == phase)
			{
				return i;
			}
		}
		return -1;
	}

	public static int getTouchIdWithFingerId(int fingerId)
	{
		for (int i = 0; i < m_touches.Length; i++)
		{
			if (m_touches[i].fingerId == fingerId)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>Drops this frame's touches, so they reach nobody.</summary>
	public static void flushTouches()
	{
		m_touches = new Touch[0];
		outside = false;
	}
}
