/*
 * Shows the scrolling credits and a privacy policy button that slides in, and returns to the main
 * menu on back. enter creates the header bar, the credit scroller and the button, and starts the
 * menu music. execute polls the button, the back input and the mouse on every frame. Scrolling is
 * driven through static fields on CreditScroller: ManageScrollSpeed records press, release and
 * wheel input there, and SpeedAccelerator turns that input into scrollSpeed. exit destroys what
 * enter built.
 */
using UnityEngine;

/// <summary>
/// Info State. Here we will have the credits and the link to the privacy policy
/// </summary>
public class InfoState : State
{
	private MenuScene m_scene;
	private MenuHeaderBar m_headerBar;
	private CreditScroller m_creditsScroller;

    private MenuButton m_policyButton;

    private Vector2 m_policyButtonStartPos;
    private Vector2 m_policyButtonEndPos;

    public int m_policyButtonSymbol;

	public override void enter(IStatedObject _parent)
	{
		m_scene = Main.m_menuScene;
		
		m_headerBar = new MenuHeaderBar(null,true, m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine3, Main.m_fontEngineSmall);

		m_creditsScroller = new CreditScroller(m_scene.m_bgEntityEngine);

		AudioStorage.playMusic(HSound.BIGBANG_MAIN_FULLMIX, 1.0f, "firstMusic", false);


        float SCALE = 0.5f;
        FFrame policyBB = FrameData.get(SpriteFrame.PAUSE_BOX);
        policyBB.flipX = true;

        // The button's y is half the screen height minus 49 units scaled by SCALE and the global
        // size scale. For example, a 768-high screen at scale 2.4 gives 384 - 58.8 = 325.2.
        float yPos = UnityEngine.Screen.height * 0.5f - 49.0f * SCALE * Main.m_globalSizeScale;

        // The start point is one scaled frame width right of screen centre and the end point a
        // tenth of a width left of it, so the 0.25 second tween below moves the button leftward
        // into place.
        m_policyButtonStartPos = new Vector2(UnityEngine.Screen.width * 0.5f + policyBB.width * 1f * SCALE * Main.m_globalSizeScale, yPos);
        m_policyButtonEndPos = new Vector2(UnityEngine.Screen.width * 0.5f - policyBB.width * 0.1f * SCALE * Main.m_globalSizeScale, yPos);
        m_policyButton = new MenuButton(policyBB, m_policyButtonStartPos, 0.5f, m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, FAlign.CENTER, FAlign.CENTER);

        FFrame symbolFrame = FrameData.get(SpriteFrame.SYMBOL_PRIVACY_POLICY);
        m_policyButtonSymbol = m_policyButton.addImage(symbolFrame, Vector2.zero);

        m_policyButton.m_entityEngine.addEntityTween(m_policyButton.m_entityId, TweenProperty.position, TweenStyle.ease_in_out_back, m_policyButtonStartPos,
                                    m_policyButtonEndPos, 0.25f);

        m_scene.m_uiSpriteEngine.setSpriteOrder(m_policyButtonSymbol, 200);
        m_policyButton.scaleTouchAreaBy(1.5f);
        
        
	}

    /// <summary>
    /// This is a countdown between one-unit steps of the automatic speed toward 1. Starting at 3,
    /// the first step happens on the fifth call while the speed differs from 1. After each step it
    /// resets to 3 and is then decremented, so later steps come every fourth call.
    /// </summary>
    private int slowDelay = 3;
	public override void execute()
	{
        if (m_policyButton != null && m_policyButton.wasReleased)
        {
            // Only the approved branch opens the privacy policy, and a declined check changes
            // nothing on screen.
            ParentalLockManager.Instance.AssertPlayerIsAdult((bool p_approved) =>
            {
                if (p_approved)
                {
                    Main.Call_Delegate_PrivacyPolicy(true);
                }
            });
        }

		// Unlike the achievements and leaderboard states, the back key is honoured here without
		// checking whether the back button is active.
		if (m_headerBar.m_backButton.wasReleased || Main.BACK_KEY_PRESSED)
		{
            Main.BACK_KEY_PRESSED = false;
            m_scene.m_stateMachine.changeState(m_scene.state_mainMenu, true);
		}

        ManageScrollSpeed();
	}

    private void ManageScrollSpeed()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A press starts drag scrolling only inside the middle third of the screen width. For
            // example, at 1200 wide x must lie strictly between 400 and 800.
            if (Input.mousePosition.x < (Screen.width / 3) * 2 && Input.mousePosition.x > (Screen.width / 3))
            {
                CreditScroller.TouchDown = true;
                CreditScroller.downPosY = Input.mousePosition.y;
                CreditScroller.mouseScroll = 0f;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // On release, downPosY goes back to -1, which is the value SpeedAccelerator checks to
            // switch to automatic scrolling.
            CreditScroller.TouchDown = false;
            CreditScroller.downPosY = -1;
            CreditScroller.mouseScroll = 0f;
        }
        else {
            // On frames with no press or release, the wheel axis is scaled by 100 into
            // mouseScroll, which SpeedAccelerator then takes as the new automatic speed.
            CreditScroller.mouseScroll = Input.GetAxis("Mouse ScrollWheel") * 100;  
        }

        CreditScroller.scrollSpeed = SpeedAccelerator();
    }

    /// <summary>
    /// Returns the scroll speed. While a drag is held, the distance from the press point is
    /// measured in bands of one twentieth of the screen height and then pushed one step away from
    /// zero, so the speed is never 0. On an 800-high screen, bandHeight is 40: dragging 100 up
    /// gives 2 and then 3, and dragging 100 down gives -2 and then -3. Without a drag, the
    /// automatic speed is used and stepped toward 1.
    /// </summary>
    private float SpeedAccelerator() {
        int bandHeight = Screen.height / 20;
        float pos = Input.mousePosition.y;

        float mult = (int)((pos - CreditScroller.downPosY)) / bandHeight;
        if (CreditScroller.downPosY == -1)
        {
            if (CreditScroller.mouseScroll != 0)
            {
                // A wheel movement replaces the automatic speed once and is then consumed.
                CreditScroller.auto_Speed = CreditScroller.mouseScroll;
                CreditScroller.mouseScroll = 0;
            }
            // The steps stop at 1, so a fractional speed settles there.
            if (CreditScroller.auto_Speed > 1)
            {
                if (slowDelay < 0)
                {
                    CreditScroller.auto_Speed = Mathf.Max(CreditScroller.auto_Speed - 1, 1);
                    slowDelay = 3; 
                }
                slowDelay--;
            }
            else if (CreditScroller.auto_Speed < 1)
            {
                if (slowDelay < 0)
                {
                    CreditScroller.auto_Speed = Mathf.Min(CreditScroller.auto_Speed + 1, 1);
                    slowDelay = 3; 
                }
                slowDelay--;
            }
            mult = CreditScroller.auto_Speed;
            return mult;
        }
        else
            if (mult < 0)
            {
                mult = mult - 1;
            }
            else
            {
                mult = mult + 1;
            }
        // The drag speed is kept as the automatic speed, so after release the credits keep
        // scrolling at it and then ease back toward 1.
        CreditScroller.auto_Speed = mult;
        return mult;
    }

	public override void exit()
	{
		if( null != m_policyButton )
        {
            m_policyButton.destroy();
        }

        m_policyButton = null;
        
        if( null != m_headerBar )
        {
            m_headerBar.destroy();
        }

		if( null != m_creditsScroller )
        {
            m_creditsScroller.destroy();
        }

		// Pending touches are flushed when leaving the info screen.
		FTouchManager.flushTouches();
	}
}
