using UnityEngine;
using System;

/// <summary>
/// Horizontal counterpart of MenuPanel: a row of buttons placed at offsets from the panel's
/// position, sliding in from below together.
/// </summary>
public class MenuPanelHoriz : UiEntityBase
{
	private const int MAX_BUTTONS = 15;
	public Vector2 m_pos;
	public float m_scale;
	public FSpriteEngine m_spriteEngine;
	public FFontEngine m_fontEngine;
	public int m_buttonCount;
	public MenuButton[] m_buttons = new MenuButton[MAX_BUTTONS];
	public Vector2[] m_buttonOffset = new Vector2[MAX_BUTTONS];

	public MenuPanelHoriz(Vector2 pos, int rows, FEntityEngine entityEngine, FSpriteEngine spriteEngine, FFontEngine fontEngine)
	{
		m_spriteEngine = spriteEngine;
		m_entityEngine = entityEngine;
		m_fontEngine = fontEngine;
		m_scale = 0.5f;
		m_pos = pos;
		m_entityId = m_entityEngine.addEntity(EntityType.UiElement, m_pos);
		if (m_entityId >= 0)
		{
			m_entityEngine.initEntityLogic(m_entityId, this);
		}
		m_buttonCount = 0;
	}

	/// <summary>
	/// A button of the given frame at pos from the panel, scaled by half of scale, its touch area
	/// scaled by touchAreaScale. Every caller passes a null tag; it is not used.
	/// </summary>
	public MenuButton addBasicButton(String text, Vector2 pos, float scale, float textScale, float buttonYScale, bool useBadge, SpriteFrame frame, bool flipped, object tag, float touchAreaScale)
	{
		m_buttonOffset[m_buttonCount] = pos;
		MenuButton button = new MenuButton(FrameData.get(frame), m_pos + pos, m_scale * scale, m_entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER, flipped);
		m_buttons[m_buttonCount] = button;
		if (text != string.Empty)
		{
			int textSprite = button.addText(text, new Vector2(0, -5), textScale * Main.m_globalSizeScale, m_fontEngine);
			m_fontEngine.setStringColor(textSprite, Colors.menuGreenTextDark);
		}
		button.setOrder(100);
		button.scaleTouchAreaBy(touchAreaScale);
		if (useBadge)
		{
			FFrame buttonFrame = FrameData.get(frame);
			Vector2 badgeOffset = new Vector2(buttonFrame.width * 0.5f - 25, buttonFrame.height * 0.5f - 25) * Main.m_globalSizeScale;
			int badgeImageId = button.addImage(FrameData.get(SpriteFrame.MENU_BADGE_ON), badgeOffset);
			m_spriteEngine.setSpriteOrder(badgeImageId, 200, false);
		}
		m_spriteEngine.scaleSpriteDimensions(button.spriteId, new Vector2(1, buttonYScale));
		m_buttonCount++;
		return button;
	}

	public void animateIn()
	{
		float animTime = 0.125f;
		// The row slides up from 300 scaled units below.
		Vector2 animStartPos = m_pos + new Vector2(0, -300) * Main.m_globalSizeScale;
		m_entityEngine.addEntityTween(m_entityId, TweenProperty.position, TweenStyle.out_quad, animStartPos, m_pos, animTime, 0);
		for (int i = 0; i < m_buttonCount; i++)
		{
			m_entityEngine.addEntityTween(m_buttons[i].m_entityId, TweenProperty.position, TweenStyle.out_quad, animStartPos + m_buttonOffset[i], m_pos + m_buttonOffset[i], animTime, 0);
		}
	}

	public override void destroy()
	{
		m_entityEngine.removeEntity(m_entityId);
		for (int i = 0; i < m_buttonCount; i++)
		{
			m_buttons[i].destroy();
			m_buttons[i] = null;
		}
	}
}
