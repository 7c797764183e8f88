/// <summary>
/// Seconds of flight of the current mission; GameState advances it while the rabbid flies.
/// </summary>
public static class Timer
{
	public static float TimerValue;
}
