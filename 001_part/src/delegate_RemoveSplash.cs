/// <summary>
/// Callback type with no arguments and no result, named for splash removal.
/// </summary>
public delegate void delegate_RemoveSplash();
