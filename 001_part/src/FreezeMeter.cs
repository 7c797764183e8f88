/*
 * Shows the flying rabbid's temperature as a white "T: " text that is rebuilt every update and
 * hidden when the temperature is exactly 0. The scene is captured once in the constructor, so the
 * meter always reads from the game scene that existed then.
 */
using UnityEngine;

public class FreezeMeter : UiEntityBase
{
    private GameScene m_scene;

    public FSpriteEngine m_spriteEngine;
    public FFontEngine m_fontEngine;
    private Vector2 m_pos;
    private float m_scale;
    private int textSpriteId;

    public FreezeMeter(Vector2 pos, FEntityEngine entityEngine, FSpriteEngine spriteEngine, FFontEngine fontEngine)
    {
        m_scene = Main.m_gameScene;
        m_spriteEngine = spriteEngine;
        m_entityEngine = entityEngine;
        m_fontEngine = fontEngine;
        m_scale = 0.5f;
        float overallScale = m_scale * Main.m_globalSizeScale;

        m_pos = pos;

        m_entityId = m_entityEngine.addEntity(EntityType.UiElement, m_pos);

        if (m_entityId >= 0)
        {
            m_entityEngine.initEntityLogic(m_entityId, this);

            textSpriteId = m_fontEngine.createString(string.Empty, m_pos, 1f, FAlign.LEFT, FAlign.CENTER);
            m_entityEngine.addEntitySprite(m_entityId, textSpriteId, m_fontEngine.m_spriteEngine, true);
            m_fontEngine.setStringColor(textSpriteId, Color.white);

            m_entityEngine.setEntityPosition(m_entityId, m_pos);
            m_entityEngine.setEntityPhysicalScale(m_entityId, overallScale);
        }
    }

    public override void update()
    {
        float temperature = m_scene.m_flyingRabbid.m_temperature;
        if (textSpriteId >= 0)
        {
            if (temperature != 0)
            {
                // The cast truncates, so a temperature of 0.456 is shown as "T: 45".
                m_fontEngine.createString(textSpriteId, "T: " + (int)(temperature * 100), 1f, FAlign.CENTER, FAlign.CENTER);
            }
            else
            {
                m_fontEngine.m_spriteEngine.setSpriteVisibility(textSpriteId, false, true);
            }
        }
    }
}
