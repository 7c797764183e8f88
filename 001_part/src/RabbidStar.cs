/*
 * Shows a mission-summary star that starts in its off frame and lights up after a requested delay.
 * requestForOn arms a timer that update advances. When the timer reaches the delay, setOn adds the
 * on frame, plays star effects and tells the summary state which star lit.
 */
using UnityEngine;

public class RabbidStar : UiEntityBase
{
    private FSpriteEngine m_spriteEngine;
    private FFrame m_rabbidOn;
    private FFrame m_rabbidOff;
    private Vector2 m_pos;
    private float m_timer;
    private bool m_isSetOnRequested;
    private float m_delay;
    private int m_rabbidNumber;

    public RabbidStar( int number, Vector2 pos)
    {          
        m_isSetOnRequested = false;
        m_spriteEngine = Main.m_gameScene.m_uiSpriteEngine;
        m_pos = pos;
        m_rabbidNumber = number;
        m_rabbidOn = FrameData.get( SpriteFrame.MENU1_MISSION_COMPLETE_RABBID_STAR_ON);
        m_rabbidOff = FrameData.get( SpriteFrame.MENU1_MISSION_COMPLETE_RABBID_STAR_OFF);
        m_entityEngine = Main.m_gameScene.m_uiEntityEngine;
        m_entityId = m_entityEngine.addEntity(EntityType.UiElement, pos);
        if (m_entityId >= 0){
            m_entityEngine.initEntityLogic(m_entityId, this);
            m_entityEngine.createEntitySprite(m_entityId, m_spriteEngine, Vector3.zero, m_rabbidOff);
            m_entityEngine.setEntityVisualScale(m_entityId, 0.45f * Main.m_globalSizeScale);
        }
    }

    public void requestForOn(float delay)
    {
        // Resetting the timer makes the delay count from this call rather than from construction.
        m_timer = 0.0f;
        m_isSetOnRequested = true;
        m_delay = delay;
    }

    public void setOn()
    {
        // Cleared first so one request triggers setOn only once.
        m_isSetOnRequested = false;
        if (m_entityId >= 0){
            var onSpriteId = m_entityEngine.createEntitySprite(m_entityId, m_spriteEngine, Vector3.zero, m_rabbidOn);
            m_spriteEngine.setSpriteOrder(onSpriteId, 200, true);
        }
        FxDataBank.Instance.PlayRabbidStarFx(m_rabbidNumber, new Vector3(0f, 0f, 200f) + (Vector3)m_pos); 
        // Star number 3 also triggers the mission-complete stars effect.
        if (m_rabbidNumber == 3)
        {
            FxDataBank.Instance.PlayMissionCompleteStarsFx();
        }
        ((SummaryState)Main.m_gameScene.state_summary).OnRabbidStarHighlighted(m_rabbidNumber);
    }

    public override void update()
    {
        // Advances by fixedDeltaTime on each call, whatever the real frame time. With 0.02 per
        // step, a delay of 0.5 fires on the 25th update.
        m_timer += Time.fixedDeltaTime;

        if (m_isSetOnRequested && (m_timer >= m_delay)) setOn();
    }
}
