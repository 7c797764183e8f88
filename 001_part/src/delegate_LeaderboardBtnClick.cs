/// <summary>
/// Callback type for a leaderboard button click, with no arguments and no result.
/// </summary>
public delegate void delegate_LeaderboardBtnClick();
