/// <summary>
/// Callback type with no arguments and no result, named for web news.
/// </summary>
public delegate void delegate_ShowWebNews();
