/*
 * Tracks gameplay statistics as counters and timers, decides when configured achievements are
 * complete, and persists both through PlayerPrefs. Each tracking field holds up to two Tracking
 * entries keyed by a bool: the true entry lives only for the session, and the false entry is the
 * persistent one that is saved and loaded. Mutators such as IncrementTrackingField, TrackField,
 * the timer start and stop methods, and Update change entries, raise a dirty flag and notify the
 * leaderboard; they never check achievements themselves. Two coroutines started in Awake do the
 * slower work: one evaluates dirty achievement lists every two seconds, and the other flushes
 * queued persistent values every ten seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
	/// <summary>
	/// Completion state is persisted by member name under the "achievement_" key prefix, so
	/// renaming a member loses its saved state.
	/// </summary>
	public enum AchievementId
	{
		ALL_SLOTS,
		NEW_BAT,
		NEW_JETPACK,
		FIRST_HELMET,
		FIRST_COINPACK,
		FIRST_COLLECTIBLE,
		TIME_SHOP,
		LOTTERY_LUCKY,
		LOTTERY_JACKPOT,
		LOTTERY_BOOST,
		FART,
		HIT_COWS,
		HIT_MINES,
		HIT_UFOS,
		HIT_DUCKS,
		BUY_BOOST_COIN,
		BUY_BOOST_BAT,
		BUY_BOOST_JETPACK,
		BUY_BOOST_MAGNET,
		BUY_BOOST_FUEL,
		LUCKY_COINS,
		REFILL,
		TIME_NOJETPACK,
		LOTTERY_RELAUNCH,
		CRASH,
		LAPS_AROUND,
		TIME_BURN,
		JETPACK_MAX,
		BAT_MAX,
		LEVEL_01_COMPLETE,
		LEVEL_02_COMPLETE,
		LEVEL_03_COMPLETE,
		LEVEL_04_COMPLETE,
		LEVEL_05_COMPLETE,
		LEVEL_06_COMPLETE,
		LEVEL_07_COMPLETE,
		LEVEL_08_COMPLETE,
		LEVEL_09_COMPLETE,
		LEVEL_10_COMPLETE,
		LEVEL_11_COMPLETE,
		LEVEL_12_COMPLETE,
		DISTANCE,
		HIGH_SPEED,
		LOST,
		TIME_NOFAIL,
		UPGRADE_MAX,
		ALL_COMPLETE,
		ALL_HELMETS,
		ALL_COLLECTIBLES,
		ALL_MISSIONS
	}

	/// <summary>
	/// Names matter here: a name ending in "Duration" makes the field a timer (see
	/// GetTrackingType), and the name also forms its PlayerPrefs key, e.g. "tracking_HitCowCount".
	/// </summary>
	public enum TrackingField
	{
		FilledBoostSlotCount,
		BatUpgradeLevel,
		JetpackUpgradeLevel,
		BoughtHelmetCount,
		BoughtCoinCount,
		StayedInShopWithoutBuyingDuration,
		FoundHiddenObjectCount,
		UnlockedLuckyCometStage,
		EarnedLotteryCoints,
		EarnedLotteryBoosts,
		FartInARowCount,
		HitCowCount,
		HitMineCount,
		HitUfoCount,
		HitDuckCount,
		BoughtCoinBoostCount,
		BoughtBatBoostCount,
		BoughtJetpackBoostCount,
		BoughtMagnetBoostCount,
		BoughtFuelBoostCount,
		EarnedCoinsInLuckyCometStage,
		RefilledFuelCount,
		FlightWithoutBoostDuration,
		RolledLotteryCount,
		CrashedCount,
		MakedLapsInARowAroundPlanetCount,
		BurnDuration,
		CollectedStarsInSolarSystem1,
		CollectedStarsInSolarSystem2,
		CollectedStarsInSolarSystem3,
		CollectedStarsInSolarSystem4,
		CollectedStarsInSolarSystem5,
		CollectedStarsInSolarSystem6,
		CollectedStarsInSolarSystem7,
		CollectedStarsInSolarSystem8,
		CollectedStarsInSolarSystem9,
		CollectedStarsInSolarSystem10,
		CollectedStarsInSolarSystem11,
		CollectedStarsInSolarSystem12,
		TravelledMile,
		Speed,
		FlightAwayFromNearestPlanetMiles,
		FlightWithoutFailingDuration,
		CollectedCoins,
		FinishedLevelCountInSolarSystem1,
		FinishedLevelCountInSolarSystem2,
		FinishedLevelCountInSolarSystem3,
		FinishedLevelCountInSolarSystem4,
		FinishedLevelCountInSolarSystem5,
		FinishedLevelCountInSolarSystem6,
		FinishedLevelCountInSolarSystem7,
		FinishedLevelCountInSolarSystem8,
		FinishedLevelCountInSolarSystem9,
		FinishedLevelCountInSolarSystem10,
		FinishedLevelCountInSolarSystem11,
		FinishedLevelCountInSolarSystem12
	}

	public enum TrackingType
	{
		Counter,
		Timer
	}

	/// <summary>
	/// One statistic entry. Inside serialized goal data, only the field and the session flag are
	/// read, to pick which runtime entry a goal is compared against.
	/// </summary>
	[Serializable]
	public class Tracking
	{
		[SerializeField]
		protected AchievementManager.TrackingField m_trackingField;

		/// <summary>
		/// True marks the session-only entry, which is never written to PlayerPrefs; false marks
		/// the persistent entry. The same value is the key in the inner dictionaries.
		/// </summary>
		[SerializeField]
		protected bool m_sessionTracking;

		/// <summary>
		/// m_counter and m_timer are not serialized, so they exist only at runtime; an entry uses
		/// one or the other depending on its field's type.
		/// </summary>
		private float m_counter;

		private float m_timer;

		/// <summary>
		/// Defaults to false, so a newly created timer entry starts accumulating on the next
		/// Update.
		/// </summary>
		private bool m_isTimerPaused;

		public AchievementManager.TrackingField TrackingField
		{
			get
			{
				return this.m_trackingField;
			}
		}

		public bool SessionTracking
		{
			get
			{
				return this.m_sessionTracking;
			}
		}

		public float Counter
		{
			get
			{
				return this.m_counter;
			}
			set
			{
				this.m_counter = value;
			}
		}

		public float Timer
		{
			get
			{
				return this.m_timer;
			}
			set
			{
				this.m_timer = value;
			}
		}

		public bool IsTimerPaused
		{
			get
			{
				return this.m_isTimerPaused;
			}
			set
			{
				this.m_isTimerPaused = value;
			}
		}

		public Tracking(AchievementManager.TrackingField p_trackingField, bool p_sessionTracking)
		{
			this.m_trackingField = p_trackingField;
			this.m_sessionTracking = p_sessionTracking;
		}

		public Tracking()
		{
		}
	}

	/// <summary>
	/// One condition of an achievement. It is met when the referenced entry's value is at least
	/// Goal, so a counter of 10 meets a goal of 10.
	/// </summary>
	[Serializable]
	public class TrackingGoal
	{
		[SerializeField]
		protected AchievementManager.Tracking m_tracking;

		[SerializeField]
		protected float m_goal;

		public AchievementManager.Tracking Tracking
		{
			get
			{
				return this.m_tracking;
			}
		}

		public float Goal
		{
			get
			{
				return this.m_goal;
			}
		}

		public TrackingGoal()
		{
		}
	}

	/// <summary>
	/// Completes only when every goal in m_trackingGoals is met during the same check.
	/// </summary>
	[Serializable]
	public class Achievement
	{
		[SerializeField]
		protected AchievementManager.AchievementId m_achievementId;

		[SerializeField]
		protected List<AchievementManager.TrackingGoal> m_trackingGoals;

		public AchievementManager.AchievementId AchievementId
		{
			get
			{
				return this.m_achievementId;
			}
		}

		public List<AchievementManager.TrackingGoal> TrackingGoals
		{
			get
			{
				return this.m_trackingGoals;
			}
		}

		public Achievement()
		{
		}
	}

	/// <summary>
	/// Awake does not assign this; only the Instance getter sets it.
	/// </summary>
	private static AchievementManager s_instance = null;

	[SerializeField]
	protected List<AchievementManager.Achievement> m_achievements;

	/// <summary>
	/// Holds achievements with at least one counter goal. An achievement with both counter and
	/// timer goals appears in both lists.
	/// </summary>
	private List<AchievementManager.Achievement> m_counterAchievement = new List<AchievementManager.Achievement>();

	private List<AchievementManager.Achievement> m_timerAchievement = new List<AchievementManager.Achievement>();

	/// <summary>
	/// These dirty flags are set on every modification and cleared after the next check, so each
	/// type is evaluated at most once every two seconds.
	/// </summary>
	private bool m_hasCounterAchievementCompletionToBeChecked;

	private bool m_hasTimerAchievementCompletionToBeChecked;

	private string m_playerPrefsTrackingsSaveKeyPrefix = "tracking_";

	private string m_playerPrefsAchievementsSaveKeyPrefix = "achievement_";

	private string m_trackingFieldTimerSuffix = "Duration";

	/// <summary>
	/// Maps each field to its entries by session flag. Once a field is present, its true entry
	/// always exists; the false entry exists only if a non-local call or a load created it.
	/// </summary>
	private Dictionary<AchievementManager.TrackingField, Dictionary<bool, AchievementManager.Tracking>> m_counterTrackings = new Dictionary<AchievementManager.TrackingField, Dictionary<bool, AchievementManager.Tracking>>();

	private Dictionary<AchievementManager.TrackingField, Dictionary<bool, AchievementManager.Tracking>> m_timerTrackings = new Dictionary<AchievementManager.TrackingField, Dictionary<bool, AchievementManager.Tracking>>();

	private List<AchievementManager.AchievementId> m_completedAchievements = new List<AchievementManager.AchievementId>();

	private LeaderBoardManager m_leaderBoardManagerInstance;

	/// <summary>
	/// Holds the fields whose persistent entry changed since the last flush. The Contains checks
	/// keep each field listed only once.
	/// </summary>
	private List<AchievementManager.TrackingField> m_timerTrackingsToBeSaved = new List<AchievementManager.TrackingField>();

	private List<AchievementManager.TrackingField> m_counterTrackingsToBeSaved = new List<AchievementManager.TrackingField>();

	/// <summary>
	/// On first access, instantiates the "AchievementManager" prefab from Resources and caches its
	/// component. Later accesses return the cached component.
	/// </summary>
	public static AchievementManager Instance
	{
		get
		{
			if (AchievementManager.s_instance == null)
			{
				AchievementManager.s_instance = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("AchievementManager"))).GetComponent<AchievementManager>();
			}
			return AchievementManager.s_instance;
		}
	}

	public Dictionary<AchievementManager.TrackingField, Dictionary<bool, AchievementManager.Tracking>> CounterTrackings
	{
		get
		{
			return this.m_counterTrackings;
		}
	}

	/// <summary>
	/// Order matters here. Achievements are sorted into the counter and timer lists, and saved
	/// values are loaded, before the coroutines start, so the first check sees both.
	/// </summary>
	private void Awake()
	{
		InfoConsole.Log("Loading achievement manager...", InfoConsoleCategory.Achievements);
		this.m_leaderBoardManagerInstance = LeaderBoardManager.Instance;
		foreach (AchievementManager.Achievement achievement in this.m_achievements)
		{
			foreach (AchievementManager.TrackingGoal goal in achievement.TrackingGoals)
			{
				// GetTrackingType returns only Counter or Timer, so each goal lands in exactly one
				// branch.
				if (this.GetTrackingType(goal.Tracking.TrackingField) == AchievementManager.TrackingType.Timer)
				{
					if (!this.m_timerAchievement.Contains(achievement))
					{
						this.m_timerAchievement.Add(achievement);
					}
				}
				else
				{
					if (this.GetTrackingType(goal.Tracking.TrackingField) == AchievementManager.TrackingType.Counter && !this.m_counterAchievement.Contains(achievement))
					{
						this.m_counterAchievement.Add(achievement);
					}
				}
			}
		}
		this.LoadTrackings();
		this.LoadAchievements();
		// The coroutines are started by name, so these strings must match the method names.
		base.StartCoroutine("CheckAchievementCompletionCoroutine");
		base.StartCoroutine("CheckAchievementSaveCoroutine");
	}

	/// <summary>
	/// Loops for the life of the component. A modification made between ticks is picked up at the
	/// next two-second tick.
	/// </summary>
	private IEnumerator CheckAchievementCompletionCoroutine()
	{
		while (true)
		{
			yield return new WaitForSeconds(2f);
			if (this.m_hasTimerAchievementCompletionToBeChecked)
			{
				this.CheckAchievementCompletion(AchievementManager.TrackingType.Timer);
				this.m_hasTimerAchievementCompletionToBeChecked = false;
			}
			if (this.m_hasCounterAchievementCompletionToBeChecked)
			{
				this.CheckAchievementCompletion(AchievementManager.TrackingType.Counter);
				this.m_hasCounterAchievementCompletionToBeChecked = false;
			}
		}
	}

	/// <summary>
	/// Batches PlayerPrefs writes: a field changed many times within ten seconds is written once,
	/// with its latest value.
	/// </summary>
	private IEnumerator CheckAchievementSaveCoroutine()
	{
		while (true)
		{
			yield return new WaitForSeconds(10f);
			foreach (AchievementManager.TrackingField trackingField in this.m_counterTrackingsToBeSaved)
			{
				this.SaveCounterTracking(trackingField);
			}
			// The list is cleared after the loop, because changing a list inside its own foreach
			// would throw.
			this.m_counterTrackingsToBeSaved.Clear();
			foreach (AchievementManager.TrackingField trackingField in this.m_timerTrackingsToBeSaved)
			{
				this.SaveTimerTracking(trackingField);
			}
			this.m_timerTrackingsToBeSaved.Clear();
		}
	}

	/// <summary>
	/// Adds the frame time to every unpaused timer entry, session and persistent alike. For
	/// example, 60 frames of 1/60 s add one second to both entries.
	/// </summary>
	private void Update()
	{
		foreach (KeyValuePair<AchievementManager.TrackingField, Dictionary<bool, AchievementManager.Tracking>> fieldTrackings in this.m_timerTrackings)
		{
			foreach (KeyValuePair<bool, AchievementManager.Tracking> trackingEntry in fieldTrackings.Value)
			{
				if (!trackingEntry.Value.IsTimerPaused)
				{
					trackingEntry.Value.Timer += Time.deltaTime;
					// This runs once per running entry each frame, so the leaderboard is notified
					// every frame while a timer runs.
					this.OnTimerTrackingFieldModified(trackingEntry.Value.TrackingField);
					// Only persistent entries are queued for saving.
					if (!trackingEntry.Value.SessionTracking && !this.m_timerTrackingsToBeSaved.Contains(trackingEntry.Value.TrackingField))
					{
						this.m_timerTrackingsToBeSaved.Add(trackingEntry.Value.TrackingField);
					}
				}
			}
		}
	}

	/// <summary>
	/// Searches the configured list linearly and throws if the id has no configured achievement.
	/// </summary>
	private AchievementManager.Achievement GetAchievement(AchievementManager.AchievementId p_achievementId)
	{
		foreach (AchievementManager.Achievement achievement in this.m_achievements)
		{
			if (achievement.AchievementId == p_achievementId)
			{
				return achievement;
			}
		}
		throw new Exception("Achievement not retrieved: " + p_achievementId);
	}

	/// <summary>
	/// Adds p_incrementValue to the session entry and, unless p_localOnly is set, to the persistent
	/// entry too; a missing entry is created with the increment as its first value. For example,
	/// after a saved 5 is loaded, incrementing by 1 gives session 1 and persistent 6. Local-only
	/// calls neither touch nor queue the persistent entry.
	/// </summary>
	public void IncrementTrackingField(AchievementManager.TrackingField p_trackingField, float p_incrementValue = 1f, bool p_localOnly = false)
	{
		if (!this.m_counterTrackings.ContainsKey(p_trackingField))
		{
			this.m_counterTrackings.Add(p_trackingField, new Dictionary<bool, AchievementManager.Tracking>());
			this.m_counterTrackings[p_trackingField].Add(true, new AchievementManager.Tracking(p_trackingField, true));
			this.m_counterTrackings[p_trackingField][true].Counter = p_incrementValue;
			if (!p_localOnly)
			{
				this.m_counterTrackings[p_trackingField].Add(false, new AchievementManager.Tracking(p_trackingField, false));
				this.m_counterTrackings[p_trackingField][false].Counter = p_incrementValue;
			}
		}
		else
		{
			// The true entry is created together with the field, so it can be indexed here without
			// a check.
			this.m_counterTrackings[p_trackingField][true].Counter += p_incrementValue;
			if (!p_localOnly)
			{
				if (this.m_counterTrackings[p_trackingField].ContainsKey(false))
				{
					this.m_counterTrackings[p_trackingField][false].Counter += p_incrementValue;
				}
				else
				{
					this.m_counterTrackings[p_trackingField].Add(false, new AchievementManager.Tracking(p_trackingField, false));
					this.m_counterTrackings[p_trackingField][false].Counter = p_incrementValue;
				}
			}
		}
		// Persistent changes are queued here and written later by CheckAchievementSaveCoroutine,
		// not immediately.
		if (!p_localOnly && !this.m_counterTrackingsToBeSaved.Contains(p_trackingField))
		{
			this.m_counterTrackingsToBeSaved.Add(p_trackingField);
		}
		this.OnCounterTrackingFieldModified(p_trackingField);
	}

	/// <summary>
	/// Works like IncrementTrackingField but assigns p_value instead of adding it, so repeated
	/// calls leave the last value rather than a sum.
	/// </summary>
	public void TrackField(AchievementManager.TrackingField p_trackingField, float p_value, bool p_localOnly = false)
	{
		if (!this.m_counterTrackings.ContainsKey(p_trackingField))
		{
			this.m_counterTrackings.Add(p_trackingField, new Dictionary<bool, AchievementManager.Tracking>());
			this.m_counterTrackings[p_trackingField].Add(true, new AchievementManager.Tracking(p_trackingField, true));
			this.m_counterTrackings[p_trackingField][true].Counter = p_value;
			if (!p_localOnly)
			{
				this.m_counterTrackings[p_trackingField].Add(false, new AchievementManager.Tracking(p_trackingField, false));
				this.m_counterTrackings[p_trackingField][false].Counter = p_value;
			}
		}
		else
		{
			this.m_counterTrackings[p_trackingField][true].Counter = p_value;
			if (!p_localOnly)
			{
				if (this.m_counterTrackings[p_trackingField].ContainsKey(false))
				{
					this.m_counterTrackings[p_trackingField][false].Counter = p_value;
				}
				else
				{
					this.m_counterTrackings[p_trackingField].Add(false, new AchievementManager.Tracking(p_trackingField, false));
					this.m_counterTrackings[p_trackingField][false].Counter = p_value;
				}
			}
		}
		if (!p_localOnly && !this.m_counterTrackingsToBeSaved.Contains(p_trackingField))
		{
			this.m_counterTrackingsToBeSaved.Add(p_trackingField);
		}
		this.OnCounterTrackingFieldModified(p_trackingField);
	}

	/// <summary>
	/// Marks counter achievements for the next check. Passes the session entry, plus the persistent
	/// entry or null when it is absent, to the leaderboard.
	/// </summary>
	private void OnCounterTrackingFieldModified(AchievementManager.TrackingField p_trackingField)
	{
		this.m_hasCounterAchievementCompletionToBeChecked = true;
		this.m_leaderBoardManagerInstance.OnTrackingFieldModified(this.m_counterTrackings[p_trackingField][true], (!this.m_counterTrackings[p_trackingField].ContainsKey(false)) ? null : this.m_counterTrackings[p_trackingField][false], AchievementManager.TrackingType.Counter);
	}

	private void OnTimerTrackingFieldModified(AchievementManager.TrackingField p_trackingField)
	{
		this.m_hasTimerAchievementCompletionToBeChecked = true;
		this.m_leaderBoardManagerInstance.OnTrackingFieldModified(this.m_timerTrackings[p_trackingField][true], (!this.m_timerTrackings[p_trackingField].ContainsKey(false)) ? null : this.m_timerTrackings[p_trackingField][false], AchievementManager.TrackingType.Timer);
	}

	/// <summary>
	/// Maps a bought consumable to its purchase counter. Both tiers of the coin, bat and rocket
	/// boosts share one field, and any other item is ignored.
	/// </summary>
	public void IncrementBoostTracking(ConsumableItemId p_itemId)
	{
		AchievementManager.TrackingField trackingField;
		switch (p_itemId)
		{
		case ConsumableItemId.BOOST_COIN_VALUE1:
		case ConsumableItemId.BOOST_COIN_VALUE2:
			trackingField = AchievementManager.TrackingField.BoughtCoinBoostCount;
			break;
		case ConsumableItemId.BOOST_BAT1:
		case ConsumableItemId.BOOST_BAT2:
			trackingField = AchievementManager.TrackingField.BoughtBatBoostCount;
			break;
		case ConsumableItemId.BOOST_ROCKET1:
		case ConsumableItemId.BOOST_ROCKET2:
			trackingField = AchievementManager.TrackingField.BoughtJetpackBoostCount;
			break;
		case ConsumableItemId.COIN_MAGNET:
			trackingField = AchievementManager.TrackingField.BoughtMagnetBoostCount;
			break;
		case ConsumableItemId.BIG_FUEL_ORBS:
			trackingField = AchievementManager.TrackingField.BoughtFuelBoostCount;
			break;
		default:
			return;
		}
		this.IncrementTrackingField(trackingField, 1f, false);
	}

	/// <summary>
	/// For a new field, creates unpaused entries at zero, so Update starts timing on the next
	/// frame. For an existing field, p_resetTimer chooses between zeroing and continuing from the
	/// current value, and p_localOnly has no effect.
	/// </summary>
	public void StartTimerTracker(AchievementManager.TrackingField p_trackingField, bool p_localOnly = false, bool p_resetTimer = true)
	{
		if (!this.m_timerTrackings.ContainsKey(p_trackingField))
		{
			this.m_timerTrackings.Add(p_trackingField, new Dictionary<bool, AchievementManager.Tracking>());
			this.m_timerTrackings[p_trackingField].Add(true, new AchievementManager.Tracking(p_trackingField, true));
			if (!p_localOnly)
			{
				this.m_timerTrackings[p_trackingField].Add(false, new AchievementManager.Tracking(p_trackingField, false));
			}
		}
		else
		{
			if (p_resetTimer)
			{
				// This zeroes the persistent entry too, so the saved value is overwritten at the
				// next flush.
				this.ResetTimerTracker(p_trackingField);
			}
			else
			{
				this.ResumeTimerTracker(p_trackingField);
			}
		}
	}

	public void ResumeTimerTracker(AchievementManager.TrackingField p_trackingField)
	{
		if (this.m_timerTrackings.ContainsKey(p_trackingField))
		{
			if (this.m_timerTrackings[p_trackingField].ContainsKey(false))
			{
				this.m_timerTrackings[p_trackingField][false].IsTimerPaused = false;
			}
			if (this.m_timerTrackings[p_trackingField].ContainsKey(true))
			{
				this.m_timerTrackings[p_trackingField][true].IsTimerPaused = false;
			}
		}
	}

	/// <summary>
	/// Zeroes and unpauses whichever entries exist; an unknown field is ignored.
	/// </summary>
	public void ResetTimerTracker(AchievementManager.TrackingField p_trackingField)
	{
		if (this.m_timerTrackings.ContainsKey(p_trackingField))
		{
			if (this.m_timerTrackings[p_trackingField].ContainsKey(false))
			{
				this.m_timerTrackings[p_trackingField][false].Timer = 0f;
				this.m_timerTrackings[p_trackingField][false].IsTimerPaused = false;
			}
			if (this.m_timerTrackings[p_trackingField].ContainsKey(true))
			{
				this.m_timerTrackings[p_trackingField][true].Timer = 0f;
				this.m_timerTrackings[p_trackingField][true].IsTimerPaused = false;
			}
		}
	}

	/// <summary>
	/// Pausing keeps the accumulated time, so ResumeTimerTracker continues from it; an unknown
	/// field is ignored.
	/// </summary>
	public void StopTimerTracker(AchievementManager.TrackingField p_trackingField)
	{
		if (this.m_timerTrackings.ContainsKey(p_trackingField))
		{
			if (this.m_timerTrackings[p_trackingField].ContainsKey(false))
			{
				this.m_timerTrackings[p_trackingField][false].IsTimerPaused = true;
			}
			if (this.m_timerTrackings[p_trackingField].ContainsKey(true))
			{
				this.m_timerTrackings[p_trackingField][true].IsTimerPaused = true;
			}
		}
	}

	/// <summary>
	/// Only entry flags change, not the dictionary itself, so iterating Keys here stays valid.
	/// </summary>
	public void StopTimerTrackers()
	{
		foreach (AchievementManager.TrackingField trackingField in this.m_timerTrackings.Keys)
		{
			this.StopTimerTracker(trackingField);
		}
	}

	/// <summary>
	/// Walks only the list for p_trackingType but tests each achievement's goals of both types, so
	/// a mixed achievement needs all its goals met. Ids that are already completed are skipped.
	/// </summary>
	private void CheckAchievementCompletion(AchievementManager.TrackingType p_trackingType)
	{
		List<AchievementManager.Achievement> achievements;
		if (p_trackingType != AchievementManager.TrackingType.Counter)
		{
			achievements = this.m_timerAchievement;
		}
		else
		{
			achievements = this.m_counterAchievement;
		}
		foreach (AchievementManager.Achievement achievement in achievements)
		{
			if (!this.m_completedAchievements.Contains(achievement.AchievementId))
			{
				bool allGoalsMet = true;
				foreach (AchievementManager.TrackingGoal goal in achievement.TrackingGoals)
				{
					AchievementManager.TrackingType trackingType = this.GetTrackingType(goal.Tracking.TrackingField);
					if (trackingType != AchievementManager.TrackingType.Counter)
					{
						if (trackingType == AchievementManager.TrackingType.Timer)
						{
							// Each goal reads the entry chosen by its own session flag. A missing
							// field or a missing entry counts as unmet.
							if (!this.m_timerTrackings.ContainsKey(goal.Tracking.TrackingField) || !this.m_timerTrackings[goal.Tracking.TrackingField].ContainsKey(goal.Tracking.SessionTracking) || this.m_timerTrackings[goal.Tracking.TrackingField][goal.Tracking.SessionTracking].Timer < goal.Goal)
							{
								allGoalsMet = false;
								break;
							}
						}
					}
					else
					{
						if (!this.m_counterTrackings.ContainsKey(goal.Tracking.TrackingField) || !this.m_counterTrackings[goal.Tracking.TrackingField].ContainsKey(goal.Tracking.SessionTracking) || this.m_counterTrackings[goal.Tracking.TrackingField][goal.Tracking.SessionTracking].Counter < goal.Goal)
						{
							allGoalsMet = false;
							break;
						}
					}
				}
				if (allGoalsMet)
				{
					// The id is added to m_completedAchievements inside this call, so later checks
					// skip this achievement.
					this.OnAchievementCompleted(achievement, true);
				}
			}
		}
	}

	/// <summary>
	/// Records and saves the completion. When p_propagateOnNetworks is set, it also sets the static
	/// achievement id and count on the analytics class, logs that event, and passes the achievement
	/// to Achievements.Unlock_Achievement.
	/// </summary>
	private void OnAchievementCompleted(AchievementManager.Achievement p_achievement, bool p_propagateOnNetworks = true)
	{
		this.m_completedAchievements.Add(p_achievement.AchievementId);
		// Rewrites every completed id, not only this one.
		this.SaveAchievements();
		if (p_propagateOnNetworks)
		{
			FlurryWin8.achievementID = p_achievement.AchievementId.ToString();
			FlurryWin8.numOfAchievements++;
			FlurryWin8.logEvent_ACHIEVEMENTS();
			Achievements.Unlock_Achievement(p_achievement);
		}
		InfoConsole.Log("Completed achievement: " + p_achievement.AchievementId, InfoConsoleCategory.Achievements);
	}

	/// <summary>
	/// Rebuilds entries from PlayerPrefs, where -1 is the default for a missing value, so a field
	/// that was never saved gets no entries; a stored value of exactly -1 is treated the same way.
	/// A saved field gets both entries: the persistent one holds the stored value and the session
	/// one starts at zero.
	/// </summary>
	private void LoadTrackings()
	{
		this.m_counterTrackings.Clear();
		foreach (AchievementManager.TrackingField trackingField in Enum.GetValues(typeof(AchievementManager.TrackingField)))
		{
			float savedValue = PlayerPrefs.GetFloat(this.m_playerPrefsTrackingsSaveKeyPrefix + trackingField, -1f);
			if (savedValue != -1f)
			{
				Dictionary<AchievementManager.TrackingField, Dictionary<bool, AchievementManager.Tracking>> dictionary;
				if (this.GetTrackingType(trackingField) == AchievementManager.TrackingType.Counter)
				{
					dictionary = this.m_counterTrackings;
				}
				else
				{
					dictionary = this.m_timerTrackings;
				}
				dictionary.Add(trackingField, new Dictionary<bool, AchievementManager.Tracking>());
				dictionary[trackingField].Add(true, new AchievementManager.Tracking(trackingField, true));
				dictionary[trackingField].Add(false, new AchievementManager.Tracking(trackingField, false));
				if (this.GetTrackingType(trackingField) == AchievementManager.TrackingType.Counter)
				{
					dictionary[trackingField][false].Counter = savedValue;
				}
				else
				{
					dictionary[trackingField][false].Timer = savedValue;
					// Loaded timers start paused, so they count only after StartTimerTracker or
					// ResumeTimerTracker is called.
					dictionary[trackingField][false].IsTimerPaused = true;
					dictionary[trackingField][true].IsTimerPaused = true;
				}
			}
		}
	}

	/// <summary>
	/// Writes the persistent counter under "tracking_" plus the field name; the session entry is
	/// never saved. The field must already be present, which holds for every queued field.
	/// </summary>
	private void SaveCounterTracking(AchievementManager.TrackingField p_trackingField)
	{
		if (this.m_counterTrackings[p_trackingField].ContainsKey(false))
		{
			PlayerPrefs.SetFloat(this.m_playerPrefsTrackingsSaveKeyPrefix + p_trackingField, this.m_counterTrackings[p_trackingField][false].Counter);
		}
	}

	/// <summary>
	/// Uses the same key scheme as counters. A field is either a counter or a timer, so the two
	/// kinds of keys never clash.
	/// </summary>
	private void SaveTimerTracking(AchievementManager.TrackingField p_trackingField)
	{
		if (this.m_timerTrackings[p_trackingField].ContainsKey(false))
		{
			PlayerPrefs.SetFloat(this.m_playerPrefsTrackingsSaveKeyPrefix + p_trackingField, this.m_timerTrackings[p_trackingField][false].Timer);
		}
	}

	/// <summary>
	/// The type is decided by the enum name: BurnDuration is a Timer, while HitCowCount is a
	/// Counter.
	/// </summary>
	public AchievementManager.TrackingType GetTrackingType(AchievementManager.TrackingField p_trackingField)
	{
		return (!p_trackingField.ToString().EndsWith(this.m_trackingFieldTimerSuffix)) ? AchievementManager.TrackingType.Counter : AchievementManager.TrackingType.Timer;
	}

	/// <summary>
	/// Only a stored 1 counts as completed; the -1 default covers ids that were never saved.
	/// </summary>
	private void LoadAchievements()
	{
		this.m_completedAchievements.Clear();
		foreach (AchievementManager.AchievementId achievementId in Enum.GetValues(typeof(AchievementManager.AchievementId)))
		{
			int savedState = PlayerPrefs.GetInt(this.m_playerPrefsAchievementsSaveKeyPrefix + achievementId, -1);
			if (savedState == 1)
			{
				this.m_completedAchievements.Add(achievementId);
			}
		}
	}

	private void SaveAchievements()
	{
		foreach (AchievementManager.AchievementId achievementId in this.m_completedAchievements)
		{
			PlayerPrefs.SetInt(this.m_playerPrefsAchievementsSaveKeyPrefix + achievementId, 1);
		}
	}

	public void OpenAchievementsPanel()
	{
		Main.Call_Delegate_AchievementGetList();
	}

	private void OnDestroy()
	{
	}
}
