/// <summary>
/// Feature switches of the build.
/// </summary>
public static class Global
{
	/// <summary>Lets the title-screen rabbid fly once the player has unlocked it.</summary>
	public static bool UseFlyingRabbiddies = true;
}
