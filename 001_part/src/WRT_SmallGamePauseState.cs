/*
 * Pauses play while the app is not full screen and shows a PAUSED line with "Go full screen to
 * play." A popup that is on screen is saved in static fields and removed, then re-added on exit
 * with the same settings. enter adds the current try, mission and played time to the FlurryWin8
 * totals, pauses the scene and camera, and sets the music and every live sound to volume 0.
 * execute does nothing, so leaving this state is up to the caller. exit removes both texts,
 * resumes the game and restarts the FlurryWin8 start timestamps.
 */
using System;
using UnityEngine;

public class WRT_SmallGamePauseState : State
{

	private GameScene m_scene;
	/// <summary>
	/// Static, so the saved popup and its flag are shared by every instance of this state.
	/// </summary>
	private static Popup Prev_popup;
	private static bool needToShowPopup;

	private FFontEngine m_fontEngine;
	private int m_pause_Text_Id;
	private int m_Go_Full_Screen_Text_Id;
	
	public WRT_SmallGamePauseState(){}
	
	
	public override void enter(IStatedObject Parent = null)
	{
		m_scene = Main.m_gameScene;
		
		if(UiNotifications.popupOnScreen)
		{
			Prev_popup = UiNotifications.getCurrentPoup();
			UiNotifications.removePopupNotification();
			needToShowPopup = true;
		}
		else
		{
			needToShowPopup = false;
		}

        // Logevents
        FlurryWin8.tryTime += FlurryWin8.calculateTryTime();
        FlurryWin8.MissionTime += FlurryWin8.calculateMissionTime();
        FlurryWin8.SessionPlaytime += FlurryWin8.calculateTotalPlayedTime();

        FlurryWin8.totalTimePlayed += FlurryWin8.calculateTotalPlayedTime();

		m_scene.pauseGame();
		m_scene.GameChrono.hide();
		m_scene.MissionDescriptionSmall.animateOut(true);
		m_scene.m_gameCamera.OnGamePaused();
		
		AudioStorage.setMusicVolume(0);
		// Only live sound slots are muted; the music volume is set to 0 separately.
		for (int i = 0; i < Main.m_soundEngine.m_maxTotalSounds; i++)
		{
			if (Main.m_soundEngine.m_sounds[i].alive)
			{
				Main.m_soundEngine.setSoundVolume(i, 0);
			}
		}
		
		m_fontEngine = Main.m_fontEngineBig;
		
		// The text y is -Screen.width / 3 plus an offset. Example: width 1200 and scale 2 give
		// -400 + 100 = -300, and the second line lands at -400 + 60 = -340, just below it.
		m_pause_Text_Id = m_fontEngine.createDropShadowString(Strings.get(StringID.PAUSED).ToUpper(),
		                                                              new Vector2(0f, -Screen.width / 3f + 100 * Main.m_globalSizeScale / 2), 0.8f * Main.m_globalSizeScale / 2,
		                                                              ToolBox.getDoubleColor(215, 0, 255, 255), FAlign.CENTER, FAlign.CENTER);

		m_Go_Full_Screen_Text_Id = m_fontEngine.createDropShadowString("Go full screen to play.",
		                                                              new Vector2(0f, -Screen.width / 3f + 60 * Main.m_globalSizeScale / 2), 0.4f * Main.m_globalSizeScale / 2,
		                                                              ToolBox.getDoubleColor(255, 255, 0, 255), FAlign.CENTER, FAlign.CENTER);
	}
	
	public override void execute()
	{
		
	}
	
	public override void exit()
	{
		m_fontEngine.m_spriteEngine.removeSprite(m_pause_Text_Id);
		m_fontEngine.m_spriteEngine.removeSprite(m_Go_Full_Screen_Text_Id);
		
		FTouchManager.flushTouches();
		
		if(needToShowPopup)
		{
			// The removed popup is rebuilt field by field, including its pulse targets, callback
			// and box geometry.
			UiNotifications.addPopupNotification(Prev_popup.type, Prev_popup.title, Prev_popup.text, Prev_popup.button1Text, Prev_popup.button2Text, Prev_popup.m_action, Prev_popup.m_pauseGameWhileDisplayed,
			                                     Prev_popup.m_pulseEntityIds, Prev_popup.m_pulseEntityEngines, Prev_popup.m_callback, Prev_popup.m_boxPositionX, Prev_popup.m_boxPositionY, Prev_popup.m_boxWidth, Prev_popup.m_boxHeight);
			needToShowPopup = false;
		}
		
		m_scene.resumeGame();
		m_scene.m_gameCamera.OnGameResumed();

        // The FlurryWin8 start times restart at the moment play resumes.
        FlurryWin8.firstLaunchTime = System.DateTime.Now;
        FlurryWin8.firstTimeMissionStart = System.DateTime.Now;
        FlurryWin8.firstTryStartTime = System.DateTime.Now;
	}
}
