/*
 * Holds named, fully opaque RGBA colours, with channels from 0 to 1, as shared static fields for
 * other code to read.
 */
using UnityEngine;

/// <summary>
/// The interface's named colours.
/// </summary>
public static class Colors
{
	/// <summary>
	/// These fields are static but not readonly, so an assignment anywhere changes the colour for
	/// every later reader; the same gold (1, 0.85, 0.2) appears in coinCounterText,
	/// solarSystemStars and starcount.
	/// </summary>
	public static Color coinCounterText = new Color(1f, 0.85f, 0.2f, 1f);
	public static Color debTextGreen = new Color(0.45f, 0.8f, 0.2f, 1f);
	public static Color debTextGrey = new Color(0.6f, 0.6f, 0.6f, 1f);
	public static Color highscoreDisplayText = new Color(1f, 1f, 1f, 1f);
	public static Color menuButtonBg = new Color(1f, 1f, 1f, 1f);
	public static Color menuGreenText = new Color(0.55f, 0.9f, 0.2f, 1f);
	public static Color menuGreenTextDark = new Color(0.2f, 0.45f, 0.1f, 1f);
	public static Color menuGreenTextDarkPressed = new Color(0.1f, 0.25f, 0.05f, 1f);
	public static Color missionTextBig = new Color(1f, 1f, 1f, 1f);
	public static Color missionTextSmall = new Color(1f, 0.95f, 0.6f, 1f);
	public static Color raceTime = new Color(1f, 1f, 1f, 1f);
	public static Color solarSystemName = new Color(1f, 1f, 1f, 1f);
	public static Color solarSystemStars = new Color(1f, 0.85f, 0.2f, 1f);
	public static Color starcount = new Color(1f, 0.85f, 0.2f, 1f);
	public static Color tutTextColor = new Color(0.55f, 0.9f, 0.2f, 1f);
}
