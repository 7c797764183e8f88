using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene of a mission. Main builds it once and reloads it on each visit: load() creates the
/// engines, the HUD and the level, destroy() frees them. restart() rebuilds the level of
/// Main.selectedSolarSystem / Main.selectedMission from GameDataBank's mission configuration: the
/// batter and the rabbid on a start planet, planets along the way to the right with coins around
/// them, and the objects the mission's params name.
/// </summary>
public class GameScene : IScene
{
/// STATES

	public IState state_intro = new GameIntroState();
	public IState state_game = new GameState();
	public IState state_pause = new PauseState();
	public IState state_tutImage = new TutorialImageState();
	public IState state_admin = new AdminState();
	public IState state_unlock = new SolarSystemUnlockState();
	public IState state_summary = new SummaryState();
	public IState state_inGameGear = new InGameGearState();
	public IState state_RTSmallScreen = new WRT_SmallGamePauseState();

	// Read by popups and by the title screen while the menu is up, so they exist from the start.
	public StateMachine m_stateMachine = new StateMachine();
	public GameObject fxCoinPickupPrefab = ResourcesDataBank.Instance.FxCoinPickupPrefab;
	public GameObject fxMineExplosionPrefab = ResourcesDataBank.Instance.FxMineExplosionPrefab;
	public GameObject fxRabbidTrailPrefab = ResourcesDataBank.Instance.FxRabbidTrailPrefab;
	public GameObject prefab_cannon = ResourcesDataBank.Instance.Prefab_cannon;
	public GameObject prefab_cow = ResourcesDataBank.Instance.Prefab_cow;
	public GameObject prefab_ufo = ResourcesDataBank.Instance.Prefab_ufo;
	public GameObject prefab_hitterRabbid = ResourcesDataBank.Instance.Prefab_hitterRabbid;
	public PhysicMaterial physMat_default = ResourcesDataBank.Instance.PhysMat_default;
	/// <summary>Depth of the particle effects, in front of the sprites at z 0.</summary>
	public float sfxLayerZ = -10f;

/// ENGINES

	public FEntityEngine m_gameEntityEngine;
	public FEntityEngine m_uiEntityEngine;
	public FSpriteEngine m_gameSpriteEngine;
	public FSpriteEngine m_uiSpriteEngine;
	public FSpriteEngine m_uiSpriteEngine3;
	public FSpriteEngine m_shopSpriteEngine;
	public FSpriteEngine m_titleScreenSpriteEngine;
	public FSpriteEngine m_UIBackgroundSpriteEngine;
	public FSpriteEngine m_gradientSpriteEngine;
	public FSpriteEngine m_gradientBackgroundSpriteEngine;
	public FSpriteEngine m_hudPlanetsSpriteEngine;

/// LEVEL AND HUD

	public GameCamera m_gameCamera;
	public FlyingRabbid m_flyingRabbid;
	public BatterRabbid m_batter;
	public List<Planet> m_planets = new List<Planet>();
	public Chrono GameChrono;
	public MissionDisplayBig MissionDescriptionBig;
	public MissionDisplaySmall MissionDescriptionSmall;
	private GameObject m_sceneLight;
	private PaintSplotFX m_paintSplot;
	private int m_darkOverlaySpriteId = -1;
	private int m_gameEndTicks;
	private GameObject m_blackHoleFx;
	private int m_blackHoleTicks;

/// RUN

	public bool m_isPaused;
	public int m_collectedCoins;
	public int m_collectedGasTanks;
	public int m_cowHitCounter;
	public int m_duckHitCounter;
	public int m_ufoHitCounter;
	/// <summary>Reward coins of the mission, added to the saved coins at its end.</summary>
	public int m_missionCoinsEarned;
	public bool m_lastMissionSucceeded;
	public float m_travelledDistance;
	public Vector2 m_batterLocation;

