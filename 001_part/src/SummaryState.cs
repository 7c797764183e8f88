/*
 * Builds and runs the end-of-mission screen that follows each try, whether it succeeded or failed.
 * enter adds the elapsed times to the FlurryWin8 totals, then creates the exit and retry buttons
 * and a coin counter. It then builds either the success layout (rabbid, up to three stars, texts,
 * next button) or the failure layout (big mission description, optional shop panel). execute polls
 * those buttons every frame and leads to a retry, the next mission, the shop or the menu. The
 * reward text is built lazily by addRewardText, which OnRabbidStarHighlighted calls again, and
 * exit tears everything down through CleanStateElements.
 */
using System;
using UnityEngine;

public class SummaryState : State
{
	private GameScene m_scene;
	
	private FFontEngine m_fontEngine;
	private FEntityEngine m_entityEngine;
	private FSpriteEngine m_spriteEngine;
	
	/// <summary>
	/// Sprite, text and entity ids use -1 to mean not created; addRewardText tests them to choose
	/// between creating and updating.
	/// </summary>
	private int m_coinSpriteId = -1;
	private MenuPanelHoriz m_panel;
	private MenuButton m_throwAgainButton;
	private MenuButton m_shopButton;
	private MenuButton m_resetButton;
	private MenuButton m_nextButton;
	private MenuButton m_exitButton;	
	private MenuButton m_FacebookPostButton;
	private int m_FacebookPostButtonSymbol;
	private int m_resetButtonSymbol;
	private int m_nextButtonSymbol;
	public MissionCompleteRabbid m_missionCompleteRabbid;
	/// <summary>
	/// One slot per possible star; the slots stay null after a failed mission, which is why cleanup
	/// checks each one.
	/// </summary>
	private RabbidStar[] m_rabbidStars = new RabbidStar[3];
	private int m_rewardTextId = -1;
	private int m_timerTextId = -1;
	private int m_rewardEntityId = -1;
	
	private CoinCounter m_coinCounter;

	public SummaryState(){}
	

