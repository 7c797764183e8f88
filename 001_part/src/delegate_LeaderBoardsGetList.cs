/// <summary>
/// Callback type with no arguments and no result, named for leaderboard listing.
/// </summary>
public delegate void delegate_LeaderBoardsGetList();