	public void load()
	{
		m_stateMachine = new StateMachine();
		m_uiEntityEngine = new FEntityEngine(300, Main.m_uiCam, 8);
		UiNotifications.setEntityEngine(m_uiEntityEngine);

		m_uiSpriteEngine = new FSpriteEngine(ResourcesDataBank.Instance.MenuSheetMaterial, Main.m_uiCam, 8, 400, 1024, 1024, false);
		m_uiSpriteEngine3 = new FSpriteEngine(ResourcesDataBank.Instance.MenuSheet3Material, Main.m_uiCam, 8, 100, 1024, 1024, false);
		m_shopSpriteEngine = new FSpriteEngine(ResourcesDataBank.Instance.InGameShopSheetMaterial, Main.m_uiCam, 8, 100, 1024, 1024, false);
		m_titleScreenSpriteEngine = new FSpriteEngine(ResourcesDataBank.Instance.TitleScreenSheetMaterial, Main.m_uiCam, 8, 100, 2048, 2048, false);
		m_UIBackgroundSpriteEngine = new FSpriteEngine(ResourcesDataBank.Instance.UiBackgroundSheetMaterial, Main.m_uiCam, 8, 500, 1024, 128, false);
		m_UIBackgroundSpriteEngine.m_gameObject.transform.position = new Vector3(0f, 0f, 0.1f);
		m_gradientSpriteEngine = new FSpriteEngine(ResourcesDataBank.Instance.GradientMaterial, Main.m_uiCam, 8, 10, 256, 32, false);
		m_gradientBackgroundSpriteEngine = new FSpriteEngine(ResourcesDataBank.Instance.GradientBackgroundMaterial, Main.m_uiCam, 8, 10, 256, 32, false);
		m_hudPlanetsSpriteEngine = new FSpriteEngine(ResourcesDataBank.Instance.SolarSystemUnlockSheetMaterial, Main.m_uiCam, 8, 50, 1024, 1024, false);

		m_sceneLight = new GameObject("SUN");
		m_sceneLight.AddComponent("Light");
		m_sceneLight.light.range = 20000;
		m_sceneLight.light.type = LightType.Directional;
		m_sceneLight.transform.rotation = Quaternion.Euler(new Vector3(10f, 40f, 50f));

		// The strips Coin plays: 4 its shine every 90 ticks, 5 its blink before it vanishes.
		FAnimSupport.createAnimStrip(4, 14, AnimStyle.FORWARD, 1);
		for (int i = 0; i < 14; i++) FAnimSupport.addFrame(4, FrameData.get(SpriteFrame.COIN_1 + i), 2);
		FAnimSupport.createAnimStrip(5, 2, AnimStyle.FORWARD);
		FAnimSupport.addFrame(5, FrameData.get(SpriteFrame.COIN_1), 4);
		FAnimSupport.addFrame(5, FrameData.get(SpriteFrame.EMPTY), 4);

		m_gameCamera = new GameCamera(Main.m_mainCam, this);
		// The chrono's Awake reads the engines above.
		GameChrono = ((GameObject)Object.Instantiate(ResourcesDataBank.Instance.ChronoPrefab)).GetComponent<Chrono>();
		MissionDescriptionBig = new MissionDisplayBig(new Vector2(0f, 40f * Main.m_globalSizeScale), m_uiEntityEngine, m_uiSpriteEngine, Main.m_fontEngineBig);
		MissionDescriptionSmall = new MissionDisplaySmall(new Vector2(0f, -Screen.height * 0.5f + 10f * Main.m_globalSizeScale), m_uiEntityEngine, m_uiSpriteEngine, Main.m_fontEngineSmall);
		((GameState)state_game).createHud();

		FlurryWin8.firstTimeMissionStart = System.DateTime.Now;
		restart();
		m_stateMachine.changeState(state_intro, true);
	}

