/*
 * Sets the game up when Unity wakes this component: three cameras split by layer 8, the saved
 * language and options, the shared sound and font engines, and a scene manager that starts on the
 * menu. Each frame Update takes input and checks the window shape. It then runs as many fixed
 * 1/30-second logic ticks as the elapsed time covers, and updates the visuals once. Nearly all
 * state is static, so other classes read cameras, engines, scale and flags straight off Main after
 * Awake.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The scene's MonoBehaviour that Unity calls: it builds the cameras, the shared engines and both
/// scenes, runs the logic ticks and the visuals each frame, and is the bridge through which the
/// host app serves the game (Delegate_* slots, set before Unity starts).
/// </summary>
public class Main : MonoBehaviour
{
	// Inspector settings
	public bool AdminMode;
	/// <summary>
	/// Only readable from outside through IsDemoModeEnabled, which answers false until Awake has
	/// stored this instance.
	/// </summary>
	public bool DemoMode;
	/// <summary>Address of the remote price list (http:// or file://); empty means none.</summary>
	public string PrizesInformationsUrl = "";

	/// <summary>
	/// One logic step, about 0.0333 seconds; Update runs whole steps of this length whatever the
	/// frame rate, so game logic advances 30 times a second on average.
	/// </summary>
	public const float LOGIC_TICK = 1f / 30f;

	// Scenes and engines
	public static SceneManager m_sceneManager;
	public static MenuScene m_menuScene;
	public static GameScene m_gameScene;
	public static Camera m_mainCam;
	public static Transform m_mainCamTransform;
	public static Camera m_uiCam;
	public static Camera m_missionCompleteCam;
	public static FSoundEngine m_soundEngine;
	public static FFontEngine m_fontEngineSmall;
	public static FFontEngine m_fontEngineBig;
	/// <summary>
	/// Set in Awake to screen height over 320, so a 768-pixel-high screen gives 2.4;
	/// m_realGlobalScale starts equal to it.
	/// </summary>
	public static float m_globalSizeScale = 1f;
	public static float m_realGlobalScale = 1f;

	// Navigation
	public static bool cameFromSplash;
	public static bool cameFromGameScene;
	public static bool CameFromGameEnd;
	public static int selectedSolarSystem;
	public static int selectedMission;

	// Input
	public static bool BACK_KEY_PRESSED;
	/// <summary>
	/// Raised by Update when Escape is pressed and never lowered in this class, so whoever handles
	/// the back action must clear it.
	/// </summary>
	public static DateTime BACK_KEY_WAIT_TIME;
	public static bool anyButtonPressed;
	public static bool anySliderValueChanged;
	public static Rect touchbox;
	public static TimeSpan timeDifference;

	// Host and online state, written by the host app
	public static JSONNode s_prizesInformations;
	public static bool is_SignInSucessful;
	public static bool is_AchievementDataAvailable;
	public static bool is_LeaderboardDataAvailable;
	public static bool is_IAPSignInSucessful;
	public static bool ProcessingSignIn;
	public static bool ProcessingAchievements;
	public static bool ProcessingLeaderboard;
	public static bool isUnityLoaded;
	public static string appVersion = "";
	public static Texture2D m_avatarTexture;

	// Host delegates
	public static delegate_PostOnFaceBook Delegate_PostOnFaceBook;
	public static delegate_GetDeviceInfo Delegate_GetDeviceInfo;
	public static delegate_FlurrySession Delegate_FlurrySession;
	public static delegate_FlurryEvent Delegate_FlurryEvent;
	public static delegate_IsInternetConnected Delegate_IsInternetConnected;
	public static delegate_RefrashLiveTile Delegate_RefrashLiveTile;
	public static delegate_XBoxLogIn Delegate_XBoxLogIn;
	public static delegate_LeaderBoardsSubmitScore Delegate_LeaderBoardsSubmitScore;
	public static delegate_LeaderBoardsGetList Delegate_LeaderBoardsGetList;
	public static delegate_AchievementGetList Delegate_AchievementGetList;
	public static delegate_AchievementUnlock Delegate_AchievementUnlock;
	public static delegate_WebNews Delegate_WebNews;
	public static delegate_privacyPolicy Delegate_PP;
	public static delegate_ShowRateItPopup Delegate_ShowRateItPopup;
	public static delegate_CheckForUpdate Delegate_CheckForUpdate;
	public static delegate_LeaderboardBtnClick Delegate_LeaderboardBtnClick;
	public static delegate_AchievementBtnClick Delegate_AchievementBtnClick;
	public static delegate_GamerTagBtnClick Delegate_GamerTagBtnClick;
	public static delegate_IsSystemPopupOnScreen Delegate_IsSystemPopupOnScreen;
	public static delegate_buyIAPProduct Delegate_buyIAPProduct;
	public static delegate_RefrashOfflineAchievement Delegate_RefrashOfflineAchievement;

	static Main s_instance;
	/// <summary>
	/// Time not yet spent on logic ticks, carried from frame to frame by Update.
	/// </summary>
	private float m_tickTime;

	void Awake()
	{
		s_instance = this;
		m_globalSizeScale = ToolBox.getScreenHeight() / 320f;
		m_realGlobalScale = m_globalSizeScale;

		GameObject mainCamObject = new GameObject("Main Camera");
		m_mainCam = mainCamObject.AddComponent<Camera>();
		// The main camera renders every layer but 8 and the UI camera renders only 8, so no object
		// is drawn twice.
		m_mainCam.cullingMask = ~(1 << 8);
		m_mainCamTransform = mainCamObject.transform;

		GameObject uiCamObject = new GameObject("UI Camera");
		m_uiCam = uiCamObject.AddComponent<Camera>();
		m_uiCam.orthographic = true;
		// Half the screen height as orthographic size makes one world unit one screen pixel.
		m_uiCam.orthographicSize = Screen.height * 0.5f;
		m_uiCam.cullingMask = 1 << 8;
		// Drawn after the main camera, clearing only depth so the 3D picture stays behind the
		// interface.
		m_uiCam.depth = 1;
		m_uiCam.clearFlags = CameraClearFlags.Depth;
		uiCamObject.transform.position = new Vector3(0, 0, -100f);

		GameObject missionCompleteCamObject = new GameObject("Mission Complete Camera");
		m_missionCompleteCam = missionCompleteCamObject.AddComponent<Camera>();
		m_missionCompleteCam.depth = 2;
		m_missionCompleteCam.clearFlags = CameraClearFlags.Depth;
		missionCompleteCamObject.SetActive(false);

		// Restored before the fonts, notifications, credits and scenes are built below, so text
		// they create can use it.
		if (PlayerPrefs.HasKey("Language"))
		{
			Strings.currentLanguage = (Language)PlayerPrefs.GetInt("Language");
		}
		Options.load();

		m_soundEngine = new FSoundEngine(32);
		m_fontEngineSmall = new FFontEngine(ResourcesDataBank.Instance.BillyFontMaterial, 800, m_uiCam, 8, false, new FCrop(0, 0, 0, 0), ResourcesDataBank.Instance.BillyFontProperties, Shader.Find("Font_bg"), true, 1f);
		m_fontEngineBig = new FFontEngine(ResourcesDataBank.Instance.RabbidsGoHomeFontMaterial, 800, m_uiCam, 8, false, new FCrop(0, 0, 0, 0), ResourcesDataBank.Instance.RabbidsGoHomeFontProperties, Shader.Find("Font_bg"), true, 1f);

		UiNotifications.initAndLoadResources();
		CreditScroller.loadCredits();

		// Both scenes are built once here and kept in static fields for the whole run; the manager
		// starts on the menu.
		m_sceneManager = new SceneManager();
		m_menuScene = new MenuScene();
		m_gameScene = new GameScene();
		cameFromSplash = true;
		m_sceneManager.changeScene(m_menuScene);
		isUnityLoaded = true;
	}

	void Start()
	{
		// An empty or unset address skips the download, leaving s_prizesInformations null.
		if (!string.IsNullOrEmpty(PrizesInformationsUrl))
		{
			WWWDownloader downloader = gameObject.AddComponent<WWWDownloader>();
			downloader.downloadComplete += OnPrizesInformationsDownloaded;
			downloader.downloadFailed += delegate(string error) { };
			downloader.initWithUrl(PrizesInformationsUrl, false, 0, "prizes");
		}
	}

	private void OnPrizesInformationsDownloaded(WWW www, string tag)
	{
		// If the text is not valid JSON and parsing throws, the prize configuration below is not
		// notified.
		s_prizesInformations = JSONNode.Parse(www.text);
		GameDataBank.Instance.PrizesConfiguration.OnPrizesInformationsUpdated();
	}

	void Update()
	{
		// Unity also reports a device's back button as Escape; the key only raises the flag here,
		// and the scenes act on it.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			BACK_KEY_PRESSED = true;
		}
		// Touch state is updated once, before the ticks, so all ticks of this frame share it.
		FTouchManager.update();
		checkSmallScreen();

		// Fixed logic ticks; the scene swaps only on the last tick of a frame.
		m_tickTime += Time.deltaTime;
		// Example at 20 frames a second with 0.01 left over: 0.06 runs one tick and leaves about
		// 0.0267, which ends the loop. At 60 frames a tick runs about every other frame. The
		// 0.0001 tolerance lets a sum a hair short of 1/30 still tick, so rounding at a steady 30
		// frames drops no ticks.
		while (m_tickTime >= LOGIC_TICK - 0.0001f)
		{
			m_tickTime -= LOGIC_TICK;
			// The argument is the loop test negated, so it is true exactly on the last pass
			// through the loop.
			m_sceneManager.updateLogic(m_tickTime < LOGIC_TICK - 0.0001f);
			UiNotifications.updateLogic();
		}
		m_sceneManager.updateVisuals();
		UiNotifications.updateVisuals();
		m_soundEngine.update();
	}

	/// <summary>A window narrower than tall (a snapped view) pauses in the small-window state.</summary>
	private void checkSmallScreen()
	{
		StateMachine machine;
		IState smallState;
		// Only the menu and game scenes have a small-window state; with any other scene current,
		// nothing happens.
		if (m_sceneManager.getCurrentScene() == m_menuScene)
		{
			machine = m_menuScene.m_stateMachine;
			smallState = m_menuScene.state_RTSmallScreen;
		}
		else if (m_sceneManager.getCurrentScene() == m_gameScene)
		{
			machine = m_gameScene.m_stateMachine;
			smallState = m_gameScene.state_RTSmallScreen;
		}
		else
		{
			return;
		}
		bool small = Screen.width < Screen.height;
		// A pending change to the small state counts as being in it, so the change is not
		// requested again each frame.
		bool inSmallState = machine.getCurrentState() == smallState || machine.m_changeToState == smallState;
		if (small && !inSmallState && machine.getCurrentState() != null)
		{
			machine.changeState(smallState, true);
		}
		else if (!small && machine.getCurrentState() == smallState && !machine.isWaitingForStateChange())
		{
			machine.revertToPreviousState();
			// The menu's pause muted the music; the game's gives it back when the game resumes.
			AudioStorage.setMusicVolume(1f);
		}
	}

	void OnGUI()
	{
		LoadingScreen.DrawLoadingScreen();
		LoadingScreen.DrawXboxLoadingScreen();
	}

	void OnApplicationQuit()
	{
		Options.save();
	}

	/// <summary>False while a state is entered again on leaving the small-window pause, so it skips its intro animation.</summary>
	public static bool IsStateChanged()
	{
		// With no StateMachine instance, or no previous state, the method answers true.
		IState previous = StateMachine.instance == null ? null : StateMachine.instance.getPreviousState();
		return !(previous is WRT_SmallMenuPauseState || previous is WRT_SmallGamePauseState);
	}

	public static bool IsDemoModeEnabled()
	{
		return s_instance != null && s_instance.DemoMode;
	}

	/// <summary>Reaches the menu background, 900 behind the given plane.</summary>
	public static void UpdateCameraFarClipPlane(float farClipPlane)
	{
		// A plane of 500 gives a far clip distance of 1500.
		m_mainCam.farClipPlane = farClipPlane + 1000f;
	}

	/// <summary>Flips the music switch; the flag is not used.</summary>
	public static void toggleMusic(bool on)
	{
		// Each call inverts the stored switch, so two calls restore it; the music volume then
		// follows, 1 for on and 0 for off.
		Options.pref_musicOn = !Options.pref_musicOn;
		AudioStorage.setMusicVolume(Options.pref_musicOn ? 1f : 0f);
	}

	/// <summary>Flips the sound-effects switch, which the sound engine reads before playing.</summary>
	public static void toggleSounds()
	{
		Options.pref_soundsOn = !Options.pref_soundsOn;
	}

	/// <summary>A button made of a line of text, for the debug screens.</summary>
	public static MenuButton createTempTextButton(Vector2 position, string text, FEntityEngine entityEngine)
	{
		MenuButton button = new MenuButton(FrameData.get(SpriteFrame.EMPTY), position, 1f, entityEngine, m_fontEngineSmall.m_spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
		button.addText(text, Vector2.zero, 1f, m_fontEngineSmall);
		// The touch area is the text's width at scale 1 by 30 scaled pixels, e.g. 60 high at a
		// global scale of 2.
		button.setTouchArea(new Vector2(m_fontEngineSmall.getStringWidth(text, 1f), 30f * m_globalSizeScale));
		return button;
	}

	/// <summary>NOTSHOWN only reads the stored status; any other value is stored and returned.</summary>
	public static RateItPopupStatus GetSetRateItPopupStatus(RateItPopupStatus status)
	{
		if (status != RateItPopupStatus.NOTSHOWN)
		{
			PlayerPrefs.SetInt("RateItPopupStatus", (int)status);
			PlayerPrefs.Save();
		}
		return (RateItPopupStatus)PlayerPrefs.GetInt("RateItPopupStatus", (int)RateItPopupStatus.NOTSHOWN);
	}

	public static string HandleFaceBookAccessTocken(string key)
	{
		return PlayerPrefs.GetString(key, "");
	}

	public static string HandleFaceBookAccessTocken(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();
		return value;
	}

	/// <summary>The host's player picture: the image file's bytes and its size.</summary>
	public static void setUserInfo(string gamertag, byte[] bits, int width, int height, bool visible)
	{
		// LoadImage resizes the texture to the decoded image, so width and height decide the size
		// only when bits is null.
		m_avatarTexture = new Texture2D(width, height);
		if (bits != null)
		{
			m_avatarTexture.LoadImage(bits);
		}
	}

	// Calls into the host; each does nothing (or answers no) when the host has not set its slot.
	public static void Call_Delegate_PostOnFaceBook() { if (Delegate_PostOnFaceBook != null) Delegate_PostOnFaceBook(); }
	public static List<FlurryEventParameter> Call_Delegate_GetDeviceInfo() { return Delegate_GetDeviceInfo != null ? Delegate_GetDeviceInfo() : new List<FlurryEventParameter>(); }
	public static void Call_Delegate_FlurrySession(bool need_to_start, string key) { if (Delegate_FlurrySession != null) Delegate_FlurrySession(need_to_start, key); }
	public static void Call_Delegate_FlurryEvent(string Event_Name, List<FlurryEventParameter> articleParams) { if (Delegate_FlurryEvent != null) Delegate_FlurryEvent(Event_Name, articleParams); }
	/// <summary>
	/// An unset slot answers false, so without the host the game counts as having no connection.
	/// </summary>
	public static bool Call_Delegate_IsInternetConnected() { return Delegate_IsInternetConnected != null && Delegate_IsInternetConnected(); }
	public static void Call_Delegate_LeaderBoardsSubmitScore(string LeaderBoardID, long Value) { if (Delegate_LeaderBoardsSubmitScore != null) Delegate_LeaderBoardsSubmitScore(LeaderBoardID, Value); }
	public static void Call_Delegate_AchievementGetList() { if (Delegate_AchievementGetList != null) Delegate_AchievementGetList(); }
	public static void Call_Delegate_AchievementUnlock(xboxAchievementItem item) { if (Delegate_AchievementUnlock != null) Delegate_AchievementUnlock(item); }
	public static void Call_Delegate_RefrashOfflineAchievement() { if (Delegate_RefrashOfflineAchievement != null) Delegate_RefrashOfflineAchievement(); }
	public static void Call_Delegate_WebNews(bool show) { if (Delegate_WebNews != null) Delegate_WebNews(show); }
	public static void Call_Delegate_PrivacyPolicy(bool show) { if (Delegate_PP != null) Delegate_PP(show); }
	public static void Call_Delegate_ShowRateItPopup(bool needToShow) { if (Delegate_ShowRateItPopup != null) Delegate_ShowRateItPopup(needToShow); }
	public static bool Call_Delegate_CheckForUpdate() { return Delegate_CheckForUpdate != null && Delegate_CheckForUpdate(); }
	public static void Call_Delegate_LeaderboardBtnClick() { if (Delegate_LeaderboardBtnClick != null) Delegate_LeaderboardBtnClick(); }
	public static void Call_Delegate_AchievementBtnClick() { if (Delegate_AchievementBtnClick != null) Delegate_AchievementBtnClick(); }
	public static void Call_Delegate_GamerTagBtnClick() { if (Delegate_GamerTagBtnClick != null) Delegate_GamerTagBtnClick(); }
	public static void Call_Delegate_buyIAPProduct(string item) { if (Delegate_buyIAPProduct != null) Delegate_buyIAPProduct(item); }
}
