/// <summary>
/// Callback type that takes a start flag and a key string and returns nothing.
/// </summary>
public delegate void delegate_FlurrySession(bool need_to_start,string key);
