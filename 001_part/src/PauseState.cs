/*
 * Shows the pause overlay during a mission and handles its buttons while the scene is stopped.
 * enter pauses the scene, sets the music volume to zero and silences the other live sounds, then
 * builds the resume, back-to-map, options, retry and optional admin buttons, the options submenu,
 * the coin counter and the paused text. The buttons slide in only when Main.IsStateChanged() is
 * true and are otherwise placed at once. execute polls the buttons each frame to go back to the
 * game, the menu or the admin state, and keeps a pulsing arrow over the flying rabbid. exit
 * destroys what enter built, resumes the scene and shows the popup enter hid, so the two must stay
 * paired.
 */
using UnityEngine;

public class PauseState : State
{	
	GameScene m_scene;

	FEntityEngine m_entityEngine;
	FSpriteEngine m_spriteEngine;

	FFontEngine m_fontEngine;
	int m_pauseTextId;

	MenuButton m_adminButton;
	MenuButton 	m_optionButton;
	MenuButton 	m_exitButton;
	MenuButton	m_resumeButton;

	// Retry the mission button...
	MenuButton 	m_retryButton;
	/// <summary>
	/// Sprite id of the retry icon, which lives in m_uiSpriteEngine3 rather than in m_spriteEngine
	/// like the other icons.
	/// </summary>
	int 		m_resetButtonSymbol;

	CoinCounter m_coinCounter;

	TitleScreenSubmenu.TitleScreenSubmenuButton m_musicToggleButton;
	TitleScreenSubmenu.TitleScreenSubmenuButton m_sfxToggleButton;
	int m_optionsEntityId;
	TitleScreenSubmenu m_optionsSubmenu;
	
