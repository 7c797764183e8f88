/*
 * Displays the player's coin total (Options.s_coins minus an optional display malus) as a
 * drop-shadow number with a coin icon, plus an optional shop button that opens the gear screen on
 * the coins category. The horizontal layout depends on m_offsetX, which createShopButton and
 * removeShopButton set before the text and icon are positioned. update refreshes the text whenever
 * the shown value drifts from the real total, handles button releases, and counts the malus down
 * one coin per update once RemoveCoinMalus has started its delay. move toggles the button and
 * tweens the counter and button together.
 */
using UnityEngine;

public class CoinCounter : UiEntityBase
{
    public FSpriteEngine m_spriteEngine;
    public FFontEngine m_fontEngine;

    public MenuButton m_button;

    private Vector2 m_pos;
    private float m_scale;

    private int m_textSpriteId;
    private int m_coinSpriteId;

    public bool IsNoConnectionPopupOpen
    {
        get
        {
            return m_isNoConnectionPopupOpen;
        }
    }

    private bool m_isNoConnectionPopupOpen;
    private int m_coins;
    private FSpriteEngine m_shopSpriteEngine;

    // Optional malus to make the coin counter display a different count.
    public int FakeCoinsMalus
    {
        get
        {
            return m_fakeCoinsMalus;
        }
        set
        {
            m_fakeCoinsMalus = value;
        }
    }

    private int m_fakeCoinsMalus;
    /// <summary>
    /// -1 means no countdown is running; only values of 0 or more, set by RemoveCoinMalus, start
    /// draining the malus in update.
    /// </summary>
    private int m_fakeCoinsMalusRemovalDelay = -1;
    /// <summary>
    /// 20 with the shop button and 50 without; it shifts both the text and the coin icon to the
    /// right.
    /// </summary>
    private float m_offsetX;

    public CoinCounter(Vector2 pos, FEntityEngine entityEngine, FSpriteEngine spriteEngine, FFontEngine fontEngine, float delay, FSpriteEngine p_shopSpriteEngine, int p_fakeCoinsMalus = 0)
    {
        m_spriteEngine = spriteEngine;
        m_entityEngine = entityEngine;
        m_fontEngine = fontEngine;
        m_fakeCoinsMalus = p_fakeCoinsMalus;

        m_scale = 0.5f;
        m_pos = pos;
        m_shopSpriteEngine = p_shopSpriteEngine;

        m_entityId = m_entityEngine.addEntity(EntityType.UiElement, m_pos);

        if (m_entityId >= 0)
        {
            m_entityEngine.initEntityLogic(m_entityId, this);
            m_entityEngine.setEntityPhysicalScale(m_entityId, m_scale * Main.m_globalSizeScale);

            // Running this before the text is created matters, because it sets m_offsetX, which
            // the text and coin positions below read.
            if (GearShop.IsShopActive())
            {
                createShopButton(false);
            }
            else
            {
                removeShopButton(false);
            }

            m_coins = Options.s_coins - m_fakeCoinsMalus;
            string textString = m_coins.ToString();
            m_textSpriteId = m_fontEngine.createDropShadowString(textString, m_pos + new Vector2(-75 + m_offsetX, 0), 1.0f, Colors.coinCounterText, FAlign.RIGHT, FAlign.CENTER);
            m_entityEngine.addEntitySprite(m_entityId, m_textSpriteId, m_fontEngine.m_spriteEngine, false);

            // The icon sits left of the right-aligned text: with a text width of 60 and the shop
            // button present, x = -60 - 100 + 20 = -140.
            m_coinSpriteId = m_entityEngine.createEntitySprite(m_entityId, m_spriteEngine, new Vector2(-m_fontEngine.getStringWidth(textString, 1.0f) - 100 + m_offsetX, 4), FrameData.get(SpriteFrame.COIN_BIG));
            m_spriteEngine.setSpriteScale(m_coinSpriteId, 0.8f);
            m_spriteEngine.setSpriteOrder(m_coinSpriteId, 1000, false);
        }
    }

    private void createShopButton(bool p_updateOtherUiElements)
    {
        float shopAndCounterAdjustmentScale = 0.8f;
        m_button = new MenuButton(FrameData.get(SpriteFrame.SHOP_MORE_COINS_BUTTON), new Vector2(0, 0), m_scale * shopAndCounterAdjustmentScale, m_entityEngine, m_shopSpriteEngine, FAlign.CENTER, FAlign.CENTER, false);
        m_button.setPosition(m_pos + new Vector2(-18, 13) * m_scale * Main.m_globalSizeScale * shopAndCounterAdjustmentScale);
        // The touch area is scaled by m_scale * 2 rather than by the button's 0.8 adjustment, so
        // it is sized independently of the drawn sprite.
        m_button.setTouchArea(new Vector2(480, 66) * Main.m_globalSizeScale * m_scale * 2);
        m_offsetX = 20;

        // The constructor passes false because the text and icon do not exist yet; later callers
        // pass true so both are moved to the new offset.
        if (p_updateOtherUiElements)
        {
            updateCount();
            m_fontEngine.m_spriteEngine.setSpritePosition(m_textSpriteId, new Vector2(-75 + m_offsetX, 0), true);
        }
    }

    private void removeShopButton(bool p_updateOtherUiElements)
    {
        if (m_button != null)
        {
            m_button.destroy();
            m_button = null;
        }

        m_offsetX = 50;

        if (p_updateOtherUiElements)
        {
            updateCount();
            m_fontEngine.m_spriteEngine.setSpritePosition(m_textSpriteId, new Vector2(-75 + m_offsetX, 0), true);
        }
    }

