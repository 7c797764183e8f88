/// <summary>
/// The kind of an InfoConsole message.
/// </summary>
public enum InfoConsoleCategory
{
	Achievements,
	Debug,
	Error,
}
