/// <summary>
/// Callback type with no arguments that returns nothing, so any achievement list must arrive
/// another way.
/// </summary>
public delegate void delegate_AchievementGetList();
