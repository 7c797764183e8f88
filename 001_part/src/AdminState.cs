/*
 * Runs an in-game admin screen. enter builds an exit button, a coin slider and three text buttons,
 * then stacks them downward from slidersY. Each execute scrolls that stack with a moved touch
 * unless a slider is held, and reacts to released buttons: it marks the selected mission complete,
 * wipes saved preferences while keeping the language, or cycles the language. Leaving reloads the
 * game scene if any slider value changed and otherwise returns to the pause state; exit then
 * applies the slider's coin value and destroys the widgets enter created.
 */
using UnityEngine;
using System;

public class AdminState : State
{
	private GameScene m_scene = null;
	
	public MenuButton m_exitButton;
	public Slider m_money;
	
	public MenuButton m_winMissionButton;
	
	public MenuButton m_ToggleCoinItemButton;
	public MenuButton m_ToggleMagnetItemButton;
	public MenuButton m_ToggleInlflatedDuckItemButton;
	public MenuButton m_ToggleBlackHoleItemButton;
	
	public MenuButton m_resetButton;
	
	public MenuButton m_languageButton;
	
	/// <summary>
	/// Y of the top widget. enter sets it 60 scaled units below half the screen height, and execute
	/// shifts it by touch drag deltas.
	/// </summary>
	private float slidersY;
	
	public override void enter(IStatedObject _parent) {
		m_scene = Main.m_gameScene;
		// Cleared on entry so the exit choice in execute reflects only slider changes made during
		// this visit.
		Main.anySliderValueChanged = false;
		
		m_exitButton = new MenuButton(FrameData.get(SpriteFrame.GAME_CRAP), new Vector2(-Screen.width * 0.5f, -Screen.height * 0.5f), 2.0f, m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, FAlign.LEFT, FAlign.BOTTOM, false);
		m_exitButton.setImageDimensions(new Vector2(16.0f, 16.0f));
		m_exitButton.setTouchArea(new Vector2(16.0f, 16.0f) * Main.m_globalSizeScale);
		m_exitButton.scaleTouchAreaBy(1.5f);
		m_exitButton.setOrder(100);
		
		Vector2 barSize = new Vector2(260.0f, 30.0f) * Main.m_globalSizeScale;
		slidersY = Screen.height * 0.5f - 60.0f * Main.m_globalSizeScale;
		
		// The coin slider ranges from 0 to 10000 and starts at the saved coin count.
		m_money = new Slider(Strings.get(StringID.ADMIN_COINS), new Vector2(0.0f, slidersY), barSize, 0f, 10000f, Options.s_coins, false, m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, Main.m_fontEngineSmall);
		
		// These buttons all start at slidersY, and positionSliders then moves them below the
		// slider.
		m_winMissionButton = Main.createTempTextButton(new Vector2(0.0f, slidersY), Strings.get(StringID.ADMIN_WIN), m_scene.m_uiEntityEngine);
		
		m_resetButton = Main.createTempTextButton( new Vector2(0.0f, slidersY), Strings.get(StringID.ADMIN_RESET), m_scene.m_uiEntityEngine);
		
		m_languageButton = Main.createTempTextButton(new Vector2(0.0f, slidersY), getLangButtonTitle(), m_scene.m_uiEntityEngine);
		
		positionSliders(new Vector2(0.0f, slidersY));
	}
	
	private string getLangButtonTitle()
	{
		// Localized label followed by the language's own name, looked up under a key built from
		// the enum name in upper case.
		return Strings.get(StringID.ADMIN_LANG)+ ": " + Strings.get("ADMIN_LANG_" + Strings.currentLanguage.ToString().ToUpper());
	}
	
