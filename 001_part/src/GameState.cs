using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Playing the mission: the batter hits the rabbid on a swipe that starts near it, the jetpack
/// boosts while the boost button is held and fuel is left, and the mission ends on its goal (type
/// and params), or on a landing, a flight lost in space or twice the last time objective. The HUD
/// is built once per scene load (createHud) and shown while this state runs.
/// </summary>
public class GameState : State
{
	private const float LOST_IN_SPACE_DISTANCE = 2500f;
	private const int END_DELAY_TICKS = 30;

	public BoostButton m_boostButton;
	public BuyBoostsPanel m_boostPanel;
	public MenuButton m_pauseButton;
	public MenuButton m_resetButton;

	private GameScene m_scene;
	private MenuButton m_shopButton;
	private MenuButton m_refillButton;
	private CoinCounter m_coinCounter;
	private TimerDisplay m_timerDisplay;
	private DistanceMeter m_distanceMeter;
	private FreezeMeter m_freezeMeter;
	private SwipeHelper m_swipeHelper;
	private int m_fuelBackSpriteId;
	private int m_fuelFillSpriteId;
	private Vector2 m_fuelFillPos;

	private float m_startFuel;
	private int m_refillCount;
	private bool m_tutorialsQueued;
	private bool m_swiping;
	private Vector2 m_swipeStart;
	private Vector2 m_lastPos;
	/// <summary>Top speed of the app session, for the Speed tracking; kept over the missions.</summary>
	private float m_topSpeed;
	/// <summary>Ticks left before the end of the mission goes on to the unlock step, -1 while playing.</summary>
	private int m_endTimer = -1;

	public void createHud()
	{
		m_scene = Main.m_gameScene;
		FEntityEngine ui = m_scene.m_uiEntityEngine;
		float scale = Main.m_globalSizeScale;
		float left = -Screen.width * 0.5f, right = Screen.width * 0.5f, top = Screen.height * 0.5f, bottom = -Screen.height * 0.5f;

		m_pauseButton = new MenuButton(FrameData.get(SpriteFrame.PAUSE_BOX), new Vector2(left + 40f * scale, top - 40f * scale), 0.5f, ui, m_scene.m_uiSpriteEngine);
		m_pauseButton.addImage(FrameData.get(SpriteFrame.SYMBOL_PAUSE), Vector2.zero);
		m_pauseButton.setOrder(100);
		m_resetButton = new MenuButton(FrameData.get(SpriteFrame.SYMBOL_RETRY), new Vector2(right - 40f * scale, top - 40f * scale), 0.5f, ui, m_scene.m_uiSpriteEngine3);
		m_resetButton.setOrder(100);
		m_coinCounter = new CoinCounter(new Vector2(right - 75f * scale, top - 90f * scale), ui, m_scene.m_uiSpriteEngine, Main.m_fontEngineSmall, 0.25f, m_scene.m_shopSpriteEngine);
		m_shopButton = new MenuButton(FrameData.get(SpriteFrame.MENU1_SHOP_BUTTON), new Vector2(left + 50f * scale, bottom + 40f * scale), 0.45f, ui, m_scene.m_uiSpriteEngine);
		m_shopButton.setOrder(100);
		m_boostPanel = new BuyBoostsPanel(Vector2.zero, ui, m_scene.m_shopSpriteEngine, Main.m_fontEngineSmall, m_coinCounter);
		m_boostButton = new BoostButton(new Vector2(right - 70f * scale, bottom + 70f * scale));
		m_refillButton = new MenuButton(FrameData.get(SpriteFrame.REFILL_ICON), new Vector2(right - 70f * scale, bottom + 160f * scale), 0.5f, ui, m_scene.m_uiSpriteEngine);
		m_refillButton.setOrder(100);

		m_timerDisplay = new TimerDisplay(new Vector2(0f, top - 110f * scale), ui, m_scene.m_uiSpriteEngine, Main.m_fontEngineSmall);
		m_distanceMeter = new DistanceMeter(new Vector2(left + 200f * scale, top - 40f * scale), ui, m_scene.m_uiSpriteEngine, Main.m_fontEngineSmall);
		m_freezeMeter = new FreezeMeter(new Vector2(left + 30f * scale, top - 110f * scale), ui, m_scene.m_uiSpriteEngine, Main.m_fontEngineSmall);

		// The fuel gauge: the fill shrinks from the right as fuel is used.
		FFrame fillFrame = FrameData.get(SpriteFrame.FUEL_FILL);
		Vector2 gaugePos = new Vector2(left + 30f * scale, bottom + 120f * scale);
		m_fuelBackSpriteId = m_scene.m_uiSpriteEngine.addSprite(gaugePos, FrameData.get(SpriteFrame.FUEL_BG));
		m_fuelFillPos = gaugePos - new Vector2(fillFrame.width * 0.5f, 0f);
		m_fuelFillSpriteId = m_scene.m_uiSpriteEngine.addSprite(gaugePos, fillFrame);
		m_scene.m_uiSpriteEngine.setSpriteOrder(m_fuelFillSpriteId, 10);

		setHudVisible(false);
	}