	/// <summary>A new try of the selected mission: the level is built again from its configuration.</summary>
	public void restart()
	{
		Missions.ResetObjectIndicators();
		if (m_gameEntityEngine != null)
		{
			m_gameEntityEngine.destroy();
			m_gameSpriteEngine.destroy();
		}
		if (m_paintSplot != null)
		{
			m_paintSplot.destroy();
			m_paintSplot = null;
		}
		removeDarkOverlay();
		stopBlackHole();
		ItemManager.Instance.DeactivateAll();
		m_gameEntityEngine = new FEntityEngine(500, Main.m_mainCam, 0);
		m_gameSpriteEngine = new FSpriteEngine(ResourcesDataBank.Instance.SpriteSheetMaterial, Main.m_mainCam, 0, 600, 1024, 512, true, true);

		m_isPaused = false;
		m_collectedCoins = 0;
		m_collectedGasTanks = 0;
		m_cowHitCounter = 0;
		m_duckHitCounter = 0;
		m_ufoHitCounter = 0;
		m_missionCoinsEarned = 0;
		m_lastMissionSucceeded = false;
		m_travelledDistance = 0f;
		m_gameEndTicks = 0;
		Main.CameFromGameEnd = false;
		Timer.TimerValue = 0f;
		Missions.load(Main.selectedSolarSystem);
		Missions.startMission(Main.selectedMission);

		buildLevel();
		m_gameCamera.reset(m_flyingRabbid.m_pos);
		GameChrono.Reset();
		GameChrono.show();
		MissionDescriptionBig.IsMissionFailed = false;
		MissionDescriptionBig.refresh();
		MissionDescriptionSmall.refresh();
		((GameState)state_game).startRun();

		FlurryWin8.firstTryStartTime = System.DateTime.Now;
		AudioStorage.playMusic(HSound.CHILI_WITHOUTVOCALS_01, 0.6f, "gameMusic", true);
		resumeGame();
	}

	private void buildLevel()
	{
		GameDataBank.MissionParamTypeTimeConfigurationClass mission = GameDataBank.Instance.MissionsConfiguration.SolarSystems[Main.selectedSolarSystem].Missions[Main.selectedMission];
		// The same level at every try of a mission.
		Random.seed = Main.selectedSolarSystem * 100 + Main.selectedMission;
		List<string> objects = new List<string>();
		for (int i = 1; i < mission.MissionParams.Count; i++)
		{
			objects.Add(mission.MissionParams[i].MissionParam);
		}
		int targetCount = Missions.getTargetCount(mission);
		int coinsPerPlanet = mission.MissionOptions.Contains(GameDataBank.MissionOptions.NoRandomCoins) ? 0 : 8;
		int planetCount = 3 + Main.selectedSolarSystem / 4;

		m_planets = new List<Planet>();
		Planet.nearestPlanet = -1;
		const int START_RADIUS = 150;
		m_planets.Add(new Planet("StartPlanet", "InGame/Textures/planet", Vector2.zero, string.Empty, m_gameEntityEngine, 150, 260, START_RADIUS, false, false, 0, 0, 1, new Vector2(20f, 80f), 0));
		for (int i = 1; i <= planetCount; i++)
		{
			int radius = Random.Range(100, 200);
			Vector2 pos = new Vector2(900f * i, (i % 2 == 0 ? 1f : -1f) * Random.Range(100f, 250f));
			bool sun = i == 1 && objects.Contains("SUN");
			bool frozen = i == 2 && Main.selectedSolarSystem % 2 == 1;
			// The landing target is the first planet, ahead of a launch on a slight climb; so is a sun,
			// which the rabbid must pass to catch fire, and the first planet of the ducks.
			string tag = mission.MissionType == MissionType.LandOnPlanet && i == 1 ? objects[0] : string.Empty;
			if (tag != string.Empty || sun || (i == 1 && objects.Contains("DUCK"))) pos.y = START_RADIUS + 18f + 0.2f * pos.x;
			m_planets.Add(new Planet("Planet" + i, sun ? "InGame/Textures/sun" : frozen ? "InGame/Textures/ice" : "InGame/Textures/planet", pos, tag, m_gameEntityEngine, 250, radius * 5 / 2, radius, sun, frozen, coinsPerPlanet, 40, 1, new Vector2(20f, 80f), 1500));
		}

		m_batterLocation = new Vector2(-30f, START_RADIUS + 25f);
		m_batter = new BatterRabbid(m_batterLocation);
		m_flyingRabbid = new FlyingRabbid(new Vector2(0f, START_RADIUS + 18f));

		// A line of coins along the first stretch of a launch to the right.
		for (int i = 1; i <= 5; i++)
		{
			new Coin(new Vector2(100f * i + 100f, START_RADIUS + 18f + 20f * i), null);
		}

		// The objects named by the params, in the gaps between the planets around the height of
		// the flight; the mission's own target gets one more than its count.
		int slot = 0;
		foreach (string item in objects)
		{
			int amount = (item == objects[0] && mission.MissionType != MissionType.LandOnPlanet) ? targetCount + 1 : 1;
			for (int n = 0; n < amount; n++, slot++)
			{
				int gap = slot % planetCount;
				Vector2 pos = new Vector2(900f * gap + 450f + Random.Range(-100f, 100f), START_RADIUS + 100f + Random.Range(-150f, 150f) + 60f * (slot / planetCount));
				// Targets to hit while burning wait past the sun, on the launch line.
				if (mission.MissionType == MissionType.HitObjectsWhileBurning && item == objects[0]) pos = new Vector2(1300f + 500f * n, START_RADIUS + 18f + 0.2f * (1300f + 500f * n));
				switch (item)
				{
					case "COW":
						new Cow(pos);
						break;
					case "UFO":
						new Ufo(pos);
						break;
					case "DUCK":
						// On the side of its planet that faces the batter, where a flight from it comes in.
						Vector2 toBatter = m_batterLocation - m_planets[1 + gap].m_pos;
						new SurfaceBouncer(Mathf.Atan2(toBatter.x, -toBatter.y) * Mathf.Rad2Deg, m_planets[1 + gap]);
						break;
					case "CANNON":
						new SpaceCannon(pos, 80f, 0.6f);
						break;
					case "BUBBLE":
						new CoinBubble(pos, 8);
						break;
					case "RING":
						new BlueCoinRing(pos, 6);
						break;
				}
			}
		}
	}

/// RUNNING

