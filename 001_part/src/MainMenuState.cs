/*
 * Title screen state of the menu scene. enter lays out the corner buttons, the options submenu
 * (sound, music, an optional parental lock and info), the dropping logo animation, the title
 * character and the planet. Unless the player is returning from a game end, it also starts the
 * title music. Each frame, execute turns the device back key into an exit confirmation popup and
 * hides or shows every title element depending on whether a popup is up. It also routes each
 * released button to a state change, an adult-gated external action or an options toggle. exit
 * destroys what enter built and clears the title sprite and small font engines.
 */
using System;
using UnityEngine;

/// <summary>
/// The MainMenuState
/// </summary>
public class MainMenuState : State
{
    #region Public variables
    /// <summary>
    /// These static flags are shared across the menu. isWebNewsPopup sends the back key to closing
    /// web news, and isExitConfirmationPopup stops a second exit popup being added while it is set.
    /// </summary>
    public static bool isWebNewsPopup = false;
    public static bool isExitConfirmationPopup = false;   

    #endregion
    #region Private methods

    /// <summary>
    /// The avatar ids are static and outlive any instance, with -1 meaning no entity. hideAvatarTag
    /// and exit reset them to -1 after removing the entity.
    /// </summary>
    private static bool isAvatarUpdated;
    private static int m_avatarEntityId = -1;
    private static int m_avatarSpriteId = -1;
    private static int m_avatarTagEntityId = -1;
    private string m_tvURL = "http://www.game.example";
    
    #region Private variables

    private MenuScene m_scene;
    private TitleScreenRabbid m_rabbid;
    private FEntityEngine m_entityEngine;
    private FSpriteEngine m_spriteEngine;
    private FSpriteEngine m_avatarSpriteEngine;

    private TitleScreenSubmenu.TitleScreenSubmenuButton m_musicToggleButton;
    private TitleScreenSubmenu.TitleScreenSubmenuButton m_sfxToggleButton;
    private TitleScreenSubmenu.TitleScreenSubmenuButton m_parentalLockToggleButton;
    private TitleScreenSubmenu.TitleScreenSubmenuButton m_infoButton;

    private MenuButton m_optionButton;
    private MenuButton m_tvButton;
    private MenuButton m_newsButton;
    private MenuButton m_playButton;
    private MenuButton m_achievementButton;
    private MenuButton m_leaderboardButton;
    private MenuButton m_avatarButton;
    private MenuButton m_avatarImageButton;
    private static MenuPanelHoriz m_panel;
    private int m_optionsEntityId;
    private TitleScreenSubmenu m_optionsSubmenu;

    /// <summary>
    /// Counts execute calls since enter, and is held at 6 once it passes 5.
    /// </summary>
    private int m_frameCount = 0;

    public FSpriteEngine SpriteEngine
    {
        get
        {
            return m_spriteEngine;
        }

    }

    public TitleScreenSubmenu.TitleScreenSubmenuButton ParentalLockToggleButton
    {
        get
        {
            return m_parentalLockToggleButton;
        }

    }

    #endregion
    /// <summary>
    /// Gets the m_logoSpriteId.
    /// </summary>

    private int m_logoSpriteId;

    public int LogoSpriteId
    {
        get { return m_logoSpriteId; }
    }
   	private Planet m_planet;

