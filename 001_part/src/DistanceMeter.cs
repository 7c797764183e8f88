/*
 * Shows the distance travelled in the game scene as a seven-digit, zero-padded number on a
 * background frame, with a "DISTANCE" label and a rotated arm sprite. The constructor places the
 * meter 200 units above its rest position, and animateIn and animateOut tween it between rest and
 * offscreen. animateSideways moves the stored rest position itself, so later in and out tweens use
 * the shifted position. The record add-on methods only toggle a flag.
 */
using System;
using UnityEngine;

public class DistanceMeter : UiEntityBase
{
    public FSpriteEngine m_spriteEngine;
    public FFontEngine m_fontEngine;

    public DistanceMeter(Vector2 pos, FEntityEngine entityEngine, FSpriteEngine spriteEngine, FFontEngine fontEngine)
    {
        m_spriteEngine = spriteEngine;
        m_entityEngine = entityEngine;
        m_fontEngine = fontEngine;
        m_scale = 0.6f;
        float overallScale = m_scale * Main.m_globalSizeScale;

        m_pos = pos;

        m_entityId = m_entityEngine.addEntity(EntityType.UiElement, m_pos);

        if (m_entityId >= 0)
        {
            m_entityEngine.initEntityLogic(m_entityId, this);

            FFrame backgroundFrame = FrameData.get(SpriteFrame.DISTANCE_METER);
            m_entityEngine.createEntitySprite(m_entityId, m_spriteEngine, Vector2.zero, backgroundFrame);

            // The label and value strings are attached to the entity, so they follow its tweens
            // and scale.
            int meterDescSpriteId = m_fontEngine.createString("Distance".ToUpper(), m_pos + new Vector2(-80, 25), 0.45f, FAlign.LEFT, FAlign.CENTER);
            m_entityEngine.addEntitySprite(m_entityId, meterDescSpriteId, m_fontEngine.m_spriteEngine, true);
            m_fontEngine.setStringColor(meterDescSpriteId, ToolBox.getDoubleColor(255, 160, 2, 255));

            // The field starts empty; update fills it every frame.
            textFieldId = m_fontEngine.createString(string.Empty, m_pos + backgroundFrame.offset, 0.85f, FAlign.LEFT, FAlign.CENTER);
            m_entityEngine.addEntitySprite(m_entityId, textFieldId, m_fontEngine.m_spriteEngine, true);
            m_fontEngine.setStringColor(textFieldId, Colors.highscoreDisplayText);

            FFrame armsFrame = FrameData.get(SpriteFrame.MENU_SCREEN_ARM_1);
            int rabbidArmsSpriteid = m_entityEngine.createEntitySprite(m_entityId, m_spriteEngine, new Vector2(0, 55), armsFrame);

            m_spriteEngine.rotateSprite(rabbidArmsSpriteid, new Vector3(0, 0, 90), false);
            // A negative order places the arms behind the meter background.
            m_spriteEngine.setSpriteOrder(rabbidArmsSpriteid, -20, false);
            m_spriteEngine.setSpriteScale(rabbidArmsSpriteid, 0.8f);

            animatingOut = false;

            m_entityEngine.setEntityPosition(m_entityId, m_pos + new Vector2(0, 200));
            m_entityEngine.setEntityPhysicalScale(m_entityId, overallScale);
        }

        hasRecordAddOn = false;
    }

    public bool hasRecordAddOn;

    private Vector2 m_pos;
    private float m_scale;
    private int textFieldId;

    private int recordSpriteId1;
    private int recordSpriteId2;

    private bool animatingOut;

    public void createRecordAddOn()
    {
        if (!hasRecordAddOn)
        {
            hasRecordAddOn = true;
        }
    }

    public void removeRecordAddOn()
    {
        if (hasRecordAddOn)
        {
            hasRecordAddOn = false;
        }
    }

    public void animateSideways(int dir)
    {
        // m_pos is updated immediately, not when the tween ends, so calling this twice with dir =
        // 1 shifts the rest position by 100 * global scale. A positive dir waits 0.2 s before
        // moving; a negative one moves at once.
        Vector2 translate = new Vector2(50, 0) * dir * Main.m_globalSizeScale;
        Vector2 oldPos = m_pos;
        Vector2 newPos = m_pos + translate;
        m_pos = m_pos + translate;
        m_entityEngine.addEntityTween(m_entityId, TweenProperty.position, TweenStyle.in_out_cubic, oldPos, newPos, 0.125f, dir > 0 ? 0.2f : 0);
    }

    public void animateIn()
    {
        if (animatingOut)
        {
            // Tweens are cleared only while an outward animation is in progress, so that tween
            // does not keep pulling the meter offscreen against the inward one.
            m_entityEngine.removeEntityTweens(m_entityId);
        }

        animatingOut = false;

        Vector2 oldPos = m_pos + new Vector2(0, 100) * Main.m_globalSizeScale;
        Vector2 newPos = m_pos;

        m_entityEngine.addEntityTween(m_entityId, TweenProperty.position, TweenStyle.in_out_cubic, oldPos, newPos, 0.25f, 0f);
    }

    public void animateOut()
    {
        m_entityEngine.removeEntityTweens(m_entityId);
        Vector2 oldPos = m_pos;
        Vector2 newPos = m_pos + new Vector2(0, 200) * Main.m_globalSizeScale;

        m_entityEngine.addEntityTween(m_entityId, TweenProperty.position, TweenStyle.in_quad, oldPos, newPos, 0.25f, 0f);
        animatingOut = true;
    }

    public override void update()
    {
        if (textFieldId >= 0)
        {
            // The font engine is shared with other UI elements, so the wider spacing is restored
            // right after this string is rebuilt.
            float originalSpacing = m_fontEngine.m_charSpacingScale;
            m_fontEngine.m_charSpacingScale = 1.2f;
            // The distance is rounded up, then padded to seven digits: 123.2 becomes 124 and then
            // "0000124".
            m_fontEngine.createString(textFieldId, string.Format("{0:0000000}", (int)Mathf.Ceil(Main.m_gameScene.m_travelledDistance)), 0.9f, FAlign.LEFT, FAlign.CENTER);
            m_fontEngine.m_charSpacingScale = originalSpacing;
        }
    }
}
