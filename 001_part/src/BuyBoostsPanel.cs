/*
 * Builds and runs an in-game purchase panel for consumable boosts. It has a background sprite, one
 * MenuButton per entry in ItemManager's consumable map, a buy button that shows the selected
 * item's price, and a description text box. The constructor creates every sprite and then hides
 * the panel, and item buttons stay at their creation point (0,0) until SetPosition lays them out
 * in rows. show decides which items can be bought and selects one, and SelectItem swaps frames and
 * rebuilds the price and description text. update runs only while the panel is shown and turns
 * button releases into selection changes or purchase attempts; hide clears the selection so the
 * next show picks again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class BuyBoostsPanel : UiEntityBase
{
    /// <summary>
    /// Every size in this panel is multiplied by this value and by Main.m_globalSizeScale, so with
    /// a global scale of 1 a 91-unit item cell spans 36.4 units.
    /// </summary>
    private static float s_scale = 0.4f;
    private GameScene m_scene;
    public FSpriteEngine m_spriteEngine;
    private Dictionary<ConsumableItemId, MenuButton> m_menuButtons = new Dictionary<ConsumableItemId, MenuButton>();
    private Vector2 m_pos;
    private FFontEngine m_fontEngine;
    private CoinCounter m_coinCounter;
    private bool m_isShown;
    /// <summary>
    /// -1 means no description text exists yet; SelectItem removes and recreates it, and hide and
    /// destroy check it before use.
    /// </summary>
    private int m_descriptionSpriteId = -1;
    /// <summary>
    /// UNDEFINED means nothing is selected; hide resets it, and show and SelectItem compare against
    /// it to decide which frames to restore.
    /// </summary>
    private ConsumableItemId m_selectedConsumableId;
    private int m_backgroundSpriteId;
    private MenuButton m_buyButton;
    /// <summary>
    /// These grid settings are read only by SetPosition and are in unscaled units: items per row,
    /// gap between cells, and row pitch.
    /// </summary>
    private int m_itemCountPerLine = 5;
    private int m_spaceBetweenItems = 5;
    private int m_lineHeight = 100;
    private float m_prizeTextSize = 2.5f;
    private float m_descriptionTextSize = 0.7f;

    public bool IsShown
    {
        get { return this.m_isShown; }
    }

    public Dictionary<ConsumableItemId, MenuButton> MenuButtons
    {
        get { return this.m_menuButtons; }
    }

    public MenuButton BuyButton
    {
        get { return this.m_buyButton; }
    }

    public static float Scale
    {
        get { return s_scale; }
    }

    public BuyBoostsPanel(Vector2 pos, FEntityEngine entityEngine, FSpriteEngine spriteEngine, FFontEngine p_fontEngine, CoinCounter coinCounter)
    {
        m_scene = Main.m_gameScene;
        m_spriteEngine = spriteEngine;
        m_entityEngine = entityEngine;
        m_coinCounter = coinCounter;
        m_fontEngine = p_fontEngine;
        float l_globalScale = s_scale * Main.m_globalSizeScale;
        m_pos = pos;
        // A negative id skips all sprite and button creation.
        m_entityId = m_entityEngine.addEntity(EntityType.UiElement, m_pos);
        if (m_entityId >= 0)
        {
            m_entityEngine.initEntityLogic(m_entityId, this);
            m_backgroundSpriteId = m_entityEngine.createEntitySprite(m_entityId, m_spriteEngine, Vector3.zero, FrameData.get(SpriteFrame.IGS_BACKGROUND));
            m_spriteEngine.setSpriteOrder(m_backgroundSpriteId, 100, true);
            FFrame buttonFrame = FrameData.get(SpriteFrame.IGS_BUY_BUTTON);
            m_buyButton = new MenuButton(buttonFrame, new Vector2(0f, 0f), s_scale, m_entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
            m_buyButton.m_spriteEngine.setSpriteOrder(m_buyButton.spriteId, 200, true);
            // The pressed frame is the same as the normal frame, so pressing the button gives no
            // visual swap.
            m_buyButton.setPressedFrame(buttonFrame);

            foreach (KeyValuePair<ConsumableItemId, bool> itemEntry in ItemManager.Instance.ConsumableItemActive)
            {
                // Frames are looked up by name, so each consumable id needs IGS_ITEM_<id> and
                // IGS_ITEM_<id>_DISABLED in SpriteFrame. SelectItem also needs a _SELECTED frame
                // and a _DESCRIPTION string for each id.
                FFrame itemFrame = FrameData.get(EnumUtils.Str2Enum<SpriteFrame>("IGS_ITEM_" + itemEntry.Key.ToString()));
                FFrame itemFrameDisabled = FrameData.get(EnumUtils.Str2Enum<SpriteFrame>("IGS_ITEM_" + itemEntry.Key.ToString() + "_DISABLED"));
                MenuButton currentMenuButton = new MenuButton(itemFrame, new Vector2(0f, 0f), s_scale, m_entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
                // The touch area is enlarged by a factor of 1.3 over the sprite.
                currentMenuButton.scaleTouchAreaBy(1.3f);
                currentMenuButton.setPressedFrame(itemFrame);
                currentMenuButton.setInActiveFrame(itemFrameDisabled);
                m_menuButtons.Add(itemEntry.Key, currentMenuButton);
                m_spriteEngine.setSpriteOrder(currentMenuButton.spriteId, 200, true);
            }

            m_entityEngine.setEntityPosition(m_entityId, m_pos);
            m_entityEngine.setEntityVisualScale(m_entityId, l_globalScale);
        }

        // The panel starts hidden and with no selection until show is called.
        this.hide();
    }

    public void show()
    {
        m_isShown = true;

        foreach (KeyValuePair<ConsumableItemId, MenuButton> menuButtonEntry in m_menuButtons)
        {
            menuButtonEntry.Value.setVisibility(true);
            ConsumableItemConf currentConsumableConf = GameDataBank.Instance.ConsumableItemsConfiguration.GetConsumableItemConf(menuButtonEntry.Key);
            // Here active means buyable: the item is not already active and, as checked below,
            // none of its effect types is already active.
            bool active = !ItemManager.Instance.isActive(menuButtonEntry.Key);
            if (active)
            {
                foreach (ConsumableItemEffect effect in currentConsumableConf.Effects)
                {
                    if (ItemManager.Instance.IsEffectActive(effect.Type))
                    {
                        active = false;
                        break;
                    }
                }
            }

            // If nothing is selected, the first buyable item the loop reaches gets selected; if
            // the current item is still buyable, it is re-selected. After that, later buyable
            // items take the else branch and get only their plain frame.
            if (active && (m_selectedConsumableId == ConsumableItemId.UNDEFINED || m_selectedConsumableId == menuButtonEntry.Key))
            {
                SelectItem(menuButtonEntry.Key);
            }
            else
            {
                // Unselected or unbuyable items fall back to their plain frame, which clears any
                // leftover _SELECTED frame.
                menuButtonEntry.Value.activeFrame = FrameData.get(EnumUtils.Str2Enum<SpriteFrame>("IGS_ITEM_" + menuButtonEntry.Key.ToString()));
                menuButtonEntry.Value.setFrame(FrameData.get(EnumUtils.Str2Enum<SpriteFrame>("IGS_ITEM_" + menuButtonEntry.Key.ToString())), false);
            }

            // This applies the buyable flag to the button; the _DISABLED frame set in the
            // constructor is its inactive frame.
            menuButtonEntry.Value.setActive(active, true);
        }

        // Touch input for the panel entity is on only while the panel is shown; hide turns it off.
        m_entityEngine.m_entities[m_entityId].hasTouchData = true;
        m_spriteEngine.setSpriteVisibility(m_backgroundSpriteId, true, true);
        m_buyButton.setVisibility(true);
        m_fontEngine.setStringVisibility(m_descriptionSpriteId, true);
    }

    /// <summary>
    /// Restores the previous selection's plain frame and gives the new item its _SELECTED frame. It
    /// then rebuilds both the price text on the buy button and the description box. It does not
    /// check whether the item is buyable.
    /// </summary>
    public void SelectItem(ConsumableItemId p_itemId)
    {
        ConsumableItemConf currentConsumableConf = GameDataBank.Instance.ConsumableItemsConfiguration.GetConsumableItemConf(p_itemId);
        if (m_selectedConsumableId != ConsumableItemId.UNDEFINED)
        {
            m_menuButtons[m_selectedConsumableId].activeFrame = FrameData.get(EnumUtils.Str2Enum<SpriteFrame>("IGS_ITEM_" + m_selectedConsumableId.ToString()));
            m_menuButtons[m_selectedConsumableId].setFrame(FrameData.get(EnumUtils.Str2Enum<SpriteFrame>("IGS_ITEM_" + m_selectedConsumableId.ToString())), false);
        }

        m_selectedConsumableId = p_itemId;
        m_menuButtons[p_itemId].activeFrame = FrameData.get(EnumUtils.Str2Enum<SpriteFrame>("IGS_ITEM_" + p_itemId.ToString() + "_SELECTED"));
        m_menuButtons[p_itemId].setFrame(FrameData.get(EnumUtils.Str2Enum<SpriteFrame>("IGS_ITEM_" + p_itemId.ToString() + "_SELECTED")), false);
        m_buyButton.removeText();
        // With a global scale of 1, the price is offset (12, -4) on the button, with size 2.5 ×
        // 0.4 = 1.0.
        m_buyButton.addText(currentConsumableConf.Prize.ToString(), new Vector2(30f, -10f) * s_scale * Main.m_globalSizeScale, m_prizeTextSize * Main.m_globalSizeScale * s_scale, m_fontEngine);
        m_buyButton.setTextColor(Colors.coinCounterText);
        if (m_descriptionSpriteId >= 0)
        {
            // The old description string is removed before a new one is created, so only one
            // exists at a time.
            m_fontEngine.removeStringWithAnchor(m_descriptionSpriteId);
        }

        // With a global scale of 1, the box is placed at m_pos + (-36.4, -48.8) and is 100 units
        // wide; SetPosition moves it using the same offset.
        m_descriptionSpriteId = m_fontEngine.createTextBox(Strings.get("IGS_ITEM_" + p_itemId.ToString() + "_DESCRIPTION"), m_pos + new Vector2(-91f, -122f) * Main.m_globalSizeScale * s_scale, m_descriptionTextSize * Main.m_globalSizeScale * s_scale, FAlign.CENTER, FAlign.CENTER, 250f * s_scale * Main.m_globalSizeScale, false);
    }

    public void hide()
    {
        m_isShown = false;
        foreach (KeyValuePair<ConsumableItemId, MenuButton> menuButtonEntry in m_menuButtons)
        {
            menuButtonEntry.Value.setVisibility(false);
        }

        m_entityEngine.m_entities[m_entityId].hasTouchData = false;
        m_spriteEngine.setSpriteVisibility(m_backgroundSpriteId, false, true);
        m_buyButton.setVisibility(false);
        // Clearing the selection makes the next show select the first buyable item again.
        m_selectedConsumableId = ConsumableItemId.UNDEFINED;
        if (m_descriptionSpriteId >= 0)
        {
            // The description is only hidden here, not removed; show makes it visible again and
            // SelectItem replaces it.
            m_fontEngine.setStringVisibility(m_descriptionSpriteId, false);
        }
    }

    public override void update()
    {
        if (!m_isShown)
        {
            return;
        }
            
        // Check new selection to make
        ConsumableItemId newSelectionToMake = ConsumableItemId.UNDEFINED;
        // Only the first released button found in this pass is acted on in a frame.
        foreach (KeyValuePair<ConsumableItemId, MenuButton> menuButtonEntry in m_menuButtons)
        {
            if (menuButtonEntry.Value.wasReleased)
            {
                newSelectionToMake = menuButtonEntry.Key;
                break;
            }
        }

        // Make new selection if one was made
        if (newSelectionToMake != ConsumableItemId.UNDEFINED)
        {
            this.SelectItem(newSelectionToMake);
        }

        if (m_buyButton.wasReleased)
        {
            // Activate's result decides what happens: on success the boost is handed to the game
            // state, and on failure the coin counter wobbles.
            if (ItemManager.Instance.Activate(m_selectedConsumableId))
            {
                GameState l_state = (GameState)m_scene.state_game;
                l_state.SetActiveBoost(m_selectedConsumableId);
            }
            else
            {
                this.m_coinCounter.wobble();
            }
        }
    }

    public override void destroy()
    {
        foreach (KeyValuePair<ConsumableItemId, MenuButton> menuButtonEntry in m_menuButtons)
        {
            menuButtonEntry.Value.destroy();
        }

        // The buttons are destroyed before the dictionary is cleared, because clearing only drops
        // the references.
        m_entityEngine.removeEntity(m_entityId);
        m_menuButtons.Clear();
        m_buyButton.destroy();
        if (m_descriptionSpriteId >= 0)
        {
            m_fontEngine.removeStringWithAnchor(m_descriptionSpriteId);
        }
    }

    public void SetPosition(Vector2 p_position)
    {
        m_pos = p_position;
        m_entityEngine.setEntityPosition(m_entityId, p_position);
        float l_globalScale = s_scale * Main.m_globalSizeScale;
        int linePos = 0;
        int posPerLine = 0;
        // The row's starting x is the background's left edge plus half a 91-unit cell, plus half
        // the width left over after five cells and four 5-unit gaps (475 units). With a 575-wide
        // background and scale 0.4: (-287.5 + 45.5) × 0.4 + (575 - 475) / 2 × 0.4 = -96.8 + 20 =
        // -76.8.
        float offSet = (-FrameData.get(SpriteFrame.IGS_BACKGROUND).width * 0.5f + 45.5f) * l_globalScale + (FrameData.get(SpriteFrame.IGS_BACKGROUND).width - m_itemCountPerLine * 91 - m_spaceBetweenItems * (m_itemCountPerLine - 1)) / 2f * l_globalScale;
        foreach (KeyValuePair<ConsumableItemId, MenuButton> menuButtonEntry in m_menuButtons)
        {
            // Every fifth item after the first starts a new row and resets x to the row start.
            if (posPerLine > 0 && posPerLine % m_itemCountPerLine == 0)
            {
                linePos++;
                offSet = (-FrameData.get(SpriteFrame.IGS_BACKGROUND).width * 0.5f + 45.5f) * l_globalScale + (FrameData.get(SpriteFrame.IGS_BACKGROUND).width - m_itemCountPerLine * 91 - m_spaceBetweenItems * (m_itemCountPerLine - 1)) / 2f * l_globalScale;
            }

            // Row y is measured down from the background's top edge: row 0 sits 105 units below it
            // and each further row 100 units lower, all scaled.
            menuButtonEntry.Value.setPosition(m_pos + offSet * Vector2.right + (-linePos * m_lineHeight + FrameData.get(SpriteFrame.IGS_BACKGROUND).height * 0.5f - 45f - 60f) * l_globalScale * Vector2.up);
            // x advances by the button's current active frame width plus the gap, scaled.
            offSet += (menuButtonEntry.Value.activeFrame.width + m_spaceBetweenItems) * l_globalScale;
            ++posPerLine;
        }

        // With a global scale of 1, the buy button sits at (50, -49.2) from m_pos.
        m_buyButton.setPosition(m_pos + new Vector2(125f, -123f) * l_globalScale);

        if (m_descriptionSpriteId >= 0)
        {
            // This is the same offset SelectItem used when creating the description, so the text
            // moves with the panel.
            m_fontEngine.setStringPosition(m_descriptionSpriteId, m_pos + new Vector2(-91f, -122f) * Main.m_globalSizeScale * s_scale);
        }
    }
}