	public void updateLogic()
	{
		m_stateMachine.update(true);
		m_uiEntityEngine.update();
		if (!m_isPaused)
		{
			m_gameEntityEngine.update();
			updateBlackHole();
		}
		updateGameEnd();
	}

	/// <summary>
	/// After the last mission of the last system, the summary drops its buttons, reward and timer,
	/// then the menu opens on the credits.
	/// </summary>
	private void updateGameEnd()
	{
		if (!Main.CameFromGameEnd || m_stateMachine.getCurrentState() != state_summary || m_stateMachine.isWaitingForStateChange())
		{
			return;
		}
		m_gameEndTicks++;
		if (m_gameEndTicks == 120)
		{
			SummaryState summary = (SummaryState)state_summary;
			summary.HideButtons();
			summary.OnPlayerFinishedTheGame();
		}
		else if (m_gameEndTicks == 240)
		{
			Main.m_sceneManager.changeScene(Main.m_menuScene);
		}
	}

	public void updateVisuals()
	{
		m_gameSpriteEngine.update();
		m_uiSpriteEngine.update();
		m_uiSpriteEngine3.update();
		m_shopSpriteEngine.update();
		m_titleScreenSpriteEngine.update();
		m_UIBackgroundSpriteEngine.update();
		m_gradientSpriteEngine.update();
		m_gradientBackgroundSpriteEngine.update();
		m_hudPlanetsSpriteEngine.update();
		Main.m_fontEngineSmall.update();
		Main.m_fontEngineBig.update();
	}

	public void pauseGame()
	{
		m_isPaused = true;
		m_flyingRabbid.m_rigidbody.isKinematic = true;
		GameState.stopFlightTrackers();
	}

	/// <summary>Gives the music and the live sounds back the volume the pause took from them, as the switches allow.</summary>
	public void resumeGame()
	{
		m_isPaused = false;
		m_flyingRabbid.m_rigidbody.isKinematic = !m_flyingRabbid.m_hasBeenLaunched;
		AudioStorage.setMusicVolume(1f);
		for (int i = 0; i < Main.m_soundEngine.m_maxTotalSounds; i++)
		{
			FSound sound = Main.m_soundEngine.m_sounds[i];
			if (sound.alive && i != AudioStorage.playingMusicId)
			{
				Main.m_soundEngine.setSoundVolume(i, Options.pref_soundsOn ? sound.startVolume : 0f);
			}
		}
	}

	/// <summary>Dims the game under the interface, as a mission ends.</summary>
	public void addDarkOverlay()
	{
		if (m_darkOverlaySpriteId < 0)
		{
			m_darkOverlaySpriteId = m_UIBackgroundSpriteEngine.addSprite(Vector2.zero, FrameData.get(SpriteFrame.EMPTY));
			m_UIBackgroundSpriteEngine.setSpriteDimensions(m_darkOverlaySpriteId, Screen.width, Screen.height);
			m_UIBackgroundSpriteEngine.setSpriteColor(m_darkOverlaySpriteId, new Color(0f, 0f, 0f, 0.5f), true);
			m_UIBackgroundSpriteEngine.setSpriteOrder(m_darkOverlaySpriteId, -1000);
		}
	}