	/// <summary>
	/// Sprite id of the arrow drawn over the flying rabbid; its scale swings between the minimum
	/// and maximum below, and the pulse speed multiplies real time inside Mathf.Sin, so one full
	/// pulse takes 2π/8, about 0.79 seconds.
	/// </summary>
	int m_rabbitArrowSprite;
	float m_arrowSpriteMinimumScale 	= 2.0f;
	float m_arrowSpriteMaximumScale 	= 5f;
	float m_arrowSpritePulseSpeed		= 8f;
	public PauseState() {}
	// Use this for initialization
	public override void enter(IStatedObject _parent)
	{
//		if rabbit launched update total time used: (date now - date at launch)
		FlurryWin8.tryTime += FlurryWin8.calculateTryTime();
//		set time diference global var for mission time calcul
		Main.timeDifference = FlurryWin8.calculateMissionTime();
//		incremet difference for final mission time			
		FlurryWin8.MissionTime += Main.timeDifference;
//		incremet difference for final current level time			
		FlurryWin8.levelsTime += Main.timeDifference;
		// The same difference also goes into the total across levels; exit restarts the start
		// times, so each pause adds one measured span.
		FlurryWin8.totalLevelsTime += Main.timeDifference;
		
		m_scene = Main.m_gameScene;

		m_entityEngine = m_scene.m_uiEntityEngine;
		m_spriteEngine = m_scene.m_uiSpriteEngine;
		
		// pauseGame here is matched by resumeGame in exit.
		m_scene.pauseGame();
		
		AudioStorage.setMusicVolume(0);
		// The music slot is skipped because its volume is already set to zero through AudioStorage
		// above; every other slot is zeroed only if its sound is alive.
		for (int i=0; i<Main.m_soundEngine.m_maxTotalSounds; ++i)
		{
			if (i != AudioStorage.playingMusicId)
			{
				if (Main.m_soundEngine.m_sounds[i].alive)
				{
					Main.m_soundEngine.setSoundVolume(i, 0);
				}
			}
		}
		
		m_scene.GameChrono.show();
		
		// This frame backs the resume, back and options buttons, and its width sets how far the
		// resume and back buttons come in from the left edge.
		FFrame topFrame = FrameData.get(SpriteFrame.PAUSE_BOX);
		
		// Create the resume button   
		float scale 		= 0.5f;
		
		// Coordinates are centred on the screen: the start point is 50 scaled units past the left
		// edge. With Screen.width 1024 and a size scale of 2, start x is -512 - 100 = -612, and y
		// is half the screen height minus 49.
		Vector2 resumeTopPos	= new Vector2(-Screen.width*0.5f - 100f*Main.m_globalSizeScale/2, Screen.height*0.5f + -49f*Main.m_globalSizeScale/2);
		Vector2 resumeInPos	= new Vector2(-Screen.width*0.5f + topFrame.width*0.1f *Main.m_globalSizeScale/2, resumeTopPos.y);
		
		m_resumeButton = new MenuButton(topFrame, resumeTopPos, scale, m_entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
		m_resumeButton.setPressedFrame(FrameData.get(SpriteFrame.PAUSE_BOX));
		m_resumeButton.setOrder(100);
		
		int iconImageId = m_resumeButton.addImage(FrameData.get(SpriteFrame.PAUSE_RESUME_ICON), Vector2.zero);
		// Order 200 puts the icon above the box, which is set to order 100.
		m_spriteEngine.setSpriteOrder(iconImageId, 200, false);
				// Touchbutton scaling
		m_resumeButton.scaleTouchAreaBy(1.5f);
		
		// On a real state change the button tweens from its off-screen point to its end point;
		// otherwise it is placed at the end point at once.
		if(Main.IsStateChanged())
		{
			m_resumeButton.m_entityEngine.addEntityTween(m_resumeButton.m_entityId, TweenProperty.position, TweenStyle.ease_in_out_back, resumeTopPos, resumeInPos, 0.25f, 0.2f);
		}
		else
		{
			m_resumeButton.m_entityEngine.setEntityPosition(m_resumeButton.m_entityId, resumeInPos);
		}
		
		Main.m_soundEngine.playSound(AudioStorage.get(HSound.PANEL_MOVE), 1, false);
		
		//---------------------------------------------------------------
		//-------------------- Back to Map Button -----------------------
		//---------------------------------------------------------------
		scale 			= 0.5f;
		topFrame 		= FrameData.get(SpriteFrame.PAUSE_BOX);
		// The back button takes the resume button's originalPosition and drops 50 scaled units,
		// and ends at the same x as the resume button.
		Vector2 topPos	= m_resumeButton.originalPosition + new Vector2(0, -100f*Main.m_globalSizeScale/2);
		Vector2 inPos	= new Vector2(-Screen.width*0.5f + topFrame.width*0.1f*Main.m_globalSizeScale/2, topPos.y);
		
		m_exitButton = new MenuButton(topFrame, topPos, scale, m_entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
		m_exitButton.setPressedFrame(FrameData.get(SpriteFrame.PAUSE_BOX));
		m_exitButton.setOrder(100);
		
		iconImageId = m_exitButton.addImage(FrameData.get(SpriteFrame.PAUSE_BACK_ICON), Vector2.zero);
		m_exitButton.setRotation(-3	);
		m_spriteEngine.setSpriteOrder(iconImageId, 200, false);
		
		m_exitButton.scaleTouchAreaBy(1.5f);
		
		if(Main.IsStateChanged())
		{
			m_exitButton.m_entityEngine.addEntityTween(m_exitButton.m_entityId, TweenProperty.position, TweenStyle.ease_in_out_back, topPos, inPos, 0.25f, 0.2f);
		}
		else
		{
			m_exitButton.m_entityEngine.setEntityPosition(m_exitButton.m_entityId, inPos);
		}
		
		// The options button ends 40 and 28 scaled units in from the bottom-left corner.
		Vector2 optionInPos = new Vector2 ( -Screen.width/2 + 40*Main.m_globalSizeScale, -Screen.height/2 + 28*Main.m_globalSizeScale);
		// The options button slides in from the left and ends at the bottom-left corner.
		Vector2 optionTopPos  = optionInPos + new Vector2 (-(200f*Main.m_globalSizeScale)/2f, 0);
		
		
		m_optionButton = new MenuButton(topFrame, optionTopPos, 0.5f, m_entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
		m_optionButton.setPressedFrame(FrameData.get(SpriteFrame.PAUSE_BOX));
		m_optionButton.setOrder(100);
		
		iconImageId = m_optionButton.addImage(FrameData.get(SpriteFrame.PAUSE_OPTIONS_ICON), Vector2.zero);
		m_spriteEngine.setSpriteOrder(iconImageId, 200, false);	
		
		if(Main.IsStateChanged())
		{
			m_optionButton.m_entityEngine.addEntityTween(m_optionButton.m_entityId, TweenProperty.position, TweenStyle.ease_in_out_back, optionTopPos, optionInPos, 0.25f, 0.2f);
		}
		else
		{
			m_optionButton.m_entityEngine.setEntityPosition(m_optionButton.m_entityId, optionInPos);
		}
		
		
		FSpriteEngine uiBackgroundSpriteEngine = Main.m_gameScene.m_UIBackgroundSpriteEngine;
		// The submenu is anchored at the options button's end point, not its start point.
		m_optionsSubmenu = new TitleScreenSubmenu(m_entityEngine
												, m_scene.m_titleScreenSpriteEngine
												, uiBackgroundSpriteEngine
												, optionInPos
												);
		
		FFrame backgroundFrame = FrameData.get( SpriteFrame.UIBG_MISC_BACKGROUND );
		FFrame sfxFrame = FrameData.get(SpriteFrame.TS_SFX);
		// Entries are stacked by adding each button's RealHeight to the y offset: SFX toggle
		// first, then music, then the top piece.
		Vector2 offset  = new Vector2((19*Main.m_globalSizeScale), (m_optionButton.activeFrame.height/2f-12)*Main.m_globalSizeScale/2);
                       
		m_sfxToggleButton  = m_optionsSubmenu.addButton( sfxFrame, offset );
		m_sfxToggleButton.addBackground( backgroundFrame, uiBackgroundSpriteEngine, 27f, 0 );
		// The toggle starts from the saved preference so it matches the current setting; execute
		// calls setState again after each press.
		m_sfxToggleButton.setState( Options.pref_soundsOn, FrameData.get(SpriteFrame.TS_OFF), Vector2.zero );
		
		FFrame musicFrame = FrameData.get(SpriteFrame.TS_SOUND);
                        
		offset += new Vector2( 0, m_sfxToggleButton.RealHeight );
        
		m_musicToggleButton  = m_optionsSubmenu.addButton( musicFrame, offset );
		m_musicToggleButton.addBackground( backgroundFrame, uiBackgroundSpriteEngine, 0, 10f );
		m_musicToggleButton.setState( Options.pref_musicOn, FrameData.get(SpriteFrame.TS_OFF), Vector2.zero );
		
		
		FFrame optionsMenuTopFrame = FrameData.get( SpriteFrame.UIBG_MISC_TOP );
		
		offset += new Vector2( 0, m_musicToggleButton.RealHeight );
		
		m_optionsSubmenu.addTop( optionsMenuTopFrame, offset );
		
		// The submenu starts hidden; the options button toggles it in execute.
		m_optionsSubmenu.setVisibility(false);

		// The coin counter sits 75 by 18 scaled units in from the top-right corner.
		m_coinCounter = new CoinCounter(new Vector2(Screen.width*0.5f -(75f*Main.m_globalSizeScale), Screen.height*0.5f-(18*Main.m_globalSizeScale)), m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, Main.m_fontEngineSmall, 0.25f, m_scene.m_shopSpriteEngine);
		
		//---------------------------------------------------------------
		//-------------------- Reset Button -----------------------
		//---------------------------------------------------------------
		scale 				= 0.5f;
		// The retry button uses the back-arrow frames flipped horizontally, along with a flipped
		// retry symbol.
		topFrame 			= FrameData.get(SpriteFrame.MENU_BACK);
		FFrame topFramePressed 	= FrameData.get(SpriteFrame.MENU_BACK_PRESSED);
		
		topFrame.flipX 		= true;
		topFramePressed.flipX = true;
		
		// The retry button works like the resume button but on the right edge: it starts one full
		// scaled frame width past the edge and ends a tenth of that width inside. With frame width
		// 200, scale 0.5 and size scale 2, start x is w/2 + 200 and end x is w/2 - 20.
		float retryYPos		= Screen.height * 0.5f + (-49f*scale*Main.m_globalSizeScale);
		Vector2 retryTopPos	        = new Vector2(Screen.width*0.5f + (topFrame.width*1f*scale*Main.m_globalSizeScale), retryYPos);
		Vector2 retryInPos	        = new Vector2(Screen.width*0.5f - (topFrame.width*0.10f*scale*Main.m_globalSizeScale), retryYPos);
		
		// It is built on m_uiSpriteEngine3, so its symbol's order must be set on that engine as
		// well.
		m_retryButton = new MenuButton(topFrame, retryTopPos, scale, m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine3, FAlign.CENTER, FAlign.CENTER, false);
		m_retryButton.setPressedFrame(topFramePressed);
		
		
		FFrame symbolFrame = FrameData.get(SpriteFrame.SYMBOL_RETRY);
		symbolFrame.flipX = true;

		m_resetButtonSymbol = m_retryButton.addImage(symbolFrame, Vector2.zero);
		m_scene.m_uiSpriteEngine3.setSpriteOrder(m_resetButtonSymbol, 200, false);
		
		m_retryButton.scaleTouchAreaBy(1.5f);
		
		if(Main.IsStateChanged())
		{
			m_retryButton.m_entityEngine.addEntityTween(m_retryButton.m_entityId, TweenProperty.position, TweenStyle.ease_in_out_back, retryTopPos, retryInPos, 0.25f,0);
		}
		else
		{
			m_retryButton.m_entityEngine.setEntityPosition(m_retryButton.m_entityId, retryInPos);
		}
		
		// The admin button is created only when the Main object in the scene has AdminMode set;
		// execute and exit skip it while it is null.
		if(((Main)GameObject.FindObjectOfType(typeof(Main))).AdminMode)
		{
			m_adminButton            = Main.createTempTextButton(new Vector2(Screen.width * 0.5f-(70f*Main.m_globalSizeScale), Screen.height * 0.5f-(30*Main.m_globalSizeScale)), Strings.get(StringID.ADMIN_MENU), m_scene.m_uiEntityEngine);
		}
		
		// Create text.
		m_fontEngine = Main.m_fontEngineBig;
		// The text goes 50 scaled units above the bottom edge, and its sprite id is kept so exit
		// can remove it through the font engine's sprite engine.
		m_pauseTextId = m_fontEngine.createDropShadowString(Strings.get(StringID.PAUSED).ToUpper(), new Vector2(0, -Screen.height/2 + 100*Main.m_globalSizeScale/2), 1.7f*Main.m_globalSizeScale/2, ToolBox.getDoubleColor(215, 0, 255, 255), FAlign.CENTER, FAlign.CENTER);
		
		if(Main.IsStateChanged())
		{
			// The camera is told of the pause only on a real state change, like the tween checks
			// above.
			m_scene.m_gameCamera.OnGamePaused();
		}
		
		// The arrow starts at the origin; execute sets its position, rotation and scale every
		// frame.
		m_rabbitArrowSprite = m_scene.m_uiSpriteEngine.addSprite( new Vector2( 0.0f, 0.0f ), FrameData.get( SpriteFrame.PINK_ARROW ) );
		
		m_scene.MissionDescriptionSmall.animateIn();
		m_scene.MissionDescriptionBig.animateOut( false );
		
		// The current popup is hidden for the pause and shown again in exit.
		UiNotifications.hideCurrentPopup();
	}
	
	// Update is called once per frame.
	public override void execute()
	{
		// Resume and the back key share one path; the key flag is cleared so the same press is not
		// handled again next frame.
		if(m_resumeButton.wasReleased || Main.BACK_KEY_PRESSED)
		{
			Main.BACK_KEY_PRESSED = false;
			m_scene.m_stateMachine.changeState(m_scene.state_game, true);
		}
		
		if(m_exitButton.wasReleased)
		{
			// Earned coins are cleared only if the rabbid was never launched; after a launch they
			// are kept when leaving for the map.
			if(!m_scene.m_flyingRabbid.m_hasBeenLaunched)
			{
				//player choose back and mission not launched
				Main.m_gameScene.m_missionCoinsEarned = 0;
			}
			
//		call on back map
			FlurryWin8.logEvent_LEVEL_STOP();
			FlurryWin8.reset_level_stop();
			m_scene.m_lastMissionSucceeded = false;
			
			Main.cameFromGameScene 	= true;
			Main.m_sceneManager.changeScene(Main.m_menuScene);
		}
		
		if(m_optionButton.wasReleased)
		{
				
			if(m_optionsSubmenu.IsVisible)
			{
				m_optionsSubmenu.setVisibility(false); 
			}
			else
			{
				m_optionsSubmenu.setVisibility(true); 
			}
				
		}

		if(m_musicToggleButton.m_button.wasReleased)
		{
			// Music only flips the preference here, while SFX goes through Main.toggleSounds; both
			// toggles then redraw from the preference.
			Options.pref_musicOn = !Options.pref_musicOn;
			m_musicToggleButton.setState( Options.pref_musicOn, FrameData.get(SpriteFrame.TS_OFF), Vector2.zero );
		}
		
		if(m_sfxToggleButton.m_button.wasReleased)
		{
			Main.toggleSounds();
			m_sfxToggleButton.setState( Options.pref_soundsOn, FrameData.get(SpriteFrame.TS_OFF), Vector2.zero );
		}
		
		if( m_retryButton.wasReleased )
		{
			((GameState)Main.m_gameScene.state_game).resetMission();
			// The mission is reset first, and a state change is asked for only if none is already
			// pending.
			if(!m_scene.m_stateMachine.isWaitingForStateChange())
			{
				m_scene.m_stateMachine.changeState(m_scene.state_game, true);
			}
		}
		
		if(m_adminButton != null)
		{
			if(m_adminButton.wasReleased)
			{
				m_scene.m_stateMachine.changeState(m_scene.state_admin, true);
			}
		}
		
		m_scene.m_gameCamera.GamePausedUpdate(true, false, true);
		
		// (sin + 1) / 2 maps the sine to 0..1, so the factor swings from 2 to 5, giving 3.5 when
		// the sine is 0; realtimeSinceStartup keeps running whatever Time.timeScale is.
		float scaleFactor = Mathf.Lerp( m_arrowSpriteMinimumScale, m_arrowSpriteMaximumScale, ( Mathf.Sin( Time.realtimeSinceStartup * m_arrowSpritePulseSpeed ) + 1.0f ) * 0.5f );
		// The pulse is scaled inversely to the camera's Z distance, and the same value sets how
		// high above the rabbid the arrow sits.
		float zScale 	  = -510f / m_scene.m_gameCamera.CurrentZDistance * scaleFactor;
		float zFactor 	  = 1f + ( GameCamera.Camera_Position_Z_Factor / 3529f );
		
		// The rabbid's world position goes to the screen through the game camera, then back to
		// world space through the UI camera, so the arrow lands over it on the UI layer; it is
		// then raised and its z is flattened to 0.
		Vector3 arrowPos = Main.m_uiCam.ScreenToWorldPoint( m_scene.m_gameCamera.Camera.WorldToScreenPoint( m_scene.m_flyingRabbid.m_pos ) ) + (Vector3.up * 100f * zScale * zFactor);
		arrowPos.z = 0.0f;
		
		m_scene.m_uiSpriteEngine.setSpritePosition( m_rabbitArrowSprite, arrowPos, false );
		// A 180 degree turn about z flips the arrow frame.
		m_scene.m_uiSpriteEngine.setSpriteRotation( m_rabbitArrowSprite, new Vector3( 0f, 0f, 180f ) );
		
		m_scene.m_uiSpriteEngine.setSpriteScale( m_rabbitArrowSprite, zScale );
	}
	
	public override void exit()
	{
		// The timing start points restart when the pause ends, pairing with the differences added
		// in enter.
		FlurryWin8.firstLaunchTime = System.DateTime.Now;
        FlurryWin8.firstTimeMissionStart = System.DateTime.Now;		
        FlurryWin8.firstTryStartTime = System.DateTime.Now;		
		
		m_resumeButton.destroy();
		m_optionButton.destroy();
		m_exitButton.destroy();
		
		m_optionsSubmenu.destroy();
		
		m_coinCounter.destroy();
		m_coinCounter = null;
		
		m_retryButton.destroy();
		
		m_fontEngine.m_spriteEngine.removeSprite(m_pauseTextId);
		
		
		if(m_adminButton != null)
		{
			m_adminButton.destroy();
		}
		
		// Pending touches are dropped before the game resumes, so a press on the pause UI is not
		// seen by the resumed game.
		FTouchManager.flushTouches();
		
		m_scene.resumeGame();
		m_scene.m_gameCamera.OnGameResumed();
		
		m_scene.m_uiSpriteEngine.removeSprite( m_rabbitArrowSprite );
		
		UiNotifications.showCurrentPopup();
	}
}
