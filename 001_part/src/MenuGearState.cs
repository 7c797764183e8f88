/*
 * Gear shop state. enter counts the visit, stamps the shop entry time, adds the elapsed menu time
 * to the menu totals, hides the title flying character and builds the shop. execute handles back
 * input and then updates the shop. exit stamps the menu entry time, zeroes coins spent, removes
 * the shop and shows the character again.
 */
using System;
using UnityEngine;

/// <summary>
/// The GearShop state
/// </summary>
public class MenuGearState : State
{
    #region Private methods

    #region Private variables

    private MenuScene m_scene;
    #endregion

    /// <summary>
    /// When is been Enter
    /// </summary>
    /// <param name="_parent">
    /// A <see cref="IStatedObject"/>
    /// </param>
	public override void enter(IStatedObject _parent)
	{
        FlurryWin8.numStoreVisit++;
        FlurryWin8.enteredTimeInShop = System.DateTime.Now;
        // The returned time difference is added to both menuTime and totalMenuTime.
        Main.timeDifference = FlurryWin8.calculateTotalMenuTime();
        FlurryWin8.menuTime += Main.timeDifference;
        FlurryWin8.totalMenuTime += Main.timeDifference;
        m_scene = Main.m_menuScene;
        m_scene.m_titleScreenFlyingRabbid.hide();
		GearShop.createShop
		(
			m_scene.m_uiEntityEngine,
			m_scene.m_uiSpriteEngine,
			m_scene.m_uiSpriteEngine3,
			m_scene.m_shopSpriteEngine
		);

	}

    /// <summary>
    /// When is been execute
    /// </summary>
    public override void execute()
    {
        if (GearShop.m_headerBar.m_backButton.wasReleased || (GearShop.m_headerBar.m_backButton.active && Main.BACK_KEY_PRESSED))

        {
            // Back acts only when no popup is up or the popup is a TextWhileActionNotCompleted
            // one. In the latter case the press just closes that popup and returns without leaving
            // the shop.
            if (UiNotifications.getCurrentPoup().type == PopupType.TextWhileActionNotCompleted || !UiNotifications.popupOnScreen)
            {
                Main.BACK_KEY_PRESSED = false;
                if (UiNotifications.popupOnScreen)
                {
                    UiNotifications.removePopupNotification();
                    return;
                }

                Main.timeDifference = FlurryWin8.calculateTimespentinShop();
                FlurryWin8.timeSpentInShop += Main.timeDifference;
                FlurryWin8.shopTime += Main.timeDifference;
                FlurryWin8.totalShopTime += Main.timeDifference;

                FlurryWin8.nextPage = StateMachine.getnextState().ToString();
                FlurryWin8.logEvent_SHOP_EXIT();
                FlurryWin8.logEvent_RABBIT_MGMT();
                // Shop time is accumulated and the exit events are logged before reverting, so the
                // shop returns to whichever state opened it rather than to a fixed one.
                m_scene.m_stateMachine.revertToPreviousState();
            }
        }
        GearShop.updateShop();
    }
    /// <summary>
    /// When is been ('hide') exit
    /// </summary>
    public override void exit()
    {
        FlurryWin8.enteredInMenuTime = System.DateTime.Now;
        FlurryWin8.totalCoinsSpentInShop = 0;
        GearShop.removeShop();
        m_scene.m_titleScreenFlyingRabbid.show();

        FTouchManager.flushTouches();
    }
    #endregion
    #region Constructor

    /// <summary>
    /// Setting constructor
    /// </summary>
    public MenuGearState()
    {
    }
    #endregion
}