	public void destroyHud()
	{
		m_pauseButton.destroy();
		m_resetButton.destroy();
		m_coinCounter.destroy();
		m_shopButton.destroy();
		m_boostPanel.destroy();
		m_boostButton.destroy();
		m_refillButton.destroy();
		m_timerDisplay.destroy();
		m_distanceMeter.destroy();
		m_freezeMeter.destroy();
		m_scene.m_uiSpriteEngine.removeSprite(m_fuelBackSpriteId);
		m_scene.m_uiSpriteEngine.removeSprite(m_fuelFillSpriteId);
	}

	/// <summary>A new run of the mission: called by GameScene.restart once the level is built.</summary>
	public void startRun()
	{
		m_endTimer = -1;
		m_refillCount = 0;
		m_tutorialsQueued = false;
		m_startFuel = m_scene.m_flyingRabbid.m_fuel;
		m_lastPos = m_scene.m_flyingRabbid.m_pos;
		m_boostButton.hide(true, true);
		m_boostPanel.hide();
		m_distanceMeter.animateOut();
	}

	public override void enter(IStatedObject _parent)
	{
		m_scene = Main.m_gameScene;
		setHudVisible(true);
		m_scene.MissionDescriptionBig.animateOut(false);
		m_scene.MissionDescriptionSmall.animateIn();
		m_scene.GameChrono.show();
		m_swiping = false;

		if (!m_scene.m_flyingRabbid.m_hasBeenLaunched)
		{
			m_swipeHelper = new SwipeHelper(getBatterScreenPosition() - new Vector2(Screen.width, Screen.height) * 0.5f, m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, Main.m_fontEngineSmall);
			queueTutorials();
		}
		else if (m_endTimer < 0 && !noJetpack())
		{
			m_boostButton.show();
		}
	}

	/// <summary>The first missions of the first system explain the launch, the jetpack and the boosts until they have a star.</summary>
	private void queueTutorials()
	{
		if (m_tutorialsQueued || Main.selectedSolarSystem != 0 || Missions.GetWonStars(0, Main.selectedMission) > 0)
		{
			return;
		}
		m_tutorialsQueued = true;
		if (Main.selectedMission == 0)
		{
			UiNotifications.AddTextUntilActionCompleted(Strings.get(StringID.MD_TUT_LAUNCH), PopupAction.LaunchFlyingRabbit);
		}
		else if (Main.selectedMission == 2)
		{
			UiNotifications.AddTextUntilActionCompleted(Strings.get(StringID.TUTO_SHOP2), PopupAction.OpenInGameShop, false, new List<int> { m_shopButton.m_entityId }, new List<FEntityEngine> { m_scene.m_uiEntityEngine });
		}
	}

	public override void execute()
	{
		if (m_endTimer >= 0)
		{
			m_endTimer--;
			if (m_endTimer < 0)
			{
				m_scene.m_stateMachine.changeState(m_scene.state_unlock, true);
			}
			return;
		}
		if (m_pauseButton.wasReleased || Main.BACK_KEY_PRESSED)
		{
			m_scene.m_stateMachine.changeState(m_scene.state_pause, true);
			return;
		}
		if (m_resetButton.wasReleased)
		{
			// The state is entered again and executed at once in this tick: one release, one try.
			m_resetButton.wasReleased = false;
			resetMission();
			m_scene.m_stateMachine.changeState(m_scene.state_game, true);
			return;
		}
		// A popup that pauses the game holds it here.
		if (m_scene.m_isPaused)
		{
			return;
		}

		m_scene.m_gameCamera.FollowFlyingRabbit();
		// Completed from outside the flight, as by the admin panel's win.
		if (Missions.isRunComplete())
		{
			endMission(true);
			return;
		}
		FlyingRabbid rabbid = m_scene.m_flyingRabbid;
		if (!rabbid.m_hasBeenLaunched)
		{
			if (m_shopButton.wasReleased)
			{
				if (m_boostPanel.IsShown)
				{
					m_boostPanel.hide();
				}
				else
				{
					m_boostPanel.show();
					m_boostPanel.SetPosition(new Vector2(0f, 40f * Main.m_globalSizeScale));
				}
			}
			checkSwipe();
			return;
		}

		int seconds = (int)Timer.TimerValue;
		Timer.TimerValue += Main.LOGIC_TICK;
		// A "fly for N seconds" panel counts each whole second of the flight.
		if ((int)Timer.TimerValue != seconds && Missions.getMissionConfiguration(Main.selectedMission).MissionType == MissionType.TimedFly)
		{
			MissionDisplaySmall.refreshPanel = true;
		}
		float step = Vector2.Distance(rabbid.m_pos, m_lastPos);
		m_scene.m_travelledDistance += step;
		m_lastPos = rabbid.m_pos;
		updateBoost(rabbid);
		trackFlight(rabbid, step);
		judgeMission(rabbid);
	}