	public override void enter(IStatedObject Parent = null)
	{
		m_scene = Main.m_gameScene;
        // The elapsed mission and try times are added to the FlurryWin8 totals as soon as the
        // summary opens, before any UI is built.
        Main.timeDifference = FlurryWin8.calculateMissionTime();
        FlurryWin8.tryTime += FlurryWin8.calculateTryTime();
        FlurryWin8.levelsTime += Main.timeDifference;
        FlurryWin8.totalLevelsTime += Main.timeDifference;

		// The same state object is entered again after every try, and CleanStateElements does not
		// reset the coin sprite or reward text ids. Without this reset, addRewardText would update
		// a string and move a sprite from the previous visit instead of creating new ones.
		m_coinSpriteId = -1;
		m_rewardTextId = -1;
		m_timerTextId = -1;
		m_rewardEntityId = -1;
		
		Main.m_missionCompleteCam.gameObject.SetActive(true);
		
		m_entityEngine = m_scene.m_uiEntityEngine;
		m_spriteEngine = m_scene.m_uiSpriteEngine;
		m_missionCompleteRabbid = null;
		
		m_fontEngine = Main.m_fontEngineBig;
		
		m_nextButton = null;
		m_FacebookPostButton = null;
		
		for (int i = 0 ; i < 3 ; i ++)
		{
			m_rabbidStars[i] = null;
		}
		
		AudioStorage.stopMusic();
		m_scene.GameChrono.hide();
		
		// halfScale is the layout unit for the corner buttons; with m_globalSizeScale 2 it is 1,
		// so an offset like 49f is then 49 screen units.
		float halfScale = 0.5f * Main.m_globalSizeScale;
		
		// Set Exit Button
		FFrame frame = FrameData.get(SpriteFrame.PAUSE_BOX);
		
        // The exit button starts off screen to the left (100*halfScale past the edge) and the tween below
        // slides it in to onPosition.
        Vector2 position = new Vector2(-Screen.width * 0.5f - 100*halfScale, Screen.height * 0.5f - 49f * halfScale);
        // The final spot keeps the start height and sits just inside the left edge, by a tenth of
        // the frame width.
        Vector2 onPosition = new Vector2(-Screen.width * 0.5f + frame.width * 0.1f * halfScale, position.y);
		
		m_exitButton = new MenuButton(frame, position, 0.5f,
										m_entityEngine, m_spriteEngine, FAlign.CENTER);
		
	    m_exitButton.setPressedFrame(FrameData.get(SpriteFrame.PAUSE_BOX));
        m_exitButton.setOrder(100);
        int backIconId = m_exitButton.addImage(FrameData.get(SpriteFrame.PAUSE_BACK_ICON), Vector2.zero);
        m_spriteEngine.setSpriteOrder(backIconId, 200, false);
		m_exitButton.scaleTouchAreaBy(1.5f);

        // Slides the button from position to onPosition with a back ease: 0.25 s long, starting
        // after a 0.2 s delay. The argument order is duration then delay, as in the tweens in
        // addRewardText.
        m_exitButton.m_entityEngine.addEntityTween(m_exitButton.m_entityId, TweenProperty.position, TweenStyle.ease_in_out_back,
            position, onPosition, 0.25f, 0.2f);
        Main.m_soundEngine.playSound(AudioStorage.get(HSound.PANEL_MOVE), 1);
		
		// Rate it popup
		if (m_scene.m_lastMissionSucceeded && canDisplayReviewPopup())
		{
			// The popup opens right away when the status is NOTSHOWN. For any other status except
			// DONE and NEVER, it opens only when more than 24 hours have passed since the stored
			// time.
			if (Main.GetSetRateItPopupStatus(RateItPopupStatus.NOTSHOWN) != RateItPopupStatus.DONE && Main.GetSetRateItPopupStatus(RateItPopupStatus.NOTSHOWN) != RateItPopupStatus.NEVER)
			{
				if (Main.GetSetRateItPopupStatus(RateItPopupStatus.NOTSHOWN) == RateItPopupStatus.NOTSHOWN)
				{
					Main.Call_Delegate_ShowRateItPopup(true);
					// The show time is kept in PlayerPrefs as DateTime ticks under
					// RateItPopupTime, and the 24-hour check below reads it back.
					PlayerPrefs.SetFloat("RateItPopupTime", (float)DateTime.Now.Ticks);
					PlayerPrefs.Save();
				}
				else
				{
					DateTime lastPopupTime = new DateTime((long)PlayerPrefs.GetFloat("RateItPopupTime"));
					DateTime now = new DateTime(DateTime.Now.Ticks);
					if (now > lastPopupTime.AddHours(24))
					{
						Main.Call_Delegate_ShowRateItPopup(true);
						PlayerPrefs.SetFloat("RateItPopupTime", (float)DateTime.Now.Ticks);
						PlayerPrefs.Save();
					}
				}
			}
		}
		
		// Reset Buttons		
		frame = FrameData.get(SpriteFrame.MENU_BACK);
		FFrame frameDown = FrameData.get(SpriteFrame.MENU_BACK_PRESSED);
		
		// frame and frameDown are reused for the next button further down, so both buttons get the
		// flipped art.
		frame.flipX = true;
        frameDown.flipX = true;
		
        Vector2 positionResetButton = new Vector2(Screen.width * 0.5f - frame.width * 0.1f * halfScale, Screen.height * 0.5f - 49f * halfScale);
		
		// The reset and next buttons draw through m_uiSpriteEngine3, so their symbol order has to
		// be set on that engine rather than on m_spriteEngine.
		m_resetButton = new MenuButton(frame, positionResetButton, 0.5f,
										m_scene.m_uiEntityEngine,
										m_scene.m_uiSpriteEngine3,
										FAlign.CENTER);
		
		m_resetButton.setPressedFrame(frameDown);
		
        FFrame frame_symbol = FrameData.get(SpriteFrame.SYMBOL_RETRY);
        frame_symbol.flipX = true;

		m_resetButtonSymbol = m_resetButton.addImage(frame_symbol, Vector2.zero);
		m_scene.m_uiSpriteEngine3.setSpriteOrder(m_resetButtonSymbol, 200, false);
		m_resetButton.scaleTouchAreaBy(1.5f);
		
		// Coin Counter
        Vector2 positionCoinCounter = new Vector2(Screen.width * 0.5f - 75f * Main.m_globalSizeScale,
                                                  Screen.height * 0.5f - 18f * Main.m_globalSizeScale);
        // The counter sits 75 units left of the right edge and 18 units below the top, both times
        // m_globalSizeScale, and starts from the coins earned in this mission.
        m_coinCounter = new CoinCounter(positionCoinCounter, m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, Main.m_fontEngineSmall, 0.25f, m_scene.m_shopSpriteEngine, m_scene.m_missionCoinsEarned);

		if (m_scene.m_lastMissionSucceeded)
		{
			// ADD MISSION COMPLETE RABBIDS
	    FlurryWin8.consecutiveWins++;

	    // starsCount drives the rabbid's animation, how many stars light up and which highlight
	    // removes the coin malus in addRewardText.
	    int starsCount = Missions.getWonStarsCount();
			m_missionCompleteRabbid = new MissionCompleteRabbid(new Vector3(0, -130, 200) * 0.5f * Main.m_globalSizeScale,
															starsCount);
			m_missionCompleteRabbid.playAnimation();
			
			m_rabbidStars[0] = new RabbidStar(1, new Vector2(-80.0f, -135f) * 0.5f * Main.m_globalSizeScale);
			m_rabbidStars[1] = new RabbidStar(2, new Vector2(0.0f, -120f) * 0.5f * Main.m_globalSizeScale);
			m_rabbidStars[2] = new RabbidStar(3, new Vector2(80.0f, -135f) * 0.5f * Main.m_globalSizeScale);
			
			// Faire en fonction du nombre d etoiles gagnees
			m_rabbidStars[0].requestForOn(0.933f);
			
			if (starsCount > 1)
			{
				m_rabbidStars[1].requestForOn(1.433f);
			}
			
			if (starsCount > 2)
			{
				m_rabbidStars[2].requestForOn(1.933f);
			}
			
			addMissionCompleteText();
            // Rabbid number 0 is the state before any star is highlighted. If that comes to 0
            // coins, nothing is created until OnRabbidStarHighlighted calls again.
            addRewardText(0);
			addTimerText();
			
			// Next Button
            Vector2 positionNextToResetButton = new Vector2(Screen.width * 0.5f - frame.width * 0.1f * halfScale, -Screen.height * 0.5f + 49f * halfScale);

			m_nextButton = new MenuButton(frame, positionNextToResetButton, 0.5f,
												m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine3, FAlign.CENTER);

		 	m_nextButton.setPressedFrame(frameDown);
		 	
		 	FFrame frame_symbol_next = FrameData.get(SpriteFrame.SYMBOL_NEXT);
		 	
            frame_symbol_next.flipX = true;
		
			m_nextButtonSymbol = m_nextButton.addImage(frame_symbol_next, Vector2.zero);
			
			m_scene.m_uiSpriteEngine3.setSpriteOrder(m_nextButtonSymbol, 200, false);
			m_nextButton.scaleTouchAreaBy(1.5f);

            // Both branches add tryTime to MissionTime. Only the failure branch also logs the try
            // stop here, which is why the exit handler logs it again only after a success.
            FlurryWin8.MissionTime += FlurryWin8.tryTime;
		}
		else
		{
            FlurryWin8.consecutiveWins = 0;

            FlurryWin8.MissionTime += FlurryWin8.tryTime;
            FlurryWin8.logEvent_TRY_STOP();
			// The failure flag is set before refresh so the redrawn description shows the failed
			// mission.
			m_scene.MissionDescriptionBig.IsMissionFailed = true;
			m_scene.MissionDescriptionBig.refresh();
			m_scene.MissionDescriptionBig.animateIn();

            // The panel is built only when none exists and the in-game shop is active. execute
            // checks m_panel before reading m_shopButton.
            if (m_panel == null && GearShop.IsInGameShopActive())
            {
                m_panel = new MenuPanelHoriz(new Vector2(-Screen.width * 0.5f + 50 * Main.m_globalSizeScale, -Screen.height * 0.5f - 38 * Main.m_globalSizeScale), 14, m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, Main.m_fontEngineSmall);
                m_shopButton = m_panel.addBasicButton(string.Empty, new Vector2(0f, 72f) * Main.m_globalSizeScale, 0.9f, 1.3f, 0.8f, true, SpriteFrame.MENU1_SHOP_BUTTON, false, null, 1.2f);
                m_panel.animateIn();
            }
		}
           	
		LeaderBoardManager.Instance.OnMissionFinished(true);
	}
	
