using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Missions of the loaded solar system: the mission being played, its description, the stars won
/// and their saving, and the object indicators on the mission's targets.
/// Stars are kept one PlayerPrefs key per star slot, 0 or 1: the key of slot
/// mission * MaxWonStarsPerMission + star of system s (counted from 1) is getMissionIdString(s, slot).
/// </summary>
public static class Missions
{
	public static int MaxWonStarsPerMission = 3;

	public static int missionCount;

	/// <summary>The mission being played, or -1 outside a mission.</summary>
	public static int[] activeMissions = new int[] { -1 };

	/// <summary>Stars of the last completed run, and how many of them were new.</summary>
	public static int RealWonStars;
	private static int s_wonStars;

	/// <summary>Set when a mission is completed; the small mission panel clears it once shown.</summary>
	public static bool s_didCompleteMission;
	private static bool s_isRunComplete;

	private static int s_solarSystemId;
	private static Dictionary<int, ObjectIndicator> s_objectIndicators = new Dictionary<int, ObjectIndicator>();

	public static void load(int solarSystemId)
	{
		s_solarSystemId = solarSystemId;
		missionCount = GameDataBank.Instance.MissionsConfiguration.SolarSystems[solarSystemId].Missions.Count;
		activeMissions[0] = -1;
	}

	/// <summary>A run of the mission begins: nothing is won yet.</summary>
	public static void startMission(int missionId)
	{
		activeMissions[0] = missionId;
		s_wonStars = 0;
		RealWonStars = 0;
		s_didCompleteMission = false;
		s_isRunComplete = false;
	}

	/// <summary>Whether the mission of the current run has been completed.</summary>
	public static bool isRunComplete()
	{
		return s_isRunComplete;
	}

	public static GameDataBank.MissionParamTypeTimeConfigurationClass getMissionConfiguration(int missionId)
	{
		return GameDataBank.Instance.MissionsConfiguration.SolarSystems[s_solarSystemId].Missions[missionId];
	}

	public static string getMissionIdString(int solarSystemId, int missionId)
	{
		return "MissionStar_" + solarSystemId + "_" + missionId;
	}

	/// <summary>Stars saved for a mission; the system is counted from 0 here.</summary>
	public static int GetWonStars(int solarSystemId, int missionId)
	{
		int stars = 0;
		for (int i = 0; i < MaxWonStarsPerMission; i++)
		{
			stars += PlayerPrefs.GetInt(getMissionIdString(solarSystemId + 1, missionId * MaxWonStarsPerMission + i));
		}
		return stars;
	}

	public static int getWonStarsCount()
	{
		return s_wonStars;
	}

	/// <summary>
	/// Saves the stars of the mission in the loaded system. Only stars above the best saved so far
	/// are new: they go into RealWonStars and the star total.
	/// </summary>
	public static void setMissionAsComplete(int missionId, int stars)
	{
		int savedStars = GetWonStars(s_solarSystemId, missionId);
		for (int i = savedStars; i < stars; i++)
		{
			PlayerPrefs.SetInt(getMissionIdString(s_solarSystemId + 1, missionId * MaxWonStarsPerMission + i), 1);
		}
		RealWonStars = Mathf.Max(0, stars - savedStars);
		s_wonStars = stars;
		Options.stat_starCount += RealWonStars;
		s_didCompleteMission = true;
		s_isRunComplete = true;
		Options.save();
		// The system's progress for the achievements: its stars and its missions won.
		int systemStars = 0, wonMissions = 0;
		for (int i = 0; i < missionCount; i++)
		{
			systemStars += GetWonStars(s_solarSystemId, i);
			wonMissions += GetWonStars(s_solarSystemId, i) > 0 ? 1 : 0;
		}
		AchievementManager.Instance.TrackField(AchievementManager.TrackingField.CollectedStarsInSolarSystem1 + s_solarSystemId, systemStars);
		AchievementManager.Instance.TrackField(AchievementManager.TrackingField.FinishedLevelCountInSolarSystem1 + s_solarSystemId, wonMissions);
	}

	/// <summary>Three stars under the first time objective, two under the second, one after.</summary>
	public static int getStarsForTime(int missionId, float seconds)
	{
		List<GameDataBank.MissionTimeConfigurationClass> objectives = getMissionConfiguration(missionId).TimeObjectives;
		return seconds < objectives[0].TimeObjective ? 3 : seconds < objectives[1].TimeObjective ? 2 : 1;
	}

