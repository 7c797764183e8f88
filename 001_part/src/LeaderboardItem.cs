/// <summary>
/// One row of the leaderboard screen: the rank text, the player's name, the score text, and
/// whether the row is the local player's (drawn highlighted).
/// </summary>
public class LeaderboardItem
{
	public string rank;
	public string player;
	public string description;
	public bool isCurrentPlayer;

	public LeaderboardItem(string rank, string player, string description, bool isCurrentPlayer)
	{
		this.rank = rank;
		this.player = player;
		this.description = description;
		this.isCurrentPlayer = isCurrentPlayer;
	}
}
