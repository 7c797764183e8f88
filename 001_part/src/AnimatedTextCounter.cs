/*
 * Shows a title string with a number beside it on one UI entity, fades the entity in, and after a
 * delay eases the number from a start value toward a target. The constructor builds the title, the
 * number and, for small counters, a coin icon as sprites of that entity, and registers itself as
 * the entity's logic. Each update then either counts down the delay or rewrites the number string
 * while easing.
 */
using UnityEngine;

public class AnimatedTextCounter : UiEntityBase {
    private UnityEngine.Vector2 m_pos;
    private float m_scale;
    private int m_countDelay;
    private float m_count;
    private float m_targetCount;
    private bool m_bigCounter;
	private float m_countMult;
    private int m_titleId;
	private int m_countId;
    private bool m_visitFirst;

    public FSpriteEngine m_spriteEngine;
    public FFontEngine m_fontEngine;

    public AnimatedTextCounter(Vector2 pos, string text, int startCount, int destCount, float scale, float delay, float countDelay, float angle, FEntityEngine entityEngine, FSpriteEngine spriteEngine, FFontEngine fontEngine, bool bigCounter)
    {
        m_spriteEngine = spriteEngine;
        m_entityEngine = entityEngine;
        m_fontEngine = fontEngine;
        m_scale = scale * Main.m_globalSizeScale;
        m_pos = pos;
        // The delay is multiplied by 30 and truncated into a tick count, so 0.5 gives 15 update
        // calls before the count starts moving.
        m_countDelay = (int) (countDelay * 30);
        m_count = startCount;
        m_targetCount = destCount;
        m_countMult = 0;
        m_bigCounter = bigCounter;

        m_entityId = m_entityEngine.addEntity(EntityType.UiElement, m_pos);
        if (m_entityId >= 0) {
            m_entityEngine.initEntityLogic(m_entityId, this);
            m_titleId = m_fontEngine.createString(text, pos, 1, FAlign.LEFT, FAlign.CENTER);
            m_entityEngine.addEntitySprite(m_entityId, m_titleId, m_fontEngine.m_spriteEngine, true);
            m_fontEngine.setStringColor(m_titleId, bigCounter ? Color.white : Colors.debTextGreen);
            // The offset is divided by scale, so scale 2 on a big counter places the number 72.5
            // units right of the title before the entity scale is applied.
            var countOffset = new Vector2(bigCounter ? 145 : 160, 0) / scale;
            
            m_countId = m_fontEngine.createString(startCount.ToString(), pos + countOffset, bigCounter ? 1.5f : 1.2f, FAlign.LEFT, FAlign.CENTER);
            m_entityEngine.addEntitySprite(m_entityId, m_countId, m_fontEngine.m_spriteEngine, true);
            m_fontEngine.setStringColor(m_countId, bigCounter ? Colors.starcount : Colors.debTextGrey);

            if (!bigCounter) {
                // The coin sits 12 units left of and 2 units above the number, also divided by
                // scale; big counters get no icon.
                var iconId = m_entityEngine.createEntitySprite(m_entityId, m_spriteEngine, countOffset + new Vector2(-12, 2) / scale, FrameData.get(SpriteFrame.DEB_COIN));
				m_spriteEngine.setSpriteScale(iconId, 1.3f);
            }
            m_entityEngine.setEntityPosition(m_entityId, m_pos);
            m_entityEngine.setEntityPhysicalScale(m_entityId, m_scale);
            
            // The entity starts invisible, and the tween below then takes its alpha from 0 to 1.
            m_entityEngine.setEntityAlpha(m_entityId,0);
            m_entityEngine.rotateEntity(m_entityId, new Vector3(0, 0, angle));
          
            m_entityEngine.addEntityTween(m_entityId, TweenProperty.alpha,TweenStyle.linear, new Vector2(0,0), new Vector2(1,0),0.0625f,delay*0.25f);
            m_visitFirst=true;
        }
    }
    
    public override void update() {
        if (m_countDelay > 0) {
            m_countDelay--;
        } else if (m_countMult < 1 || m_visitFirst) {
            
            // Each step closes a growing fraction of the remaining gap. The fraction starts at 0
            // and rises by 0.012 per call, clamped to 1, so the first easing call only redraws the
            // start value, and easing stops after about 84 calls once the fraction reaches 1.
            float diff = m_targetCount - m_count;
            
            m_count += diff * m_countMult;
            m_countMult = ToolBox.limitBetween(m_countMult + 0.012f, 0, 1);
                
			// Rounded so the string shows whole numbers while m_count keeps the fractional
			// progress.
			int roundedCount = Mathf.RoundToInt(m_count); 
            
            // Reuses m_countId to overwrite the existing string at the same size it was created
            // with.
            m_fontEngine.createString(m_countId, roundedCount.ToString(), m_bigCounter ? 1.5f : 1.2f, FAlign.LEFT, FAlign.CENTER);
            m_visitFirst = false;
        }
    }
}