    public override void enter(IStatedObject _parent)
	{
		m_scene = Main.m_menuScene;

		m_spriteEngine = m_scene.m_titleScreenSpriteEngine;
		m_entityEngine = m_scene.m_uiEntityEngine;

		// setup the buttons on the left
		// options button
		FFrame optionBtnFrame = FrameData.get(SpriteFrame.TS_OPTIONS);
		// Positions are offsets from screen centre. This button sits 40 scaled units in from the
		// left edge and 28 up from the bottom, and its order is set to 200.
		m_optionButton = new MenuButton(optionBtnFrame, new Vector2( -Screen.width / 2f + 40 * Main.m_globalSizeScale, -Screen.height / 2f + 28 * Main.m_globalSizeScale ), 0.5f,
			m_entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER);
		m_optionButton.setOrder( 200 );
        

        // TV button
        FFrame tvBtnFrame = FrameData.get(SpriteFrame.TS_TV);
		// The TV and news buttons chain off the previous button's originalPosition.x, so moving
		// the options button shifts the whole left row.
		m_tvButton = new MenuButton(tvBtnFrame, new Vector2(m_optionButton.originalPosition.x + 70 * Main.m_globalSizeScale, -Screen.height / 2f + 21 * Main.m_globalSizeScale), 0.5f,
			m_entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER);

        // News button
        FFrame newsBtnFrame = FrameData.get(SpriteFrame.TS_NEWS_BUTTON);
        m_newsButton = new MenuButton(newsBtnFrame, new Vector2(m_tvButton.originalPosition.x + 64*Main.m_globalSizeScale, -Screen.height / 2f + 21 * Main.m_globalSizeScale), 0.5f,
        m_entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER);

        // play button
        FFrame playBtnFrame = FrameData.get(SpriteFrame.MENU1_PLAY_BUTTON);
		// Play is the only corner button drawn with the scene's UI sprite engine rather than the
		// title screen sprite engine.
		m_playButton = new MenuButton( playBtnFrame, new Vector2(40*Main.m_globalSizeScale, -Screen.height / 2f + 57 * Main.m_globalSizeScale), 0.5f,
			m_entityEngine, m_scene.m_uiSpriteEngine, FAlign.CENTER, FAlign.CENTER);

        //Achievement
        FFrame achBtnFrame = FrameData.get(SpriteFrame.TS_ACHIEVEMENT_BTN);
		m_achievementButton = new MenuButton(achBtnFrame, new Vector2( Screen.width / 2f - 20 * Main.m_globalSizeScale, -Screen.height / 2f + 72 * Main.m_globalSizeScale), 0.5f,
			m_entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER);


        // Leaderboard
        FFrame leaderBtnFrame = FrameData.get(SpriteFrame.TS_LEADERBOARD_BTN);
		m_leaderboardButton = new MenuButton(leaderBtnFrame, new Vector2( Screen.width / 2f - 18 * Main.m_globalSizeScale, -Screen.height / 2f + 28 * Main.m_globalSizeScale), 0.5f,
			m_entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER);


        // options
        FSpriteEngine uiBackgroundSpriteEngine = Main.m_menuScene.m_UIBackgroundSpriteEngine;
        // build the submenu
		m_optionsSubmenu = new TitleScreenSubmenu( m_entityEngine, m_spriteEngine, uiBackgroundSpriteEngine, m_optionButton.finalPosition );


        // add the buttons
        FFrame backgroundFrame = FrameData.get(SpriteFrame.UIBG_OPTIONS_BACKGROUND);
        FFrame sfxFrame = FrameData.get(SpriteFrame.TS_SFX);
        // The offset starts straight up, at half of (half the options frame height minus 5),
        // scaled. For example, a 60-high frame at scale 2 gives (30 - 5) * 2 / 2 = 25.
        Vector2 offset = ( m_optionButton.activeFrame.height/2f-5f) * Main.m_globalSizeScale / 2f * Vector2.up;
        m_sfxToggleButton = m_optionsSubmenu.addButton(sfxFrame, offset);
        m_sfxToggleButton.addBackground( backgroundFrame, uiBackgroundSpriteEngine , 20f , 0);
        // The initial icon state comes from the saved preference. The same call is repeated after
        // each toggle in execute to refresh it.
        m_sfxToggleButton.setState( Options.pref_soundsOn , FrameData.get(SpriteFrame.TS_OFF), new Vector2(0, -5 * Main.m_globalSizeScale));

        FFrame musicFrame = FrameData.get(SpriteFrame.TS_SOUND);
        // Each later button is raised by the RealHeight of the one below it, so the stack grows
        // upward in the order the buttons are added.
        offset += new Vector2(0, m_sfxToggleButton.RealHeight);
        m_musicToggleButton = m_optionsSubmenu.addButton(musicFrame, offset);
        m_musicToggleButton.addBackground( backgroundFrame, uiBackgroundSpriteEngine , 0, 0);
        m_musicToggleButton.setState(Options.pref_musicOn, FrameData.get(SpriteFrame.TS_OFF), new Vector2(0, -5 * Main.m_globalSizeScale));

        // The lock toggle is created only when the parental check is enabled. Otherwise
        // m_parentalLockToggleButton stays null, and execute tests for that both to handle the
        // toggle and to pick the logo tilt.
        if(ParentalLockManager.Instance.ParentalCheckEnabled)
        {
            FFrame lockFrame = FrameData.get(SpriteFrame.TS_LOCK_BUTTON);
            offset += new Vector2(0, m_musicToggleButton.RealHeight);

            m_parentalLockToggleButton = m_optionsSubmenu.addButton(lockFrame, offset);
            m_parentalLockToggleButton.addBackground(backgroundFrame, uiBackgroundSpriteEngine, 0.0f, 0);
            m_parentalLockToggleButton.setState(Options.ParentalLock, FrameData.get(SpriteFrame.TS_OFF), new Vector2(0, -5 * Main.m_globalSizeScale));
        }

        FFrame optionInfoFame = FrameData.get(SpriteFrame.TS_INFO);
        // The info row goes above whichever toggle was added last, chosen by the same
        // parental-check flag.
        offset += new Vector2(0, ParentalLockManager.Instance.ParentalCheckEnabled ? m_parentalLockToggleButton.RealHeight : m_musicToggleButton.RealHeight);
		m_infoButton = m_optionsSubmenu.addButton(optionInfoFame, offset);
        m_infoButton.addBackground(backgroundFrame, uiBackgroundSpriteEngine, 0, 10);

        
        FFrame topFrame = FrameData.get(SpriteFrame.UIBG_OPTIONS_TOP);
        offset += new Vector2(0, m_infoButton.RealHeight);
        // The top cap is added after every button, and the submenu starts hidden until the options
        // button is released.
        m_optionsSubmenu.addTop( topFrame, offset);
        m_optionsSubmenu.setVisibility(false);
        updateAvatar();



        // The character is placed at a fixed offset from the main camera position.
        m_rabbid = new TitleScreenRabbid(Main.m_mainCamTransform.position + new Vector3(180, 150, 375));
        m_rabbid.playAnimation();
        Main.m_soundEngine.playSound(AudioStorage.get(HSound.PANEL_MOVE), 1.0f, false);

        //Add logo
        FFrame logoFrame = (Strings.currentLanguage == Language.Fr) ? FrameData.get(SpriteFrame.TS_LOGO_FR) : (Strings.currentLanguage == Language.CHI) ? FrameData.get(SpriteFrame.TS_LOGO_CH) : FrameData.get(SpriteFrame.TS_LOGO);
        // The logo starts one screen height below centre. Three tweens run together: position
        // moves it to its final spot over 0.125 seconds, scale grows it from 0 over 0.6 seconds,
        // and local rotation swings z from 0 to 10 over 0.125 seconds.
        Vector3 logoDropPos = new Vector3(0, -Screen.height, 0);
        float logoScale = 0.233f * Main.m_globalSizeScale;
        float logoDropSeconds = 0.6f;
        float logoDropOffsetSeconds = 0.125f;
        float logoRotationSeconds = logoDropOffsetSeconds;

        // The final position (-110, 95) is halved and then scaled, so at a global scale of 2 it
        // stays at (-110, 95).
        Vector3 logoFinalPosition = (new Vector2(-110, 95) * 0.5f * Main.m_globalSizeScale);
        
        m_logoSpriteId = m_spriteEngine.addSprite(logoDropPos, logoFrame);
        m_spriteEngine.setSpriteScale(m_logoSpriteId, logoScale);
        // Rotations to look like a droplet that falls
        m_spriteEngine.addTweenToSprite(m_logoSpriteId, TweenProperty.local_rot, TweenStyle.out_elastic, new Vector3(0, 0, 0), new Vector3(0, 0, 10), logoRotationSeconds);
        // Scale changes due to perspectiveScalling
        m_spriteEngine.addTweenToSprite(m_logoSpriteId, TweenProperty.scale, TweenStyle.out_bounce, new Vector3(0, 0, 0), new Vector3(logoScale, logoScale, logoScale), logoDropSeconds);
        // Final Position
        m_spriteEngine.addTweenToSprite(m_logoSpriteId, TweenProperty.position, TweenStyle.out_quad, logoDropPos, logoFinalPosition, logoDropOffsetSeconds);
        // Order
        m_spriteEngine.setSpriteOrder(m_logoSpriteId, -2, true);

        //Add sphere
        m_planet = new Planet(String.Empty, String.Empty,
                       new Vector2(Vector2.zero.x, Vector2.zero.y),
                       String.Empty,
                       m_scene.m_bgEntityEngine, 0, 0,50, false, false, 0, 0, 0, Vector2.zero, 0);
        // The planet is built at the origin and then moved to a fixed background position.
        m_scene.m_bgEntityEngine.setEntityPosition(m_planet.m_entityId, new Vector3(157, 539, 589));


        // The title music plays and the loop track is queued only when the player is not arriving
        // from a game end.
        if (!Main.CameFromGameEnd)
        {
            // Play Music
            AudioStorage.playMusic(HSound.BIGBANG_MAIN_FULLMIX, 1.0f, "firstMusic", false);
            AudioStorage.enqueueMusic(HSound.CHILI_WITHOUTVOCALS_01, 0.2f, "loopMusic", true);
        }


        m_frameCount = 0;
	}
	/// <summary>
	/// When is been execute
	/// </summary>
	public override void execute()
	{
        m_frameCount++;

        // updateAvatar runs when a signed-in avatar texture has not been applied yet, or when the
        // avatar is marked as updated but sign-in no longer holds.
        if ((!isAvatarUpdated && Main.m_avatarTexture != null && Main.is_SignInSucessful) || ((isAvatarUpdated) && !Main.is_SignInSucessful))
        {
            updateAvatar();
        }

        if (Main.BACK_KEY_PRESSED)
        {
            Main.BACK_KEY_PRESSED = false;
            int activeTouchIndex = FTouchManager.getFirstTouchId(TouchPhase.Moved);
            if (activeTouchIndex < 0)
            {
                activeTouchIndex = FTouchManager.getFirstTouchId(TouchPhase.Stationary);
            }
            if (activeTouchIndex < 0)
            {
                activeTouchIndex = FTouchManager.getFirstTouchId(TouchPhase.Began);
            }
            // With a popup already up, the back key dismisses it only if it is the exit
            // confirmation, and other popups stay. In both branches the global size scale is
            // recomputed as screen height over 320, for example 2.4 on a 768-high screen.
            if (UiNotifications.popupOnScreen)
            {
                Main.m_globalSizeScale = ToolBox.getScreenHeight() / 320f;
                if (UiNotifications.popupType == PopupType.ExitConfirmation)
                {
                    UiNotifications.removePopupNotification();
                }

            }
            else
            {
                if (!isWebNewsPopup)
                {
                    Main.m_globalSizeScale = ToolBox.getScreenHeight() / 320f;

                    if (!isExitConfirmationPopup)
                    {
                        //Freezing all menu interaction
                        Main.m_menuScene.m_stateMachine.changeState(Main.m_menuScene.m_stateMachine.getCurrentState(), false);
                        // The exit popup carries the EXIT and RESUME labels with PopupAction.None.
                        // Setting isExitConfirmationPopup then blocks another popup on later back
                        // presses.
                        UiNotifications.addPopupNotification(PopupType.ExitConfirmation, null, Strings.get(StringID.EXIT_CONFIRMATION_TEXT),
                            Strings.get(StringID.EXIT), Strings.get(StringID.RESUME), PopupAction.None, false, null, null, null, -1, -1, -1, -1);
                        isExitConfirmationPopup = true;
                    }
                }
                // While web news is open, the back key closes it through the delegate with false
                // instead of asking to exit.
                if (isWebNewsPopup)
                {
                    // News button
                    Main.Call_Delegate_WebNews(false);
                }
            }
        }

        // Clamped at 6 so the counter stops growing during a long stay.
        if (m_frameCount > 5)
        {
            m_frameCount = 6;
        }

        // On every frame a popup is on screen, all title buttons and the logo are hidden and the
        // avatar entities are scaled to zero. Once no popup remains, they are shown again and the
        // avatar returns to 0.75 of the global scale. An open options submenu is also closed, with
        // the logo rotating from -42 back to 10.
        if (UiNotifications.popupOnScreen)
        {
            m_playButton.setVisibility(false);
            m_optionButton.setVisibility(false);
            m_achievementButton.setVisibility(false);
            m_leaderboardButton.setVisibility(false);
            m_tvButton.setVisibility(false);
            m_newsButton.setVisibility(false);
            m_spriteEngine.setSpriteVisibility(m_logoSpriteId, false);
            if (m_optionsSubmenu.IsVisible)
            {
                m_spriteEngine.addTweenToSprite(m_logoSpriteId, TweenProperty.local_rot, TweenStyle.out_elastic, new Vector3(0, 0, -42 ), new Vector3(0, 0, 10), 0.2f);
                m_optionsSubmenu.setVisibility(false);
            }
            if (m_avatarButton != null)
                m_avatarButton.setVisibility(false);
            if (m_avatarEntityId >= 0)
                m_entityEngine.setEntityPhysicalScale(m_avatarEntityId, 0.0f);

            if (m_avatarTagEntityId >= 0)
                m_entityEngine.setEntityPhysicalScale(m_avatarTagEntityId, 0.0f);
        }
        else
        {
            m_playButton.setVisibility(true);
            m_optionButton.setVisibility(true);
            m_achievementButton.setVisibility(true);
            m_leaderboardButton.setVisibility(true);
            m_tvButton.setVisibility(true);
            m_newsButton.setVisibility(true);
            m_spriteEngine.setSpriteVisibility(m_logoSpriteId, true);
            if (m_avatarButton != null)
                m_avatarButton.setVisibility(true);
            if (m_avatarEntityId >= 0)
                m_entityEngine.setEntityPhysicalScale(m_avatarEntityId, 0.75f * Main.m_globalSizeScale);

            if (m_avatarTagEntityId >= 0)
                m_entityEngine.setEntityPhysicalScale(m_avatarTagEntityId, 1.0f );
        }

        // test signingState and change to gamespace
        if (m_playButton.wasReleased)
        {
            m_scene.m_stateMachine.changeState(m_scene.state_solarSystemSelect, true);
        }

        // TV button
        if (m_tvButton.wasReleased)
        {
            // Opening the TV page is gated by the adult check, and the analytics fields are set
            // and the event logged only after approval.
            ParentalLockManager.Instance.AssertPlayerIsAdult((bool p_approved) =>
            {
                if (p_approved)
                {
                    FlurryWin8.sharingMedia = "Rabbids TV";
                    FlurryWin8.sharingAction = "Launching Rabbids On TV";
                    FlurryWin8.logEvent_VIRALITY("Rabbids TV", "Launching Rabbids On TV");
                    Application.OpenURL(m_tvURL);
                }
            });

        }

        // News button
        if (m_newsButton.wasReleased)
        {
            ParentalLockManager.Instance.AssertPlayerIsAdult((bool p_approved) =>
            {
                if (p_approved)
                {
                    Main.Call_Delegate_WebNews(true);
                }
            });
        }

        if (m_optionButton.wasReleased)
        {
            // The logo tilts further when the lock button adds a fourth row: -38 with it and -22
            // without. It rotates back to 10 when the submenu closes.
            float rotateAmnt;
            if (m_parentalLockToggleButton != null)
            {
                rotateAmnt = 38;
            }
            else
            {
                rotateAmnt = 22;
            }
            if ( m_optionsSubmenu.IsVisible )
            {
                m_spriteEngine.addTweenToSprite(m_logoSpriteId, TweenProperty.local_rot, TweenStyle.out_elastic, new Vector3(0, 0, -rotateAmnt ), new Vector3(0, 0, 10), 0.2f);
                m_optionsSubmenu.setVisibility(false);
            }
            else
            {
                // Opening the submenu removes the avatar tag entity first.
                hideAvatarTag();
                m_spriteEngine.addTweenToSprite(m_logoSpriteId, TweenProperty.local_rot, TweenStyle.out_elastic, new Vector3(0, 0, 10), new Vector3(0, 0, -rotateAmnt), 0.2f);
                m_optionsSubmenu.setVisibility(true);
            }
        }

        if (m_achievementButton.wasReleased)
        {
            // The delegate is always called, but the state changes only if achievement data is
            // already available. The leaderboard button below follows the same rule.
            Main.Call_Delegate_AchievementBtnClick();
            if (Main.is_AchievementDataAvailable)
            {
                m_scene.m_stateMachine.changeState(m_scene.state_achievment, true);
            }
        }

        if (m_leaderboardButton.wasReleased)
        {
            Main.Call_Delegate_LeaderboardBtnClick();
            if (Main.is_LeaderboardDataAvailable)
            {
                m_scene.m_stateMachine.changeState(m_scene.state_leaderboard, true);
            }
        }

        // An avatar press also closes an open options submenu with the same logo tilt rule before
        // calling updateAvatarTagLine.
        if (m_avatarButton != null && m_avatarButton.wasReleased)
        {
            Main.Call_Delegate_GamerTagBtnClick();
            if (m_optionsSubmenu.IsVisible)
            {
                float rotateAmnt;
                if (m_parentalLockToggleButton != null)
                {
                    rotateAmnt = 38;
                }
                else
                {
                    rotateAmnt = 22;
                }
                m_spriteEngine.addTweenToSprite(m_logoSpriteId, TweenProperty.local_rot, TweenStyle.out_elastic, new Vector3(0, 0, -rotateAmnt), new Vector3(0, 0, 10), 0.2f);
                m_optionsSubmenu.setVisibility(false);
            }


            updateAvatarTagLine();
        }

        // Music
        if (m_musicToggleButton.m_button.wasReleased)
        {
            // toggleMusic is called with false, and the icon is then refreshed from
            // Options.pref_musicOn.
            Main.toggleMusic(false);
            // change the music on or off icon
            m_musicToggleButton.setState(Options.pref_musicOn, FrameData.get(SpriteFrame.TS_OFF), new Vector2(0, -5 * Main.m_globalSizeScale));
        }

        if (m_parentalLockToggleButton != null)
        {
            if (m_parentalLockToggleButton.m_button.wasReleased)
            {
                // The lock toggle passes the request to ParentalLockManager with no callback, and
                // its icon is not refreshed here.
                ParentalLockManager.Instance.OnToggleParentalLockRequested(null);
            }
        }
        // sounds
        if (m_sfxToggleButton.m_button.wasReleased)
        {
            Main.toggleSounds();
            // change the sounds on or off icon
            m_sfxToggleButton.setState(Options.pref_soundsOn, FrameData.get(SpriteFrame.TS_OFF), new Vector2(0, -5 * Main.m_globalSizeScale) );
        }

        if (m_infoButton.m_button.wasReleased)
        {
            m_scene.m_stateMachine.changeState(m_scene.state_info, true);
        }

        // The character animation is advanced last, after all input handling for the frame.
        m_rabbid.update();
	}