    private void updateCount()
    {
        m_coins = Options.s_coins - m_fakeCoinsMalus;
        string textString = m_coins.ToString();
        m_fontEngine.updateDropShadowString(m_textSpriteId, textString, 1, Colors.coinCounterText, FAlign.RIGHT, FAlign.CENTER);
        // The icon is repositioned on every refresh because the right-aligned text changes width
        // as the digit count changes.
        m_spriteEngine.setSpritePosition(m_coinSpriteId, new Vector2(-m_fontEngine.getStringWidth(textString, 1.0f) - 100 + m_offsetX, 4), true);
    }

    public void wobble()
    {
        Main.m_soundEngine.playSound(AudioStorage.get(HSound.UI_INVALID_01), 1, false);
        // Clearing earlier scale tweens first stops overlapping wobbles from stacking. The second
        // tween starts after 0.05 s, when the first ends, so the pulse lasts 0.1 s in total.
        m_entityEngine.removeEntityTweensWithProperty(m_entityId, TweenProperty.scale);

        m_entityEngine.addEntityTween(m_entityId, TweenProperty.scale, TweenStyle.in_quad, new Vector2(1.0f, 0.0f), new Vector2(1.2f, 0.0f), 0.05f, 0f);
        m_entityEngine.addEntityTween(m_entityId, TweenProperty.scale, TweenStyle.out_quad, new Vector2(1.2f, 0.0f), new Vector2(1.0f, 0.0f), 0.05f, 0.05f);
    }

    public void move(Vector2 offset, bool p_enableShopButton)
    {
        if (p_enableShopButton && m_button == null && GearShop.IsShopActive())
        {
            createShopButton(true);
        }
        else if (!p_enableShopButton && m_button != null)
        {
            removeShopButton(true);
        }

        // Any unfinished position tween is dropped so the new one starts from the entity's
        // current, possibly mid-tween, position and does not fight an older tween.
        m_entityEngine.removeEntityTweensWithProperty(m_entityId, TweenProperty.position);

        Vector2 oldPos = m_entityEngine.getEntityPosition(m_entityId);
        Vector2 newPos = m_pos + offset;

        m_entityEngine.addEntityTween(m_entityId, TweenProperty.position, TweenStyle.ease_in_out_back, oldPos, newPos, 0.2f, 0f);

        // Also animate touchable shop button along with
        if (m_button != null)
        {
            m_entityEngine.removeEntityTweensWithProperty(m_button.m_entityId, TweenProperty.position);
            // The button has its own entity, so it needs a matching tween to its original position
            // plus the same offset.
            m_entityEngine.addEntityTween(m_button.m_entityId, TweenProperty.position, TweenStyle.ease_in_out_back, (Vector2)m_entityEngine.getEntityPosition(m_button.m_entityId), m_button.originalPosition + offset, 0.2f, 0f);
        }
    }

    public override void update()
    {
        // The comparison uses the displayed value, so a change to either the real total or the
        // malus triggers a refresh.
        if (m_coins != Options.s_coins - m_fakeCoinsMalus)
        {
            updateCount();
        }

        if (m_button != null)
        {
            if (m_button.wasReleased)
            {
                // The release is acted on only when no popup is shown or when the current popup is
                // of the TextWhileActionNotCompleted type.
                if (UiNotifications.getCurrentPoup().type == PopupType.TextWhileActionNotCompleted || !UiNotifications.popupOnScreen)
                {
                    if (Main.m_sceneManager.getCurrentScene() == Main.m_menuScene)
                    {
                        if (Main.m_menuScene.m_stateMachine.getCurrentState() != Main.m_menuScene.state_menuGear)
                        {
                            GearShop.m_selectedCategory = (int)GearType.COINS;
                            Main.m_menuScene.m_stateMachine.changeState(Main.m_menuScene.state_menuGear, true);
                        }
                        else
                        {
                            GearShop.setActiveCategory((int)GearType.COINS);
                        }
                    }
                    else if (Main.m_sceneManager.getCurrentScene() == Main.m_gameScene)
                    {
                        if (Main.m_gameScene.m_stateMachine.getCurrentState() != Main.m_gameScene.state_inGameGear)
                        {
                            GearShop.m_selectedCategory = (int)GearType.COINS;
                            Main.m_gameScene.m_stateMachine.changeState(Main.m_gameScene.state_inGameGear, true);
                        }
                        else
                        {
                            GearShop.setActiveCategory((int)GearType.COINS);
                        }
                    }
                }
            }
        }

        if (m_fakeCoinsMalusRemovalDelay > 0)
        {
            --m_fakeCoinsMalusRemovalDelay;
        }

        // When the delay reaches 0, the malus drops by one on every later update, and the refresh
        // at the top of the next update shows it. Example: malus 5 with RemoveCoinMalus(10) starts
        // decrementing on the 10th update and reaches 0 five updates later, playing one coin sound
        // per step.
        if (m_fakeCoinsMalusRemovalDelay == 0 && m_fakeCoinsMalus > 0)
        {
            --m_fakeCoinsMalus;
            Main.m_soundEngine.playSound(AudioStorage.get(HSound.COLLECT_COIN), 0.4f, false);
        }
    }

    public void RemoveCoinMalus(int p_delay)
    {
        m_fakeCoinsMalusRemovalDelay = p_delay;
    }

    public override void destroy()
    {
        if (m_button != null)
        {
            m_button.destroy();
            m_button = null;
        }

        m_entityEngine.removeEntity(m_entityId);
    }
}