	/// <summary>
	/// The achievement trackings of a tick of flight: its timers run while the flight is played
	/// (stopFlightTrackers stops them), the no-boost timer starting again from each boost; the
	/// distance in the DistanceMeter's unit and the session's top speed.
	/// </summary>
	private void trackFlight(FlyingRabbid rabbid, float step)
	{
		AchievementManager achievements = AchievementManager.Instance;
		achievements.StartTimerTracker(AchievementManager.TrackingField.FlightWithoutFailingDuration, false, false);
		achievements.StartTimerTracker(AchievementManager.TrackingField.FlightWithoutBoostDuration, false, rabbid.m_isBoosting);
		if (rabbid.m_burning) achievements.StartTimerTracker(AchievementManager.TrackingField.BurnDuration, false, false);
		else achievements.StopTimerTracker(AchievementManager.TrackingField.BurnDuration);
		achievements.IncrementTrackingField(AchievementManager.TrackingField.TravelledMile, step);
		if (rabbid.m_speed.magnitude > m_topSpeed)
		{
			m_topSpeed = rabbid.m_speed.magnitude;
			// The session entry only: HIGH_SPEED reads it, and a lifetime top would be overwritten.
			achievements.TrackField(AchievementManager.TrackingField.Speed, m_topSpeed, true);
		}
	}

	/// <summary>The flight's timers stop with the game (GameScene.pauseGame) and when this state is left.</summary>
	public static void stopFlightTrackers()
	{
		AchievementManager.Instance.StopTimerTracker(AchievementManager.TrackingField.FlightWithoutFailingDuration);
		AchievementManager.Instance.StopTimerTracker(AchievementManager.TrackingField.FlightWithoutBoostDuration);
		AchievementManager.Instance.StopTimerTracker(AchievementManager.TrackingField.BurnDuration);
	}

	private Vector2 getBatterScreenPosition()
	{
		return m_scene.m_gameCamera.Camera.WorldToScreenPoint(m_scene.m_batterLocation);
	}

	/// <summary>
	/// A swipe that starts near the batter launches the rabbid along the swipe, never below a
	/// slight climb; swiping to the left makes the batter hit to the left.
	/// </summary>
	private void checkSwipe()
	{
		int touchId = FTouchManager.getFirstTouchId(TouchPhase.Began);
		if (touchId >= 0 && Vector2.Distance(FTouchManager.m_touches[touchId].position, getBatterScreenPosition()) < 220f * Main.m_globalSizeScale)
		{
			m_swiping = true;
			m_swipeStart = FTouchManager.m_touches[touchId].position;
		}
		touchId = FTouchManager.getFirstTouchId(TouchPhase.Ended);
		if (m_swiping && touchId >= 0)
		{
			m_swiping = false;
			Vector2 swipe = FTouchManager.m_touches[touchId].position - m_swipeStart;
			if (swipe.magnitude > 40f * Main.m_globalSizeScale)
			{
				Vector2 direction = swipe.normalized;
				direction.y = Mathf.Max(direction.y, 0.2f);
				launch(direction, swipe.x < 0f);
			}
		}
	}

