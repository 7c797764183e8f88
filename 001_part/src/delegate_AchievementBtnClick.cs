/// <summary>
/// Callback type for an achievement button click, with no arguments and no result.
/// </summary>
public delegate void delegate_AchievementBtnClick();