	/// <summary>
	/// The goal of the mission in words, from its StringID key (the default one of its type when
	/// empty); "%s" takes the count, or the planet's name for a landing. The short version adds the
	/// progress, as "2/3".
	/// </summary>
	public static string getMissionDescription(int missionId, bool shortVersion)
	{
		GameDataBank.MissionParamTypeTimeConfigurationClass mission = getMissionConfiguration(missionId);
		int target = getTargetCount(mission);
		string key = mission.DescriptionKey;
		if (key == string.Empty)
		{
			key = getDefaultDescriptionKey(mission, target);
		}
		string fill = mission.MissionType == MissionType.LandOnPlanet ? Strings.get(mission.MissionParams[1].MissionParam) : target.ToString();
		string text = Strings.get(key).Replace("%s", fill);
		if (shortVersion && mission.MissionType != MissionType.LandOnPlanet)
		{
			text += " " + Mathf.Min(getProgress(mission), target) + "/" + target;
		}
		return text;
	}

	private static string getDefaultDescriptionKey(GameDataBank.MissionParamTypeTimeConfigurationClass mission, int target)
	{
		string plural = target > 1 ? "S" : "";
		switch (mission.MissionType)
		{
			case MissionType.CollectCoins:
				return "MD_COLLECT_COIN" + plural;
			case MissionType.HitObjects:
				return "MD_HIT_" + mission.MissionParams[1].MissionParam + plural;
			case MissionType.HitObjectsWhileBurning:
				return "MD_HIT_" + mission.MissionParams[1].MissionParam + plural + "_BURNING";
			case MissionType.LandOnPlanet:
				return "MD_LAND_TO";
			default:
				return "MD_TIMED_FLY";
		}
	}

	public static int getTargetCount(GameDataBank.MissionParamTypeTimeConfigurationClass mission)
	{
		return mission.MissionParams.Count > 0 ? int.Parse(mission.MissionParams[0].MissionParam) : 1;
	}

	/// <summary>How far the current run is towards the mission's count.</summary>
	public static int getProgress(GameDataBank.MissionParamTypeTimeConfigurationClass mission)
	{
		GameScene scene = Main.m_gameScene;
		switch (mission.MissionType)
		{
			case MissionType.CollectCoins:
				return scene.m_collectedCoins;
			case MissionType.HitObjects:
			case MissionType.HitObjectsWhileBurning:
				string target = mission.MissionParams[1].MissionParam;
				return target == "COW" ? scene.m_cowHitCounter : target == "UFO" ? scene.m_ufoHitCounter : scene.m_duckHitCounter;
			case MissionType.TimedFly:
				return (int)Timer.TimerValue;
			default:
				return 0;
		}
	}

	/// <summary>The active mission whose param at paramIndex contains s, or -1.</summary>
	public static int getMissionIdThatHasStringInParam(string s, int paramIndex)
	{
		foreach (int missionId in activeMissions)
		{
			if (missionId >= 0)
			{
				List<GameDataBank.MissionParamConfigurationClass> missionParams = getMissionConfiguration(missionId).MissionParams;
				if (paramIndex < missionParams.Count && missionParams[paramIndex].MissionParam.Contains(s))
				{
					return missionId;
				}
			}
		}
		return -1;
	}

	public static bool isCurrentMissionTypeHitWhileBurning()
	{
		return activeMissions[0] >= 0 && getMissionConfiguration(activeMissions[0]).MissionType == MissionType.HitObjectsWhileBurning;
	}

	public static void AddObjectIndicator(int entityId, float objectiveSize = 1)
	{
		s_objectIndicators[entityId] = ObjectIndicator.CreateObjectIndicator(entityId, objectiveSize);
	}

	public static void RemoveObjectIndicator(int entityId)
	{
		ObjectIndicator indicator;
		if (s_objectIndicators.TryGetValue(entityId, out indicator))
		{
			Object.DestroyImmediate(indicator.gameObject);
			s_objectIndicators.Remove(entityId);
		}
	}

	/// <summary>At once, not at the end of the frame: the scene they draw in may go this frame.</summary>
	public static void ResetObjectIndicators()
	{
		foreach (ObjectIndicator indicator in s_objectIndicators.Values)
		{
			Object.DestroyImmediate(indicator.gameObject);
		}
		s_objectIndicators.Clear();
	}
}
