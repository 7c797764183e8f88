using UnityEngine;

/// <summary>
/// Keeps the player's best score of each online leaderboard in PlayerPrefs
/// ("LeaderBoard_Windows_1..3", read back by Leaderboard.ForceLeaderBoardsSubmitScore) and sends a
/// new best to the host when a mission ends. The values come from AchievementManager's trackings.
/// </summary>
public class LeaderBoardManager : MonoBehaviour
{
	/// <summary>
	/// The names are the board keys sent to the host. The order is the tab order of the leaderboard
	/// screen and gives the PlayerPrefs suffix (value + 1).
	/// </summary>
	public enum LeaderBoardId
	{
		WITHOUT_FAILS_FLIGHT_TIME,
		COLLECTED_COINS,
		TRAVELLED_DISTANCE
	}

	/// <summary>
	/// Created on first access on a GameObject of its own, and again after that object is destroyed.
	/// </summary>
	private static LeaderBoardManager s_instance = null;

	private string m_playerPrefsBestScoreKeyPrefix = "LeaderBoard_Windows_";

	/// <summary>
	/// Highest value each board's tracking reached in this run, indexed by LeaderBoardId.
	/// </summary>
	private long[] m_reachedScores = new long[3];

	public static LeaderBoardManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new GameObject("LeaderBoardManager").AddComponent<LeaderBoardManager>();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// Flight time is the FlightWithoutFailingDuration timer in whole seconds, coins the
	/// CollectedCoins counter and distance the TravelledMile counter. The lifetime entry is read
	/// when the field has one, else the session entry; other fields are ignored.
	/// </summary>
	public void OnTrackingFieldModified(AchievementManager.Tracking p_sessionTracking, AchievementManager.Tracking p_lifetimeTracking, AchievementManager.TrackingType p_type)
	{
		LeaderBoardId id;
		switch (p_sessionTracking.TrackingField)
		{
		case AchievementManager.TrackingField.FlightWithoutFailingDuration:
			id = LeaderBoardId.WITHOUT_FAILS_FLIGHT_TIME;
			break;
		case AchievementManager.TrackingField.CollectedCoins:
			id = LeaderBoardId.COLLECTED_COINS;
			break;
		case AchievementManager.TrackingField.TravelledMile:
			id = LeaderBoardId.TRAVELLED_DISTANCE;
			break;
		default:
			return;
		}
		AchievementManager.Tracking tracking = p_lifetimeTracking ?? p_sessionTracking;
		long score = (long)(p_type == AchievementManager.TrackingType.Timer ? tracking.Timer : tracking.Counter);
		if (score > m_reachedScores[(int)id])
		{
			m_reachedScores[(int)id] = score;
		}
	}

	/// <summary>
	/// Whatever the outcome, each board whose reached value beats the stored best gets it stored
	/// and submitted; a worse or equal value is not sent.
	/// </summary>
	public void OnMissionFinished(bool p_success)
	{
		for (int i = 0; i < m_reachedScores.Length; i++)
		{
			string key = m_playerPrefsBestScoreKeyPrefix + (i + 1);
			// No stored best reads as 0, so a board with nothing reached sends nothing.
			long best;
			long.TryParse(PlayerPrefs.GetString(key), out best);
			if (m_reachedScores[i] > best)
			{
				PlayerPrefs.SetString(key, m_reachedScores[i].ToString());
				PlayerPrefs.Save();
				Main.Call_Delegate_LeaderBoardsSubmitScore(((LeaderBoardId)i).ToString(), m_reachedScores[i]);
			}
		}
	}
}
