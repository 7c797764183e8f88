/// <summary>
/// Callback type that takes one xboxAchievementItem and returns nothing.
/// </summary>
public delegate void delegate_AchievementUnlock(xboxAchievementItem item);