	private void addMissionCompleteText()
	{
		// The string id is not kept, so this text goes away only through m_fontEngine.clear() in
		// CleanStateElements.
		Vector2 position = new Vector2(0, 200) * 0.5f * Main.m_globalSizeScale;
		
		m_fontEngine.createDropShadowString(Strings.get(StringID.MISSION_COMPLETE).ToUpper(),
											position, 1.3f * Main.m_globalSizeScale / 2f,
											Color.white, FAlign.CENTER, FAlign.CENTER);
	}

    /// <summary>
    /// Shows "+ N" coins with a coin icon to its right. The entity, text and sprite are created on
    /// the first nonzero call and updated on later calls, then the whole group gets a short scale
    /// pop.
    /// </summary>
    private void addRewardText(int p_rabbidNumber)
    {
        FFrame coinFrame = FrameData.get(SpriteFrame.MENU1_MISSION_COMPLETE_COIN);
        float halfScale = Main.m_globalSizeScale / 2;

        // Example: coin width 40 and m_globalSizeScale 2 give halfScale 1, so basePosition =
        // (-40/4*1, -245) * 2/2 = (-10, -245).
        Vector2 basePosition = new Vector2(-coinFrame.width / 4 * halfScale, -245) * Main.m_globalSizeScale / 2;

        // The first argument caps the rabbid number at the won star count. The second subtracts
        // the stars counted by getWonStarsCount beyond RealWonStars. Example: 3 won stars,
        // RealWonStars 2 and rabbid 2 give GetEarnedCoins(2, 1).
        int coins = (m_scene.state_game as GameState).GetEarnedCoins(Mathf.Min(Missions.getWonStarsCount(), p_rabbidNumber),
                                                                        p_rabbidNumber-(Missions.getWonStarsCount()-Missions.RealWonStars));
        // The return comes before anything is created, so zero coins leave every reward id at -1.
        if (coins == 0)
            return;
		
        string coinTextContent = "+ "+coins;
        

        float sizeScale = 1.3f * Main.m_globalSizeScale / 2;
		
		// CREATE ENTITY
		if (m_rewardEntityId == -1)
		{
	        m_rewardEntityId = m_entityEngine.addEntity(EntityType.UiElement, new Vector2(0, -215) * Main.m_globalSizeScale / 2);
		}
		
        if (m_rewardTextId > -1)
        {
            Main.m_fontEngineSmall.updateDropShadowString(m_rewardTextId, coinTextContent, sizeScale, Colors.coinCounterText, FAlign.CENTER, FAlign.CENTER);
        }
        else
        {
			// CREATE TEXT ID
			m_rewardTextId = Main.m_fontEngineSmall.createDropShadowString(coinTextContent, basePosition,
                                                                           sizeScale, Colors.coinCounterText,
                                                                           FAlign.CENTER, FAlign.CENTER);
		
			// BIND TO ENTITY
			m_entityEngine.addEntitySprite(m_rewardEntityId, m_rewardTextId, Main.m_fontEngineSmall.m_spriteEngine, false);
		}
		
        if (m_coinSpriteId > -1)
        {
			// The coin sits right of the text centre by half the text width plus half the scaled
			// coin width, so it moves as the number gets wider.
			m_scene.m_uiSpriteEngine.setSpritePosition(m_coinSpriteId, basePosition + new Vector2((Main.m_fontEngineSmall.getStringWidth(coinTextContent, sizeScale) / 2) + (coinFrame.width / 2 * halfScale), 0));
        }
        else
        {
			// CREATE COIN
	        m_coinSpriteId = m_scene.m_uiSpriteEngine.addSprite(basePosition + new Vector2((Main.m_fontEngineSmall.getStringWidth(coinTextContent, sizeScale) / 2) + (coinFrame.width / 2 * halfScale), 0), coinFrame);
			m_scene.m_uiSpriteEngine.setSpriteScale(m_coinSpriteId, halfScale);
			
			// BIND TO ENTITY
			m_entityEngine.addEntitySprite(m_rewardEntityId, m_coinSpriteId, m_scene.m_uiSpriteEngine, true);
		}
		
        float duration = 0.05f;
        float durationFadeOut = 0.1f;
        float popScale = 1.5f;
        float delay = duration;
		
		// Each call pulses the group: scale goes 1 to 1.5 in 0.05 s, then back to 1 in 0.1 s
		// starting at 0.05 s, 0.15 s in all.
		m_entityEngine.addEntityTween(m_rewardEntityId, TweenProperty.scale, TweenStyle.out_quad, new Vector3(1, 1, 1), new Vector3(popScale, popScale, popScale), duration, 0);
		m_entityEngine.addEntityTween(m_rewardEntityId, TweenProperty.scale, TweenStyle.in_quad, new Vector3(popScale, popScale, popScale), new Vector3(1, 1, 1), durationFadeOut, delay);
		
		// Only the call for the last earned star removes the malus of 30 from the counter.
		if (p_rabbidNumber == Missions.getWonStarsCount())
		{
			if (m_coinCounter != null)
			{
				m_coinCounter.RemoveCoinMalus(30);
			}
		}
    }
    public void OnRabbidStarHighlighted(int p_rabbidNumber)
    {
        addRewardText(p_rabbidNumber);
    }

	
	private void addTimerText()
	{
		// The text is the YOUR_TIME string, " : " and Timer.TimerValue formatted by
		// ToolBox.getTimeStringFromSeconds. The id is kept so OnPlayerFinishedTheGame can remove
		// just this string.
		string timerTextContent = Strings.get(StringID.YOUR_TIME) + " : " + ToolBox.getTimeStringFromSeconds(Timer.TimerValue);
		
		Vector2 position = new Vector2(0, -285) * 0.5f * Main.m_globalSizeScale;
		
		m_timerTextId = m_fontEngine.createDropShadowString(timerTextContent, position,
															0.8f * Main.m_globalSizeScale / 2, ToolBox.getDoubleColor(250, 255, 245, 255),
															FAlign.CENTER, FAlign.CENTER);
	}
	
