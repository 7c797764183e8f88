/*
 * Shows a tutorial image while the game keeps running underneath. enter lifts the dark overlay,
 * resumes play and hides both mission descriptions. execute then counts down 10 frames, only while
 * no popup is queued or on screen, before returning to state_game. On mission 8 it also builds a
 * shop panel whose button switches to state_inGameGear, and exit destroys that panel.
 */
using UnityEngine;

public class TutorialImageState : State
{
	GameScene m_scene;
    int timer;
    private MenuButton m_shopButton;
    private MenuPanelHoriz m_panel;

	public TutorialImageState()
    {
    }

    /// <summary>
    /// Null unless the last enter was for mission 8.
    /// </summary>
    public MenuButton ShopButton
    {
        get
        {
            return m_shopButton;
        }
    }

    public override void enter(IStatedObject Parent = null)
    {
		m_scene = Main.m_gameScene;
		
        // keep the game running anyway
        m_scene.removeDarkOverlay();
        m_scene.resumeGame();
        // Counted in execute calls: starting at 10, the change to state_game happens on the 11th
        // call with no popups pending.
        timer = 10;

		m_scene.MissionDescriptionBig.animateOut(false);
		m_scene.MissionDescriptionSmall.animateOut(false);

        if (Main.selectedMission == 8)
        {
            m_panel = new MenuPanelHoriz(new Vector2(-Screen.width * 0.5f + 50 * Main.m_globalSizeScale, -Screen.height * 0.5f - 38 * Main.m_globalSizeScale), 14, m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, Main.m_fontEngineSmall);
            m_shopButton = m_panel.addBasicButton(string.Empty, new Vector2(0f, 72f) * Main.m_globalSizeScale, 0.9f, 1.3f, 0.8f, true, SpriteFrame.MENU1_SHOP_BUTTON, false, null, 1.2f);
            m_shopButton.setColors(new Color(0.5f, 0.5f, 0.5f, 1.0f), new Color(0.8f, 0.8f, 0.8f, 1.0f), new Color(0.5f, 0.5f, 0.5f, 1.0f), new Color(0.8f, 0.8f, 0.8f, 1.0f));
            m_shopButton.usePressedFrame = false;
            m_panel.animateIn();
        }
    }
	
	public override void execute()
	{
		m_scene.m_gameCamera.FollowFlyingRabbit();
		// The countdown pauses while any popup is queued or shown.
		if (UiNotifications.popupQueueItems == 0 && !UiNotifications.popupOnScreen)
		{
            timer--;
            if (timer < 0)
            {
                m_scene.m_stateMachine.changeState(m_scene.state_game, true);
            }
		}
        if (m_panel != null && m_shopButton.wasReleased)
        {
            m_scene.m_stateMachine.changeState(m_scene.state_inGameGear, true);
        }	
	}
	
	public override void exit()
	{
        // The panel exists only on mission 8; clearing it keeps a later enter on another mission
        // from seeing the old button.
        if (m_panel != null)
        {
            m_panel.destroy();
            m_panel = null;
        }
	}
}
