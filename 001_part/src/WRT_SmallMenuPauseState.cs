/*
 * Pause overlay state. enter takes down any popup on screen and remembers it, sets music and every
 * live sound to volume 0, and draws two drop-shadow texts. execute does nothing. exit removes the
 * texts, flushes touches and re-adds the remembered popup from its stored fields.
 */
using UnityEngine;

public class WRT_SmallMenuPauseState : State
{
    public WRT_SmallMenuPauseState()
    {
        // empty
    }

    private FFontEngine m_fontEngine;
    private int m_pause_Text_Id;
    private int m_Go_Full_Screen_Text_Id;
    /// <summary>
    /// Static, so the remembered popup and flag are shared by every instance between enter and
    /// exit.
    /// </summary>
    static Popup Prev_popup;
    static bool needToShowPopup;
    public override void enter(IStatedObject _parent)
    {
        // hide a popup that is on screen and show it again on exit
        if (UiNotifications.popupOnScreen)
        {
            // The reference is taken before removePopupNotification takes the popup off screen.
            Prev_popup = UiNotifications.getCurrentPoup();
            UiNotifications.removePopupNotification();
            needToShowPopup = true;
        }
        else
        {
            needToShowPopup = false;
        }
        AudioStorage.setMusicVolume(0);
        // Visits every sound slot but mutes only those marked alive.
        for (int i = 0; i < Main.m_soundEngine.m_maxTotalSounds; i++)
        {
            if (Main.m_soundEngine.m_sounds[i].alive)
            {
                Main.m_soundEngine.setSoundVolume(i, 0);
            }
        }
        
        m_fontEngine = Main.m_fontEngineBig;

        // Text positions come from Screen.width / 3, and scale and offsets are halved with the
        // global size scale.
        m_pause_Text_Id = m_fontEngine.createDropShadowString(
            Strings.get(StringID.PAUSED).ToUpper(),
            new Vector2(0, -Screen.width / 3f + 100f * Main.m_globalSizeScale / 2),
            0.8f * Main.m_globalSizeScale / 2,
            ToolBox.getDoubleColor(215, 0, 255, 255), FAlign.CENTER, FAlign.CENTER);
        
        
        m_Go_Full_Screen_Text_Id = m_fontEngine.createDropShadowString(
                    Strings.get(StringID.WIN_WRT_GO_FULL_SCEEN),
                    new Vector2(0, -Screen.width / 3f + 60f * Main.m_globalSizeScale / 2),
                    0.4f * Main.m_globalSizeScale / 2,
                     ToolBox.getDoubleColor(255, 255, 0, 255), FAlign.CENTER, FAlign.CENTER);

        
    }

    public override void execute()
    {
        // nothing
    }

    public override void exit()
    {
        // The ids from createDropShadowString are removed through the font engine's sprite engine.
        m_fontEngine.m_spriteEngine.removeSprite(m_pause_Text_Id);
        m_fontEngine.m_spriteEngine.removeSprite(m_Go_Full_Screen_Text_Id);
        FTouchManager.flushTouches();
        if (needToShowPopup)
        {
            // Rebuilds the popup with every stored field, including its callback and box geometry.
            UiNotifications.addPopupNotification(Prev_popup.type, Prev_popup.title, Prev_popup.text, Prev_popup.button1Text, Prev_popup.button2Text
                , Prev_popup.m_action, Prev_popup.m_pauseGameWhileDisplayed, Prev_popup.m_pulseEntityIds, Prev_popup.m_pulseEntityEngines, Prev_popup.m_callback, Prev_popup.m_boxPositionX,
                Prev_popup.m_boxPositionY, Prev_popup.m_boxWidth, Prev_popup.m_boxHeight);
            // Cleared so a later exit without a stored popup does not show it again.
            needToShowPopup = false;
        }
        
    }
}
