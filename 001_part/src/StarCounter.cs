/*
 * Shows the player's total star count as text with a big star icon to its left, all on one entity
 * scaled to half the global size. The count is read from Options once in the constructor. No
 * update is overridden here, so the number stays as it was at creation.
 */
using UnityEngine;
public class StarCounter : UiEntityBase{
    public FSpriteEngine m_spriteEngine;
    public FFontEngine m_fontEngine;
    private Vector2 m_pos;
    private float m_scale;
    private int textSpriteId;

    public StarCounter(Vector2 pos, FEntityEngine entityEngine, FSpriteEngine spriteEngine, FFontEngine fontEngine){

        m_spriteEngine = spriteEngine;
        m_entityEngine = entityEngine;
        m_fontEngine = fontEngine;
        m_scale = 0.5f;
        float scaleValue = m_scale * Main.m_globalSizeScale;
        m_pos = pos;

        m_entityId = m_entityEngine.addEntity(EntityType.UiElement, m_pos);
        if (m_entityId >= 0)
        {
            string starCountText = Options.stat_starCount.ToString();

            textSpriteId = m_fontEngine.createString(starCountText, m_pos, 1.2f, FAlign.RIGHT, FAlign.CENTER);
            m_entityEngine.addEntitySprite(m_entityId, textSpriteId, m_fontEngine.m_spriteEngine, true);
            m_fontEngine.setStringColor(textSpriteId, Colors.starcount);

            // The star sits left of the text by its width at the text's scale of 1.2 plus a 30 gap.
            int starSpriteId = m_entityEngine.createEntitySprite(m_entityId, m_spriteEngine, new Vector2(-m_fontEngine.getStringWidth(starCountText, 1.2f) - 30f, 4f), FrameData.get(SpriteFrame.STAR_BIG));
            m_spriteEngine.setSpriteScale(starSpriteId, 0.8f);
            m_spriteEngine.setSpriteOrder(starSpriteId, 1000);

            m_entityEngine.setEntityPosition(m_entityId, m_pos);
            m_entityEngine.setEntityPhysicalScale(m_entityId, scaleValue);

            // When Main reports a state change, the scale tween starts from 0 and pops the counter
            // in elastically. Otherwise it starts at 1, so the counter appears at full scale
            // without the pop.
            if (Main.IsStateChanged())
            {
                m_entityEngine.addEntityTween(m_entityId, TweenProperty.scale, TweenStyle.out_elastic, new Vector2(0f, 1f), new Vector2(1f, 0f), 0.25f, 0f);                
            }
            else
            {
                m_entityEngine.addEntityTween(m_entityId, TweenProperty.scale, TweenStyle.out_elastic, new Vector2(1f, 1f), new Vector2(1f, 0f), 0.25f, 0f);
            }
        }
    }
}