	private bool canDisplayReviewPopup()
	{
		// The review popup is allowed only once Missions.GetWonStars(1, 0) reports at least one
		// star.
		return Missions.GetWonStars(1, 0) > 0;
	}

    private void CheckShowCrossPromotionNews()
    {
        if (FlurryWin8.consecutiveWins >= 3)
        {
            if (ParentalLockManager.Instance.IsParentalLockEnabled())
            {
                return;
            }
        }
		
    }

    public override void execute()
    {
        // Runs every frame; the camera keeps following the flying rabbit behind the summary.
        if (m_scene != null)
            m_scene.m_gameCamera.FollowFlyingRabbit();

        if (m_resetButton.wasReleased)
        {
            CheckShowCrossPromotionNews();

            // Retry counts as a new try of the same level: TryID goes up and the try start time
            // restarts now. The success flag is cleared before the scene restarts into state_game.
            FlurryWin8.TryID = FlurryWin8.TryID + 1;
            FlurryWin8.firstTryStartTime = System.DateTime.Now;
            FlurryWin8.isMissionRetried = true;

            m_scene.m_lastMissionSucceeded = false;
            m_scene.restart();
            m_scene.m_stateMachine.changeState(m_scene.state_game, true);
        }

        // Checked for null first because enter sets this field to null.
        if (m_FacebookPostButton != null && m_FacebookPostButton.wasReleased)
        {
            Main.Call_Delegate_PostOnFaceBook();
        }

        if (m_nextButton != null && m_nextButton.wasReleased)
        {
            CheckShowCrossPromotionNews();

            FlurryWin8.logEvent_TRY_STOP();
            FlurryWin8.logEvent_LEVEL_STOP();
            FlurryWin8.reset_level_stop();

            // Example: a solar system with 6 missions and selectedMission 5 is the last, boss
            // mission. The system index goes up only while below 11, and the menu opens unless
            // CameFromGameEnd is set.
            if (Main.selectedMission == GameDataBank.Instance.MissionsConfiguration.SolarSystems[Main.selectedSolarSystem].Missions.Count - 1)
            {
                // we are in the boss.
                // we do not change the mission.
                // we go back to the menu
                // the boss state in the menu will take care of the rest.
                if (Main.selectedSolarSystem < 11)
                {
                    Main.selectedSolarSystem++;
                }
                m_scene.m_lastMissionSucceeded = false;
                if (!Main.CameFromGameEnd)
                {
                    Main.m_sceneManager.changeScene(Main.m_menuScene);
                }
                Main.selectedMission = 0;
            }
            else
            {
                // Otherwise the next mission of the same system is loaded and starts from
                // state_intro.
                Main.selectedMission++;
                m_scene.restart();
                m_scene.m_stateMachine.changeState(m_scene.state_intro, true);
            }
        }


        if (m_panel != null && m_shopButton.wasReleased)
        {
            m_scene.m_stateMachine.changeState(m_scene.state_inGameGear, true);
        }

        if (m_exitButton.wasReleased || Main.BACK_KEY_PRESSED)
        {
            // FLurry WIN8 EVENTS
            Main.timeDifference = FlurryWin8.calculateMissionTime();
            FlurryWin8.MissionTime += Main.timeDifference;
            FlurryWin8.levelsTime += Main.timeDifference;
            FlurryWin8.totalLevelsTime += Main.timeDifference;

            // A failed mission's try was counted and stopped in enter.
            if (m_scene.m_lastMissionSucceeded)
            {
                FlurryWin8.tryTime += FlurryWin8.calculateTryTime();
                FlurryWin8.logEvent_TRY_STOP();
            }
            FlurryWin8.logEvent_LEVEL_STOP();
            FlurryWin8.reset_level_stop();
            // TryID restarts at 1 for whatever level is played next.
            FlurryWin8.TryID = 1;
            // The back key flag is cleared here so it does not trigger this branch again on the
            // next frame.
            Main.BACK_KEY_PRESSED = false;

            m_scene.m_lastMissionSucceeded = false;
            Main.cameFromGameScene = true;
            Main.m_sceneManager.changeScene(Main.m_menuScene);
            CheckShowCrossPromotionNews();
        }
    }

