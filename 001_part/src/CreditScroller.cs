/*
 * Builds a rolling credits display from the "Credits" text resource, which loadCredits must load
 * into the static lines array before a CreditScroller is constructed. The constructor renders
 * every line into its own font engine, merges them into one tilted entity, and places it at the
 * top position. Each update moves the entity along its local y axis, fades it by depth, and jumps
 * it back to the top or bottom position when it leaves the visible depth range. The static scroll
 * fields are shared by all instances and are reset on construction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CreditScroller : UiEntityBase
{
    private FFontEngine m_fontEngine;
    public const float DefscrollSpeed = 1f;

    public static float scrollSpeed = DefscrollSpeed;
    public static bool TouchDown = false;
    public static float downPosY = -1;
    public static float mouseScroll = 0;
    public static float auto_Speed = 1f;

    public Vector3 m_pos_top;
    public Vector3 m_pos_bottom;

    static string[] lines;

    public CreditScroller(FEntityEngine entityEngine)
    {
        ResetScrollValues();
        m_entityEngine = entityEngine;

        // The scroller owns this font engine, unlike the other UI elements that receive a shared
        // one, so destroy must tear it down.
        m_fontEngine = new FFontEngine(
            ResourcesDataBank.Instance.BillyFontMaterial,
            10000,
            Main.m_mainCam,
            0,
            true,
            new FCrop(0, 0, 0, 0),
            ResourcesDataBank.Instance.BillyFontProperties,
            null,
            false,
            1f);
            
        m_fontEngine.m_charSpacingScale = 1f;

        m_fontEngine.setGlobalScale(0.6f);

        m_pos_top = Main.m_mainCamTransform.position + new Vector3(0, -50, 20);
        m_pos_bottom = Main.m_mainCamTransform.position + new Vector3(34, 1474, 1300);

        createContent();

        // All strings created by createContent are turned into a single entity here, so the
        // credits move and fade as one piece.
        m_entityId = m_fontEngine.createEntityFromEngineAndClear(m_entityEngine, Vector2.zero);

        if (m_entityId >= 0)
        {
            m_entityEngine.initEntityLogic(m_entityId, this);
            m_entityEngine.setEntityPhysicalScale(m_entityId, 0.1f);
        }

        m_entityEngine.setEntityPosition(m_entityId, m_pos_top);
        m_entityEngine.setEntityRotation(m_entityId, new Vector3(40, 0, -1));

        m_entityEngine.update();

        m_entityEngine.m_entities[m_entityId].visualData.m_transform.Translate(0, 45, 0);
    }

    public static void loadCredits()
    {
        string[] newlines = new string[] { "\n" };

        TextAsset textAsset = Resources.Load("Credits") as TextAsset;
        // The text is split on "\n" only, so any "\r" is left at line ends; createContent trims it
        // with TrimEnd.
        lines = textAsset.text.Split(newlines, StringSplitOptions.None);
    }

    static void ResetScrollValues()
    {
        scrollSpeed = DefscrollSpeed;
        TouchDown = false;
        downPosY = -1;
        mouseScroll = 0;
        auto_Speed = 1f;
    }

    public float createContent()
    {
        Vector2 pos = Vector2.zero;

        for (int i = 0; i < lines.Length; ++i)
        {
            string line = lines[i];
            Color col = new Color(0.5f, 0.5f, 0.5f, 1.0f);
            float scale = 1;

            // A line opening with "<" loses its first three characters as a tag. "<v>" swaps the
            // line for the app version, "<m>" enlarges it to 1.8, and "<g>" recolours it and
            // scales it to 1.3. Any other tag is removed, and the line keeps the grey colour and
            // scale 1.
            if (line.StartsWith("<"))
            {
                string tag = line.Substring(0, 3);
                line = line.Remove(0, 3);

                if (tag.Equals("<v>"))
                {
                    line = Main.appVersion;
                }

                if (tag.Equals("<m>"))
                {
                    scale = 1.8f;
                }
                else if (tag.Equals("<g>"))
                {
                    col = Colors.tutTextColor;
                    scale = 1.3f;
                }
            }

            int spriteId = m_fontEngine.createString(line.TrimEnd(), pos, scale, FAlign.CENTER, FAlign.CENTER);
            m_fontEngine.setStringColor(spriteId, col);

            // Line spacing follows the scale, so an "<m>" line advances 90 units instead of 50.
            // The returned value is the total height of the block.
            pos.y -= (50 * scale);
        }

        return Mathf.Abs(pos.y);
    }

    public override void update()
    {
        // Because the entity is rotated 40° about x, moving along its local y axis also changes
        // its world z, which drives the fade and the wrap checks below.
        m_entityEngine.m_entities[m_entityId].visualData.m_transform.Translate(0, 0.2f * scrollSpeed, 0);

        Vector3 pos = m_entityEngine.m_entities[m_entityId].visualData.m_transform.position;
        // The alpha comes from the z position measured between 700 and 1800.
        float alpha = 1.0f - ToolBox.getPositionBetween(pos.z, 700, 1800);

        // The range checks come before the alpha check, so leaving the 500 to 1800 band wraps the
        // credits even if the alpha is not 0.
        if (pos.z > 1800)
        {
            m_entityEngine.m_entities[m_entityId].visualData.m_transform.position = m_pos_top;
        }
        else if (pos.z < 500)
        {
            m_entityEngine.m_entities[m_entityId].visualData.m_transform.position = m_pos_bottom;
        }
        else if (alpha == 0)
        {
            m_entityEngine.m_entities[m_entityId].visualData.m_transform.position = m_pos_top;
        }

        m_entityEngine.setEntityAlpha(m_entityId, alpha);
    }

    public override void destroy()
    {
        m_entityEngine.removeEntity(m_entityId);
        m_fontEngine.destroy();
        m_fontEngine = null;
    }
}
