/*
 * Achievements menu state: enter builds the screen on the menu scene's engines, execute checks the
 * back input before updating it, and exit removes the screen and flushes touches.
 */
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Achievement MenuState.
/// </summary>
public class AchievementState : State
{
    private MenuScene m_scene;
    public override void enter(IStatedObject _parent)
    {
        m_scene = Main.m_menuScene;
        Achievements.createAchievement(m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, m_scene.m_uiSpriteEngine3, m_scene.m_shopSpriteEngine);
    }

    public override void execute()
    {
        if (Achievements.m_headerBar.m_backButton.wasReleased || (Achievements.m_headerBar.m_backButton.active && Main.BACK_KEY_PRESSED))
        {
            // The flag is cleared here so the main menu does not handle the same press again.
            Main.BACK_KEY_PRESSED = false;
            m_scene.m_stateMachine.changeState(m_scene.state_mainMenu, true);

        }
        Achievements.update();
    }

    public override void exit()
    {
        Achievements.removeShop();
        FTouchManager.flushTouches();
    }
}