	private void launch(Vector2 direction, bool left)
	{
		m_scene.m_batter.hit(left);
		m_scene.m_flyingRabbid.launch(direction);
		m_scene.startBlackHole();
		FxDataBank.Instance.PlayBatteHitFx();
		FlurryWin8.firstLaunchTime = System.DateTime.Now;
		FlurryWin8.logEvent_RABBIT_POS();

		m_swipeHelper.destroy();
		m_swipeHelper = null;
		UiNotifications.removePopupNotificationOfType(PopupType.TextWhileActionNotCompleted);
		m_boostPanel.hide();
		m_shopButton.setVisibility(false);
		m_distanceMeter.animateIn();
		if (!noJetpack())
		{
			m_boostButton.show();
			if (m_tutorialsQueued && Main.selectedMission == 0)
			{
				UiNotifications.AddTextUntilActionCompleted(Strings.get(StringID.TUTO_TOUCH_SCREEN_JETPACK), PopupAction.Touch);
			}
		}
	}

	private bool noJetpack()
	{
		return Missions.getMissionConfiguration(Main.selectedMission).MissionOptions.Contains(GameDataBank.MissionOptions.NoJetPack);
	}

	/// <summary>
	/// Fuel goes while boosting, and by the idle consumption while not; an empty jetpack only
	/// sputters, and the refill button buys a full tank at the next refill price.
	/// </summary>
	private void updateBoost(FlyingRabbid rabbid)
	{
		bool infiniteFuel = Missions.getMissionConfiguration(Main.selectedMission).MissionOptions.Contains(GameDataBank.MissionOptions.InfiniteFuel);
		bool boosting = m_boostButton.Shown && m_boostButton.m_button.isDown && rabbid.m_fuel > 0f && !m_scene.IsBlackHoleEffectActive();
		rabbid.setBoosting(boosting);
		if (!infiniteFuel)
		{
			rabbid.m_fuel = Mathf.Max(0f, rabbid.m_fuel - (boosting ? Options.a_boostConsumption : Options.a_boostIdleConsumption));
		}
		if (m_boostButton.Shown && m_boostButton.m_button.wasPressed && rabbid.m_fuel <= 0f)
		{
			FxDataBank.Instance.PlayEmptyJetpackFx();
		}

		m_refillButton.setVisibility(m_boostButton.Shown && rabbid.m_fuel <= 0f);
		if (m_refillButton.wasReleased)
		{
			List<int> prices = GameDataBank.Instance.PrizesConfiguration.RefillFuelPrizes;
			int price = prices[Mathf.Min(m_refillCount, prices.Count - 1)];
			if (Options.s_coins >= price)
			{
				Options.SpendCoins(price);
				rabbid.m_fuel = m_startFuel;
				m_refillCount++;
				AchievementManager.Instance.IncrementTrackingField(AchievementManager.TrackingField.RefilledFuelCount);
				FlurryWin8.numRefuel++;
			}
			else
			{
				m_coinCounter.wobble();
			}
		}

		FFrame fillFrame = FrameData.get(SpriteFrame.FUEL_FILL);
		float width = fillFrame.width * rabbid.m_fuel / m_startFuel;
		m_scene.m_uiSpriteEngine.setSpriteDimensions(m_fuelFillSpriteId, width, fillFrame.height);
		m_scene.m_uiSpriteEngine.setSpritePosition(m_fuelFillSpriteId, m_fuelFillPos + new Vector2(width * 0.5f, 0f));
	}

	private void judgeMission(FlyingRabbid rabbid)
	{
		GameDataBank.MissionParamTypeTimeConfigurationClass mission = Missions.getMissionConfiguration(Main.selectedMission);
		GameDataBank.FlyingRabbitConfigurationClass flying = GameDataBank.Instance.FlyingRabbitConfiguration;
		bool success;
		if (mission.MissionType == MissionType.LandOnPlanet)
		{
			success = rabbid.m_groundPlanet != null && rabbid.m_groundPlanet.m_missionTag == mission.MissionParams[1].MissionParam && rabbid.m_groundTime >= flying.NeededGroundTimeToLand;
		}
		else
		{
			success = Missions.getProgress(mission) >= Missions.getTargetCount(mission);
		}

		if (success)
		{
			endMission(true);
		}
		else if (rabbid.m_groundTime >= flying.NeededGroundTimeToLoose
			|| Timer.TimerValue >= mission.TimeObjectives[1].TimeObjective * 2
			|| Planet.nearestPlanet < 0
			|| Vector2.Distance(rabbid.m_pos, m_scene.m_planets[Planet.nearestPlanet].m_pos) - m_scene.m_planets[Planet.nearestPlanet].m_planetRadius > LOST_IN_SPACE_DISTANCE)
		{
			// Come to rest on a planet that is not the goal: a crash.
			if (rabbid.m_groundTime >= flying.NeededGroundTimeToLoose)
			{
				AchievementManager.Instance.IncrementTrackingField(AchievementManager.TrackingField.CrashedCount);
			}
			endMission(false);
		}
	}

