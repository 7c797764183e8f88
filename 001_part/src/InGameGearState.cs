/// <summary>
/// The gear shop opened in a mission (from the tutorial, the summary or a coin counter). The game
/// waits paused behind it; leaving returns to the state that opened it, with the game as it was.
/// </summary>
public class InGameGearState : State
{
	private GameScene m_scene;
	private bool m_wasPaused;

	public override void enter(IStatedObject _parent)
	{
		m_scene = Main.m_gameScene;
		m_wasPaused = m_scene.m_isPaused;
		m_scene.pauseGame();
		GearShop.createShop(m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, m_scene.m_uiSpriteEngine3, m_scene.m_shopSpriteEngine);
	}

	public override void execute()
	{
		// As in the menu's shop: back is taken with no popup shown, or with a wait-for-action
		// popup, which it closes first.
		if (GearShop.m_headerBar.m_backButton.wasReleased || (GearShop.m_headerBar.m_backButton.active && Main.BACK_KEY_PRESSED))
		{
			if (UiNotifications.getCurrentPoup().type == PopupType.TextWhileActionNotCompleted || !UiNotifications.popupOnScreen)
			{
				Main.BACK_KEY_PRESSED = false;
				if (UiNotifications.popupOnScreen)
				{
					UiNotifications.removePopupNotification();
					return;
				}
				m_scene.m_stateMachine.revertToPreviousState();
			}
		}
		GearShop.updateShop();
	}

	public override void exit()
	{
		GearShop.removeShop();
		if (!m_wasPaused)
		{
			m_scene.resumeGame();
		}
		FTouchManager.flushTouches();
	}
}
