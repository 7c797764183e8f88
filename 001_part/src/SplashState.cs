/*
 * Shows a startup logo and then hands over to the main menu. enter builds a sprite engine from
 * TalvatixSheetMaterial, starts a FlurryWin8 session and counts it. execute runs a small step
 * machine: step 0 fades the logo in and out and ends after 150 ticks or on a touch release, steps
 * 1 and 2 each pass after one tick, and step 3 switches to the main menu. exit frees the sprite
 * engine, records first-menu times once, and marks the splash as finished.
 */
using UnityEngine;
using System;

public class SplashState : State
{
	public SplashState() {
	}
	
	// PROPERTIES
	static bool s_hasFinishedSplashState = false;
	/// <summary>
	/// False from enter until exit completes.
	/// </summary>
	public static bool HasFinishedSplashState
	{
		get {
			return s_hasFinishedSplashState;
		}
	}
	
	// STATE
	private MenuScene m_scene;
    private FSpriteEngine m_vallaraSpriteEngine;
    /// <summary>
    /// state is the step index, stateTicks counts execute calls since the step began, and
    /// stateChanged marks a step's first tick.
    /// </summary>
    private int state, stateTicks;
    private bool stateChanged;

    private Texture tempTex, logoTexture;
    private int vallaraSpriteId, privotroSpriteId;


    public override void enter(IStatedObject _parent)
    {
		s_hasFinishedSplashState = false;
		
        m_scene = Main.m_menuScene;
		
        state = 0;
        stateTicks = 0;
        stateChanged = true;

        // logo sprite
        Material logoMaterial = ResourcesDataBank.Instance.TalvatixSheetMaterial;
        logoTexture = logoMaterial.mainTexture;
        // The sprite engine is sized to the whole logo texture.
        m_vallaraSpriteEngine = new FSpriteEngine(logoMaterial, Main.m_uiCam, 8, 10, logoTexture.width, logoTexture.height, true, true);

        // FLURRY
        FlurryWin8.InitSession();

        // cross promotion
        initCrossPromotion();
        
        // Incremented after InitSession, then logged as a session start.
        FlurryWin8.SessionId++;
        FlurryWin8.logEvent_START_SESSION();
    }

    /// <summary>
    /// Resetting stateTicks and setting stateChanged lets the next step run its setup on its first
    /// tick.
    /// </summary>
    private void nextState() {
        state++;
        stateChanged = true;
        stateTicks = 0;
    }

    public override void execute()
    {
        m_vallaraSpriteEngine.update();

        bool pressed = false;
        // Any touch that ended this tick counts as a press to skip the logo.
        if (FTouchManager.getFirstTouchId(TouchPhase.Ended) >= 0)
        {
            pressed = true;
        }

        // STATES
        switch (state)
        {
            case 0:
                if (stateChanged)
                {
                    // One sprite covers the whole texture. If addSprite returns a negative id, no
                    // tweens are added, but the step still ends on the timer or a touch.
                    vallaraSpriteId = m_vallaraSpriteEngine.addSprite(Vector2.zero, new FFrame(0, 0, logoTexture.width, logoTexture.height));
                    if (vallaraSpriteId >= 0)
                    {
                        m_vallaraSpriteEngine.setSpriteScale(vallaraSpriteId, 0.5f * Main.m_globalSizeScale);
                        m_vallaraSpriteEngine.setSpriteAlpha(vallaraSpriteId, 0f);
                        // Alpha fades in over 0.5 immediately, then fades back out over 0.5 after
                        // a 2.5 delay.
                        m_vallaraSpriteEngine.addTweenToSprite(vallaraSpriteId, TweenProperty.alpha, TweenStyle.in_quad, Vector2.zero, new Vector2(1f, 0f), 0.5f, 0f);
                        m_vallaraSpriteEngine.addTweenToSprite(vallaraSpriteId, TweenProperty.alpha, TweenStyle.in_quad, new Vector2(1f, 0f), Vector2.zero, 0.5f, 2.5f);
                    }
                    stateChanged = false;
                }
                // The counter is incremented at the end of execute, so without a touch the logo is
                // removed on the first tick where more than 150 ticks have passed.
                if (stateTicks > 150 || pressed)
                {
                    m_vallaraSpriteEngine.removeSprite(vallaraSpriteId);
                    nextState();
                }
                break;
            case 1:
                nextState();
                break;
            case 2:
                nextState();
                break;
            case 3:
                // Requests the main menu and prepares the title screen's flying rabbid and the
                // update check. stateTicks is still incremented afterwards.
                m_scene.m_stateMachine.changeState(m_scene.state_mainMenu, true);
                stateChanged = false;
                m_scene.m_titleScreenFlyingRabbid.m_rabbidButton.wasPressed = false;
                TitleScreenFlyingRabbid.Allow_Fly = true;
                Main.Call_Delegate_CheckForUpdate();
                break;
        } // end of switch

        // ticks
        stateTicks++;
    }

    // cross promotion
    private void initCrossPromotion()
    {
    }

    // exit state
    public override void exit()
    {
        // | release memory | //
        m_vallaraSpriteEngine.destroy();
        m_vallaraSpriteEngine = null;
        
        // | timings and flurry , just for the first time | //
        if (!FlurryWin8.enteredInMenu)
        {
            FlurryWin8.enteredInMenuTime = DateTime.Now;
            FlurryWin8.firstLaunchTime = DateTime.Now;
            FlurryWin8.enteredInMenu = true;
        }
        
        FTouchManager.flushTouches();
		// Set last, so HasFinishedSplashState turns true only after cleanup.
		s_hasFinishedSplashState = true;
    }
}
