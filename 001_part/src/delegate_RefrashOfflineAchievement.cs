/// <summary>
/// Callback type with no arguments and no result, named for achievement refresh.
/// </summary>
public delegate void delegate_RefrashOfflineAchievement();
