/// <summary>
/// How an AnimStrip runs through its frames.
/// </summary>
public enum AnimStyle
{
	FORWARD,
}