	/// <summary>
	/// The stars won and the coins for the new ones are saved, then the game dims and stops for a
	/// moment before the unlock step.
	/// </summary>
	private void endMission(bool success)
	{
		m_scene.m_lastMissionSucceeded = success;
		m_scene.m_flyingRabbid.setBoosting(false);
		m_boostButton.hide(true);
		m_refillButton.setVisibility(false);
		UiNotifications.removePopupNotificationOfType(PopupType.TextWhileActionNotCompleted);

		if (success)
		{
			if (!Missions.isRunComplete())
			{
				Missions.setMissionAsComplete(Main.selectedMission, Missions.getStarsForTime(Main.selectedMission, Timer.TimerValue));
			}
			m_scene.m_missionCoinsEarned = GetEarnedCoins(Missions.getWonStarsCount(), Missions.RealWonStars);
			Options.AddCoins(m_scene.m_missionCoinsEarned, false, false);

			List<GameDataBank.SolarSystemConfigurationClass> systems = GameDataBank.Instance.MissionsConfiguration.SolarSystems;
			if (Main.selectedSolarSystem == systems.Count - 1 && Main.selectedMission == systems[Main.selectedSolarSystem].Missions.Count - 1)
			{
				Main.CameFromGameEnd = true;
			}
		}
		else
		{
			AchievementManager.Instance.ResetTimerTracker(AchievementManager.TrackingField.FlightWithoutFailingDuration);
		}
		Options.stat_totalAirmiles += (int)m_scene.m_travelledDistance;
		Options.save();

		m_scene.addDarkOverlay();
		m_scene.pauseGame();
		m_endTimer = END_DELAY_TICKS;
	}

	public override void exit()
	{
		stopFlightTrackers();
		setHudVisible(false);
		m_boostButton.hide(true, true);
		m_scene.m_flyingRabbid.setBoosting(false);
		if (m_swipeHelper != null)
		{
			m_swipeHelper.destroy();
			m_swipeHelper = null;
		}
	}

	private void setHudVisible(bool visible)
	{
		m_pauseButton.setVisibility(visible);
		m_resetButton.setVisibility(visible);
		m_shopButton.setVisibility(visible && !m_scene.m_flyingRabbid.m_hasBeenLaunched);
		m_refillButton.setVisibility(false);
		m_scene.m_uiSpriteEngine.setSpriteVisibility(m_fuelBackSpriteId, visible);
		m_scene.m_uiSpriteEngine.setSpriteVisibility(m_fuelFillSpriteId, visible);
		foreach (UiEntityBase widget in new UiEntityBase[] { m_coinCounter, m_timerDisplay, m_distanceMeter, m_freezeMeter })
		{
			m_scene.m_uiEntityEngine.setEntityVisualScale(widget.m_entityId, visible ? 1f : 0f);
		}
		if (!visible)
		{
			m_boostPanel.hide();
		}
	}

	/// <summary>Bought in the boost panel: the jetpack gets its upgraded flame for a jetpack boost.</summary>
	public void SetActiveBoost(ConsumableItemId itemId)
	{
		foreach (ConsumableItemEffect effect in GameDataBank.Instance.ConsumableItemsConfiguration.GetConsumableItemConf(itemId).Effects)
		{
			if (effect.Type == ConsumableItemEffectType.JetpackPower)
			{
				m_scene.m_flyingRabbid.useUpgradedJetpackFx();
			}
		}
		m_boostPanel.hide();
	}

	/// <summary>Retry: a new try of the same mission.</summary>
	public void resetMission()
	{
		FlurryWin8.TryID++;
		FlurryWin8.isMissionRetried = true;
		m_scene.m_lastMissionSucceeded = false;
		m_scene.restart();
	}

	/// <summary>
	/// Coins for the newStars best of the stars won, at the solar system's reward for each star:
	/// with rewards 5, 10 and 15, winning 3 stars where 1 was saved gives 10 + 15.
	/// </summary>
	public int GetEarnedCoins(int stars, int newStars)
	{
		GameDataBank.SolarSystemConfigurationClass system = GameDataBank.Instance.MissionsConfiguration.SolarSystems[Main.selectedSolarSystem];
		int[] rewards = new int[] { system.Reward1Star, system.Reward2Star, system.Reward3Star };
		int coins = 0;
		for (int star = Mathf.Max(stars - newStars, 0); star < stars; star++)
		{
			coins += rewards[star];
		}
		return coins;
	}
}
