#define DEBUG_LOG

#if DEBUG_LOG

#endif

using UnityEngine;

public class BoostButton : BasicEntity {

    private GameScene m_scene;

    public MenuButton m_button;

    private bool m_down;
    private bool m_shown;

    private int m_pressedTicks;

    // Alpha stuff
    private float m_alphaWhenButtonPushed;
    private float m_currentAlpha;
    private float m_maxAlpha = 1;
    private float m_minAlpha = 0.20f;
    private float m_timeToMinAlpha = 3;
    private float m_noBoostUsageTimeToMakeButtonAppear = 4;
    private float m_alphaInterpolationSpeed = 2.5f;
    private double m_lastBoostUsageTime = -1; // negative: not used, positive: last time
    private double m_showTime = -1; // negative: not shown, positive: last time

    public BoostButton (Vector2 pos) {
        m_scene = Main.m_gameScene;
        FFrame frame = FrameData.get(SpriteFrame.BOOST_BUTTON);

        m_button = new MenuButton(frame, pos, 0.4f, m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, FAlign.CENTER,FAlign.CENTER, false);
        m_button.disableSound = true;
        m_button.setPressedFrame(FrameData.get(SpriteFrame.BOOST_BUTTON));
        
        m_button.scaleTouchAreaBy(0.0f);
        m_button.setOrder(-50);
        
        m_entityId = m_scene.m_uiEntityEngine.addEntity(EntityType.UiElement);
        if (m_entityId >= 0) {
            m_scene.m_uiEntityEngine.initEntityLogic(m_entityId, this);
        }
        
        // Toggling removes touch area. We don't want to remove it on first init
        // because PrepareUnityButton needs that touch area
        m_shown = true;
        hide(true, true);
        
        m_down = false;
    }
    
    public bool Shown { get { return m_shown; } }
    
    private void setAlpha (float a)
    {
        m_currentAlpha = a;
        m_button.m_entityEngine.setEntityAlpha(m_button.m_entityId, a);
    }
    
    public override void update() {
        if (m_shown)
        {
            if (m_scene.IsBlackHoleEffectActive())
            {
                setAlpha(0);
                return;
            }
            
            float destinationAlpha = m_currentAlpha;
            
            if (m_button.isDown) {
                m_lastBoostUsageTime = Time.time;
                destinationAlpha = m_alphaWhenButtonPushed;
            } else if ((float)(Time.time - (m_lastBoostUsageTime < 0 ? m_showTime + m_timeToMinAlpha : m_lastBoostUsageTime)) >= m_noBoostUsageTimeToMakeButtonAppear) {
                destinationAlpha = m_maxAlpha;
            } else if (m_lastBoostUsageTime < 0 && (float)(Time.time - m_showTime) >= m_timeToMinAlpha) {
                destinationAlpha = m_minAlpha;
            } else if (m_lastBoostUsageTime > 0 && (float)(Time.time - m_lastBoostUsageTime) < m_noBoostUsageTimeToMakeButtonAppear) {
                destinationAlpha = m_alphaWhenButtonPushed;
            }
            
            setAlpha(Mathf.Lerp(m_currentAlpha, destinationAlpha, Time.deltaTime * m_alphaInterpolationSpeed));

            if (m_button.isDown && !m_down) {

                if (PlayerProfile.Instance.isConsumableItemActive(ConsumableItemEffectType.JetpackPower))
                {
                    FxDataBank.Instance.PlayExtraJetpackFx();
                    Main.m_soundEngine.playSound(AudioStorage.get(HSound.SFX_BOOST_GOOD), 0.7F, false);
                }
                else
                {
                    FxDataBank.Instance.PlayBoostPackFx();
                    Main.m_soundEngine.playSound(AudioStorage.get(HSound.SFX_ROCKETFART_IMPACT_BOOST_02), 0.7F, false);
                }
            }
            
            m_down = m_button.isDown;
        }
    }

    public void show() {
        if (!m_shown) {
            m_button.setTouchArea(new Vector2(9999, 9999));
            m_shown = true;
            setAlpha(m_maxAlpha);
            m_showTime = Time.time;
            m_lastBoostUsageTime = -1;
        }
    }

    public void hide(bool removeTouchArea, bool immediate = false) {

        if (removeTouchArea) {
            m_button.setTouchArea(new Vector2(0, 0));
        }


        if (m_shown)
        {
            m_shown = false;
            
            if (removeTouchArea == true) {
                m_button.isDown = false;
                update();
            }
            
            if (immediate) {

                setAlpha(0);
            } else {
                m_button.m_entityEngine.addEntityTween(
                    m_button.m_entityId, TweenProperty.alpha, TweenStyle.linear, 
                    new Vector2(m_button.m_entityEngine.m_entities[m_button.m_entityId].visualData.color.a, 0), 
                    new Vector2(0,0), 0.15f, 0);
            }
        }
    }

    public override void destroy() {
        m_button.destroy();
        m_scene.m_uiEntityEngine.removeEntity(m_entityId);
    }
}