	public void removeDarkOverlay()
	{
		if (m_darkOverlaySpriteId >= 0)
		{
			m_UIBackgroundSpriteEngine.removeSprite(m_darkOverlaySpriteId);
			m_darkOverlaySpriteId = -1;
		}
	}

	/// <summary>Paint splashes over the screen when the rabbid crashes into a planet; gone at the next try.</summary>
	public void splatScreen()
	{
		if (m_paintSplot == null)
		{
			m_paintSplot = new PaintSplotFX(Vector2.zero, new Vector2(Screen.width * 0.8f, Screen.height * 0.5f), 0.5f, ToolBox.getDoubleColor(221, 0, 254, 200), m_uiEntityEngine, m_uiSpriteEngine);
		}
	}

	public bool IsBlackHoleEffectActive()
	{
		return m_blackHoleFx != null;
	}

	/// <summary>
	/// The black hole boost, bought before the launch: for its ticks the rabbid is pulled towards
	/// the last planet (FlyingRabbid) and cannot boost.
	/// </summary>
	public void startBlackHole()
	{
		int ticks = 0;
		ItemManager.Instance.applyItemEffect(ConsumableItemEffectType.BlackHole, ref ticks);
		if (ticks > 0)
		{
			m_blackHoleTicks = ticks;
			m_blackHoleFx = FxDataBank.Instance.GetBlackHoleFx();
			Main.m_soundEngine.playSound(AudioStorage.get(HSound.CANNON_LOOP), 0.7f, true, "blackhole");
		}
	}

	private void updateBlackHole()
	{
		if (m_blackHoleFx != null)
		{
			m_blackHoleFx.transform.position = m_flyingRabbid.m_pos;
			m_blackHoleTicks--;
			if (m_blackHoleTicks <= 0)
			{
				stopBlackHole();
			}
		}
	}

	private void stopBlackHole()
	{
		if (m_blackHoleFx != null)
		{
			Object.Destroy(m_blackHoleFx);
			m_blackHoleFx = null;
			Main.m_soundEngine.removeAllSoundsWithTag("blackhole");
		}
	}

	public static void createSingleShotParticleEffect(Vector3 position, GameObject fxPrefab, float duration)
	{
		position.z = Main.m_gameScene.sfxLayerZ;
		GameObject fx = (GameObject)Object.Instantiate(fxPrefab, position, Quaternion.identity);
		Object.Destroy(fx, duration);
	}

/// ENDING

	public void destroy()
	{
		// The current state leaves first, while everything it uses still exists.
		m_stateMachine.destroy();
		// A hint waiting for an action of this scene (the launch) goes with it.
		UiNotifications.removePopupNotificationOfType(PopupType.TextWhileActionNotCompleted);
		((GameState)state_game).destroyHud();
		stopBlackHole();
		ItemManager.Instance.DeactivateAll();
		// At once: the chrono draws with the engines destroyed below.
		Object.DestroyImmediate(GameChrono.gameObject);
		GameChrono = null;
		Object.Destroy(m_sceneLight);
		if (m_paintSplot != null)
		{
			m_paintSplot.destroy();
			m_paintSplot = null;
		}
		m_darkOverlaySpriteId = -1;

		m_gameEntityEngine.destroy();
		m_gameEntityEngine = null;
		m_gameSpriteEngine.destroy();
		m_uiEntityEngine.destroy();
		m_uiSpriteEngine.destroy();
		m_uiSpriteEngine3.destroy();
		m_shopSpriteEngine.destroy();
		m_titleScreenSpriteEngine.destroy();
		m_UIBackgroundSpriteEngine.destroy();
		m_gradientSpriteEngine.destroy();
		m_gradientBackgroundSpriteEngine.destroy();
		m_hudPlanetsSpriteEngine.destroy();

		Main.m_fontEngineSmall.clear();
		Main.m_fontEngineBig.clear();
	}
}
