using UnityEngine;

/// <summary>
/// Grid of mission buttons hanging from the panel's position, five to a row, each showing its
/// mission number and the stars won.
/// </summary>
public class MenuSelectMission : MenuPanelHoriz
{
	private const int COLUMNS = 5;

	public MenuSelectMission(Vector2 pos, int rows, FEntityEngine entityEngine, FSpriteEngine spriteEngine, FFontEngine fontEngine)
		: base(pos, rows, entityEngine, spriteEngine, fontEngine)
	{
	}

	/// <summary>The button goes to the next grid cell, offset by pos. The one caller never asks for a badge.</summary>
	public SelectMissionButton addBasicButton(Vector2 pos, float scale, float buttonYScale, bool useBadge, int badgeNumber, SpriteFrame frame, int wonStars, bool unlocked)
	{
		FFrame buttonFrame = FrameData.get(frame);
		float buttonScale = m_scale * scale;
		Vector2 cell = new Vector2((m_buttonCount % COLUMNS) * buttonFrame.width, -(m_buttonCount / COLUMNS) * buttonFrame.height * buttonYScale) * 1.1f * buttonScale * Main.m_globalSizeScale;
		SelectMissionButton button = new SelectMissionButton(buttonFrame, m_pos + cell + pos, buttonScale, m_entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER, false, wonStars);
		m_buttonOffset[m_buttonCount] = cell + pos;
		m_buttons[m_buttonCount] = button;
		m_spriteEngine.scaleSpriteDimensions(button.spriteId, new Vector2(1, buttonYScale));
		if (unlocked)
		{
			button.addText((m_buttonCount + 1).ToString(), new Vector2(0, 5) * Main.m_globalSizeScale, Main.m_globalSizeScale, m_fontEngine);
		}
		for (int i = 0; i < Missions.MaxWonStarsPerMission; i++)
		{
			SpriteFrame star = i < wonStars ? SpriteFrame.MISSON_BUTTON_STAR_ON : SpriteFrame.MISSON_BUTTON_STAR_OFF;
			button.addImage(FrameData.get(star), new Vector2((i - 1) * 30f, -buttonFrame.height * buttonYScale * 0.3f) * Main.m_globalSizeScale);
		}
		button.setOrder(100);
		m_buttonCount++;
		return button;
	}
}