	private void positionSliders(Vector2 pos)
	{
		// The negative spacing moves each widget downward. With scale 1, each step is -45 * 1.5 =
		// -67.5, so the language button sits 202.5 below the slider.
		float space = -45.0f * Main.m_globalSizeScale;
		
		m_money.setPosition(pos);
		pos.y += space * 1.5f;
		
		m_winMissionButton.setPosition(pos);
		pos.y += space*1.5f;
		
		m_resetButton.setPosition(pos);
		pos.y += space*1.5f;
		
		m_languageButton.setPosition(pos);
	}
	
	private void deleteSliders()
	{
		m_money.destroy();
		
		m_winMissionButton.destroy();
		
		m_resetButton.destroy();
		
		m_languageButton.destroy();
	}
	
	public override void execute()
	{
		// Dragging scrolls the stack only while no slider is held, so adjusting a value doesn't
		// also move the list.
		if(!Slider.anySliderDown) 
		{
			int finger_id;
			finger_id = FTouchManager.getFirstTouchId(TouchPhase.Moved);
			if( finger_id >= 0 )
			{
				slidersY += FTouchManager.m_touches[finger_id].deltaPosition.y;
				positionSliders(new Vector2(0.0f, slidersY));
			}
		}
		
		if(m_exitButton.wasReleased || Main.BACK_KEY_PRESSED)
		{
			Main.BACK_KEY_PRESSED = false;
			// A changed slider reloads the whole game scene; otherwise the pause state resumes.
			if(Main.anySliderValueChanged)
			{
				Main.m_sceneManager.changeScene(Main.m_gameScene);
			}
			else
			{
				m_scene.m_stateMachine.changeState(m_scene.state_pause, true);
			}
		}
		
		if(m_winMissionButton.wasReleased)
		{
			// The state is switched first, and only then is the selected mission recorded as
			// complete.
			m_scene.m_stateMachine.changeState(m_scene.state_game, true);
			Missions.setMissionAsComplete(Main.selectedMission, 0);
		}
		
		if(m_resetButton.wasReleased)
		{
			PlayerPrefs.DeleteAll();
			Options.setDefaults();
			// The language is written back after DeleteAll so that a reset keeps the current
			// language.
			PlayerPrefs.SetInt("Language", (int)Strings.currentLanguage);
			foreach(AchievementManager man in UnityEngine.Object.FindObjectsOfType(typeof(AchievementManager)))
			{
				UnityEngine.Object.Destroy(man.gameObject);
			}
			foreach(LeaderBoardManager man in UnityEngine.Object.FindObjectsOfType(typeof(LeaderBoardManager)))
			{
				UnityEngine.Object.Destroy(man.gameObject);
			}
			PlayerPrefs.Save();
		}
		
		if(m_languageButton.wasReleased)
		{
			// Steps to the next language; the following line passes the index through
			// ToolBox.getRolledValue with the range 0 to the enum count minus one.
			Strings.currentLanguage = (Language)((int)Strings.currentLanguage + 1);
			Strings.currentLanguage = (Language)ToolBox.getRolledValue((int)Strings.currentLanguage, 0, EnumUtils.GetCount<Language>() - 1);
			// The old label sprites are removed before the new title is added, so the two texts
			// don't overlap.
			m_languageButton.m_entityEngine.removeAllEntitySprites(m_languageButton.m_entityId);
			m_languageButton.addText(getLangButtonTitle(), Vector2.zero, 1f, Main.m_fontEngineSmall);
			PlayerPrefs.SetInt("Language", (int)Strings.currentLanguage);
			PlayerPrefs.Save();
		}
	}
	
	public override void exit()
	{
		// A moved slider's value is applied on exit, so the coin balance changes only when this
		// screen is left; a reset's balance stays when the slider was not moved.
		if (Main.anySliderValueChanged)
		{
			Options.ForceCoinValue((int)m_money.readValue());
		}
		
		deleteSliders();
		m_exitButton.destroy();
		
		// Pending touches are flushed so a touch used on this screen doesn't carry into the next
		// state.
		FTouchManager.flushTouches();
	}
}