    public void updateAvatar()
        {
    }
        public void updateAvatarTagLine()
        {
        }

        /// <summary>
        /// Removes the avatar tag entity if one exists and resets its id to -1, so a second call
        /// does nothing.
        /// </summary>
        public void hideAvatarTag()
        {
            if (m_avatarTagEntityId != -1)
            {
                m_entityEngine.removeEntity(m_avatarTagEntityId);
                m_avatarTagEntityId = -1;
            }
        }

    /// <summary>
    /// These public entry points open the leaderboard or achievements directly, without the data
    /// availability check that execute applies.
    /// </summary>
    public void changeToLeaderBoardState()
    {
        m_scene.m_stateMachine.changeState(m_scene.state_leaderboard, true);
    }

    public void changeToAchievmentState()
    {
        m_scene.m_stateMachine.changeState(m_scene.state_achievment, true);
    }
	/// <summary>
	/// When is been ('hide') exit
	/// </summary>
	public override void exit()
	{
        // The avatar entities are removed only when an avatar button exists. Their ids are reset
        // to -1 because they are static and would otherwise carry over to the next enter.
        m_optionButton.destroy();
        m_tvButton.destroy();
        m_newsButton.destroy();
        m_playButton.destroy();
        m_achievementButton.destroy();
        m_leaderboardButton.destroy();

        if (m_avatarButton != null)
        {
            m_avatarButton.m_entityEngine.removeEntity(m_avatarEntityId);
            if (m_avatarTagEntityId != -1)
            {
                m_entityEngine.removeEntity(m_avatarTagEntityId);
            }
            m_avatarTagEntityId = -1;
            m_avatarEntityId = -1;
            m_avatarButton.destroy();
            m_avatarButton = null;
        }

				m_optionsSubmenu.destroy();

        //Destroy objects
        m_rabbid.destroy();
        // Clearing the title sprite engine removes the logo along with every other sprite drawn on
        // it.
        Main.m_fontEngineSmall.clear();
        FTouchManager.flushTouches();

        m_spriteEngine.clear();

        // destroy sphere
        m_planet.destroy();


	}
    #endregion
    #region Constructor

    /// <summary>
    /// Setting constructor
    /// </summary>
    public MainMenuState()
    {
        
    }
    #endregion
}