    /// <summary>
    /// Repeats the next-button branch of execute as a standalone method.
    /// </summary>
    private void OnNextButtonClicked()
    {
        CheckShowCrossPromotionNews();

        FlurryWin8.logEvent_TRY_STOP();
        FlurryWin8.logEvent_LEVEL_STOP();
        FlurryWin8.reset_level_stop();

        if (Main.selectedMission == GameDataBank.Instance.MissionsConfiguration.SolarSystems[Main.selectedSolarSystem].Missions.Count - 1)
        {
            // we are in the boss.
            // we do not change the mission.
            // we go back to the menu
            // the boss state in the menu will take care of the rest.
            if (Main.selectedSolarSystem < 11)
            {
                Main.selectedSolarSystem++;
            }
            m_scene.m_lastMissionSucceeded = false;
            if (!Main.CameFromGameEnd)
            {
                Main.m_sceneManager.changeScene(Main.m_menuScene);
            }
            Main.selectedMission = 0;
        }
        else
        {
            Main.selectedMission++;
            m_scene.restart();
            m_scene.m_stateMachine.changeState(m_scene.state_intro, true);
        }
    }
	
	private void CleanStateElements()
	{
		// Stars
		if (m_fontEngine != null)
		{
			// clear drops every string of the big font engine, including the mission complete
			// text, which has no stored id.
			m_fontEngine.clear();
		}

		// Timer
		if (m_timerTextId > -1)
		{
			m_fontEngine.removeStringWithAnchor(m_timerTextId);
		}
		// Ids go back to -1 and references to null so a later enter starts from empty fields.
		m_timerTextId = -1;
		
		// Reward
		if (m_rewardEntityId > -1)
		{
			m_entityEngine.removeEntity(m_rewardEntityId);
		}
		m_rewardEntityId = -1;



		// Coin Counter
		if(m_coinCounter != null)
			m_coinCounter.destroy();

		m_coinCounter = null;

		// Reset Button
		if(m_resetButton != null)
			m_resetButton.destroy();

		m_resetButton = null;

		// Next Button
		if(m_nextButton != null)
			m_nextButton.destroy();

		m_nextButton = null;

		// Exit Button
		if(m_exitButton != null)
			m_exitButton.destroy();

		m_exitButton = null;

		// Post face book Button
		if(m_FacebookPostButton != null)
			m_FacebookPostButton.destroy();

		m_FacebookPostButton = null;

		// Rabbid stars
		for(int i = 0 ; i < 3; i++)
		{
			// Stars exist only after a success, so each slot is checked before it is destroyed.
			if(m_rabbidStars[i] != null)
			{
				m_rabbidStars[i].destroy();
				m_rabbidStars[i] = null;
			}
		}

		// And the rest
		if (m_panel != null)
		{
			m_panel.destroy();
			m_panel = null;
		}

		if(m_missionCompleteRabbid != null)
			m_missionCompleteRabbid.destroy();
		m_missionCompleteRabbid = null;
	}

    public override void exit()
    {
		CleanStateElements();
		
		// Pending touches are flushed before the next state starts reading input.
		FTouchManager.flushTouches();
		// Turns off the camera that enter switched on.
		Main.m_missionCompleteCam.gameObject.SetActive(false);
    }
    
    public void HideButtons()
	{
		m_nextButton.setVisibility(false);
		m_resetButton.setVisibility(false);
		m_exitButton.setVisibility(false);
        if(m_FacebookPostButton!= null)
		    m_FacebookPostButton.setVisibility(false);
	}

    /// <summary>
    /// Remove the reward and timer from the Final screen, last slam
    /// </summary>
    public void OnPlayerFinishedTheGame()
    {
	    if(m_coinCounter != null)
	    {
		    m_coinCounter.destroy();
		    m_coinCounter = null;
	    }
	    if(m_timerTextId > -1)
	    {
		    m_fontEngine.removeStringWithAnchor(m_timerTextId);
			// Resetting the id keeps CleanStateElements from removing the timer string a second
			// time.
			m_timerTextId = -1;
	    }
     }
}
