/// <summary>
/// Callback type with no arguments and no result, named for tile refresh.
/// </summary>
public delegate void delegate_RefrashLiveTile();
