/*
 * Displays Timer.TimerValue as formatted time text on a UI entity and slides that entity in and
 * out. refresh creates the text once and afterwards rewrites the same string, and update calls it
 * on every frame. animateOut moves the entity 100 units times the global scale along -y and
 * schedules removal of its sprites. animateIn slides it back from that point, and a later refresh
 * rebuilds any text that was removed.
 */
using UnityEngine;

public class TimerDisplay : UiEntityBase
{
	/// <summary>
	/// Cleared by every refresh call.
	/// </summary>
	public static bool refreshPanel;

	public static bool refreshCheckpoints;

	public FSpriteEngine m_spriteEngine;

	public FFontEngine m_fontEngine;

	private Vector2 m_pos;

	private float m_scale;

	/// <summary>
	/// A value of -1 means no removal is pending. animateOut sets it to 30, and the sprites are
	/// removed on the 31st update after that, when the count reaches 0.
	/// </summary>
	private int m_destroyTimer;

	private bool animatingOut;

	public bool m_shown;

	/// <summary>
	/// Number of updates to wait before animating in once m_shown is false. m_shown starts true and
	/// this class only ever sets it to true, and the count is not reset after use.
	/// </summary>
	private int m_showDelay;

	private int m_textSpriteId;

	public TimerDisplay(Vector2 pos, FEntityEngine entityEngine, FSpriteEngine spriteEngine, FFontEngine fontEngine)
	{
		this.m_spriteEngine = spriteEngine;
		this.m_entityEngine = entityEngine;
		this.m_fontEngine = fontEngine;
		this.m_scale = 0.5f;
		this.m_pos = pos;
		this.m_entityId = -1;
		this.m_destroyTimer = -1;
		this.m_shown = true;
		this.m_showDelay = 10;
		this.m_entityId = this.m_entityEngine.addEntity(EntityType.UiElement, this.m_pos);

		if (this.m_entityId >= 0)
		{
			this.m_entityEngine.initEntityLogic(this.m_entityId, this);
			this.m_entityEngine.setEntityPosition(this.m_entityId, this.m_pos);
			this.m_entityEngine.setEntityPhysicalScale(this.m_entityId, this.m_scale * Main.m_globalSizeScale);
			this.animatingOut = false;
		}

		this.m_showDelay = 10;
		this.m_destroyTimer = -1;
		this.m_textSpriteId = -1;
		this.refresh();
	}

	public void refresh()
	{
		float scale = 1.1f;
		string rawString = ToolBox.getTimeStringFromSeconds(Timer.TimerValue);
		float yOffset = 5;

		// A value of -1 means no text exists yet or update has removed it; the string is then
		// created afresh at m_pos + (0, 5), at scale 1.1, bottom-aligned, in the race-time colour
		// at 0.9 alpha.
		if (this.m_textSpriteId < 0)
		{
			this.m_textSpriteId = this.m_fontEngine.createString(rawString, this.m_pos + new Vector2(0f, yOffset), scale, FAlign.CENTER, FAlign.BOTTOM);
			this.m_entityEngine.addEntitySprite(this.m_entityId, this.m_textSpriteId, this.m_fontEngine.m_spriteEngine, true);
			this.m_fontEngine.setStringColor(this.m_textSpriteId, Colors.raceTime);
			this.m_fontEngine.setStringAlpha(this.m_textSpriteId, 0.9f);
		}
		else
		{
			this.m_fontEngine.createString(this.m_textSpriteId, rawString, scale, FAlign.CENTER, FAlign.BOTTOM);
		}

		refreshPanel = false;
	}

	public void animateIn()
	{
		Vector2 start = this.m_pos - new Vector2(0f, 100f) * Main.m_globalSizeScale;
		Vector2 end = this.m_pos;
		this.m_entityEngine.setEntityPosition(this.m_entityId, start);
		this.m_entityEngine.setEntityPosition(this.m_entityId, start);

		// Cancels a slide-out that is still running before starting the slide-in, which waits
		// 0.125 s and then takes 0.25 s. m_destroyTimer is left unchanged, so a removal already
		// scheduled still happens.
		if (this.animatingOut)
		{
			this.m_entityEngine.removeEntityTweens(this.m_entityId);
		}

		this.animatingOut = false;
		float delay = 0.125f;
		this.m_entityEngine.addEntityTween(this.m_entityId, TweenProperty.position, TweenStyle.linear, start, end, 0.25f, delay);
		this.m_shown = true;
	}

	public void animateOut(bool instant)
	{
		Vector2 end = this.m_pos - new Vector2(0f, 100f) * Main.m_globalSizeScale;
		Vector2 start = this.m_pos;

		if (instant)
		{
			this.m_entityEngine.setEntityPosition(this.m_entityId, end);
		}
		else
		{
			this.m_entityEngine.addEntityTween(this.m_entityId, TweenProperty.position, TweenStyle.linear, start, end, 0.25f, 0f);
		}

		this.animatingOut = true;
		this.m_destroyTimer = 30;
	}

	public override void update()
	{
		if (!this.m_shown)
		{
			if (this.m_showDelay <= 0)
			{
				this.animateIn();
			}
			else
			{
				this.m_showDelay--;
			}
		}

		this.refresh();

		if (Missions.s_didCompleteMission)
		{
			this.refresh();
		}

		if (this.m_destroyTimer >= 0)
		{
			if (this.m_destroyTimer == 0)
			{
				this.m_entityEngine.removeAllEntitySprites(this.m_entityId);
				this.m_textSpriteId = -1;
			}

			this.m_destroyTimer--;
		}
	}
}
