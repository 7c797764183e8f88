/*
 * Runs the solar-system selection menu. enter builds a header bar, a StarMap, a star counter and a
 * shop button; execute sends back presses to the main menu and shop presses to the gear state;
 * exit destroys all four and flushes touches.
 */
using UnityEngine;


public class SolarSystemsState : State {
	
	private MenuScene m_scene;

    private MenuHeaderBar m_headerBar;
    private StarMap m_starMap;
	private StarCounter m_starCounter;

	private MenuButton m_shopButton;

	public SolarSystemsState() {
	}

	public override void enter(IStatedObject _parent) {
		
		m_scene = Main.m_menuScene;
		
		m_headerBar = new MenuHeaderBar(null, true, m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine3, m_scene.m_fontEngineSmall);

        m_starMap = new StarMap(m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, m_scene.m_fontEngineBig);
		// Placed 30 scaled units in from the corner at half screen width and half screen height.
		m_starCounter = new StarCounter(new Vector2(	Screen.width * 0.5f  - 30f * Main.m_globalSizeScale,
													    Screen.height * 0.5f - 30f * Main.m_globalSizeScale),
											m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine3, m_scene.m_fontEngineSmall);

		// shop button
		m_shopButton = new MenuButton(FrameData.get(SpriteFrame.MENU1_SHOP_BUTTON), new Vector2(0, 72f ) * Main.m_globalSizeScale+ new Vector2(-Screen.width * 0.5f + 50f * Main.m_globalSizeScale, -Screen.height * 0.5f - 38f * Main.m_globalSizeScale), 0.45f, m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, FAlign.CENTER, FAlign.CENTER, false);
        // After a state change, the shop button slides in from 500 units below its original
        // position, with ease_in_out_back over 0.25. Otherwise it is put in place directly.
        if (Main.IsStateChanged())
        {
            m_scene.m_uiEntityEngine.addEntityTween(m_shopButton.m_entityId, TweenProperty.position, TweenStyle.ease_in_out_back, m_shopButton.originalPosition + new Vector2(0, -500), m_shopButton.originalPosition, 0.25f, 0);
        }
        else
        {
            m_scene.m_uiEntityEngine.setEntityPosition(m_shopButton.m_entityId, m_shopButton.originalPosition);
        }
	}

	// EXECUTE EVERY GAME TICK!
	public override void execute() {
        // Back takes priority over the shop. The flag is cleared so the main menu does not handle
        // the same key press.
        if (m_headerBar.m_backButton.wasReleased || Main.BACK_KEY_PRESSED)
        {
            Main.BACK_KEY_PRESSED = false;
			m_scene.m_stateMachine.changeState(m_scene.state_mainMenu, true);
		}
        else if (m_shopButton.wasReleased)
        {
            m_scene.m_stateMachine.changeState(m_scene.state_menuGear, true);
		}
	}

    // STATE EXITING, RELEASE MEMORY
	public override void exit() {
        m_headerBar.destroy();
	    m_starMap.destroy();
		m_starCounter.destroy();
		m_shopButton.destroy();
		// Discards pending touches so a release here does not reach the next state.
		FTouchManager.flushTouches();
	}
}
