/*
 * Leaderboard menu state with the same lifecycle as the achievements screen: enter builds it on
 * the menu scene's engines, execute checks back input and then updates it, and exit removes it and
 * flushes touches.
 */
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Leaderboard MenuState.
/// </summary>
public class LeaderboardState : State
{
    private MenuScene m_scene;

    public override void enter(IStatedObject _parent)
    {
        m_scene = Main.m_menuScene;
        Leaderboard.createLeaderboard(m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, m_scene.m_uiSpriteEngine3, m_scene.m_shopSpriteEngine);
    }

     public override void execute()
	{
        if (Leaderboard.m_headerBar.m_backButton.wasReleased || (Leaderboard.m_headerBar.m_backButton.active && Main.BACK_KEY_PRESSED))
        {
            // The flag is consumed before the state change so the main menu ignores this press.
            Main.BACK_KEY_PRESSED = false;
            m_scene.m_stateMachine.changeState(m_scene.state_mainMenu, true);
        }
        Leaderboard.update();
	}

	public override void exit()
	{
        Leaderboard.removeLeaderboard();
		FTouchManager.flushTouches();
	}
}
