/// <summary>
/// Callback type that takes a leaderboard id string and a long score, so values beyond the int
/// range fit.
/// </summary>
public delegate void delegate_LeaderBoardsSubmitScore(string LeaderBoardID,long Value);
