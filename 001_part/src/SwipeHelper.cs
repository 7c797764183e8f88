/*
 * Shows a looping swipe hint: an arrow entity, made of a head and a body, that slides across its
 * position and fades in and out, reversing direction on each pass. The constructor builds the
 * arrow invisible at alpha 0, and update starts a new pass whenever its frame counter runs out, so
 * the hint animates only while update is being called.
 */
using UnityEngine;

public class SwipeHelper : UiEntityBase
{
	/// <summary>
	/// This is the number of update calls between passes: the counter runs from 40 down to 0 before
	/// the next pass starts, so a pass begins every 41 calls.
	/// </summary>
	private const int animDelay = 40;

	public FSpriteEngine m_spriteEngine;

	public FFontEngine m_fontEngine;

	private Vector2 m_pos;

	private float m_scale;

	private int textSpriteId;

	private int m_arrowEntId;

	private int animTimer;

	private int m_headSpriteId;

	private int m_bodySpriteId;

	private int animDir = -1;

	public SwipeHelper(Vector2 pos, FEntityEngine entityEngine, FSpriteEngine spriteEngine, FFontEngine fontEngine)
	{
		this.m_spriteEngine = spriteEngine;
		this.m_entityEngine = entityEngine;
		this.m_fontEngine = fontEngine;
		this.m_scale = 0.6f;
		float physicalScale = this.m_scale * Main.m_globalSizeScale;
		this.m_pos = pos;
		this.m_arrowEntId = this.m_entityEngine.addEntity(EntityType.UiElement, this.m_pos);

		if (this.m_arrowEntId >= 0)
		{
			this.m_entityEngine.initEntityLogic(this.m_arrowEntId, this);
			Vector2 offset = new Vector2(0f, 0f);

			this.m_headSpriteId = this.m_entityEngine.createEntitySprite(this.m_arrowEntId, this.m_spriteEngine, Vector2.zero, FrameData.get(SpriteFrame.SWIPEHELP_ARROW_HEAD));
			this.m_spriteEngine.setSpriteScale(this.m_headSpriteId, 0.5f);

			this.m_bodySpriteId = this.m_entityEngine.createEntitySprite(this.m_arrowEntId, this.m_spriteEngine, new Vector2(-45, 0), FrameData.get(SpriteFrame.SWIPEHELP_ARROW));
			this.m_spriteEngine.setSpriteScale(this.m_bodySpriteId, 0.5f);

			this.m_entityEngine.setEntityPosition(this.m_arrowEntId, this.m_pos + offset);
			this.m_entityEngine.setEntityPhysicalScale(this.m_arrowEntId, physicalScale);
			this.m_entityEngine.setEntityAlpha(this.m_arrowEntId, 0f);
			this.animTimer = 0;
			// With animDir at 1, the first pass runs from -90 to +90 times the global scale around
			// m_pos; each pass then negates it.
			this.animDir = 1;
			this.m_spriteEngine.flipSprite(this.m_headSpriteId, true, false);
			this.m_spriteEngine.flipSprite(this.m_bodySpriteId, true, false);
		}
	}

	public override void update()
	{
		if (this.animTimer <= 0)
		{
			this.m_spriteEngine.flipSprite(this.m_headSpriteId, true, false);
			this.m_spriteEngine.flipSprite(this.m_bodySpriteId, true, false);
			this.m_entityEngine.addEntityTween(this.m_arrowEntId, TweenProperty.position, TweenStyle.linear, this.m_pos + new Vector2(-90f, 0f) * Main.m_globalSizeScale * this.animDir, this.m_pos + new Vector2(90f, 0f) * Main.m_globalSizeScale * this.animDir, 0.25f, 0f);
			// Alpha rises from 0 to 1 over 0.1 s, and a second tween fades it back to 0 starting
			// at 0.15 s, so the arrow has vanished by the time the 0.25 s slide ends.
			this.m_entityEngine.addEntityTween(this.m_arrowEntId, TweenProperty.alpha, TweenStyle.linear, new Vector2(0f, 0f), new Vector2(1f, 0f), 0.1f, 0f);
			this.m_entityEngine.addEntityTween(this.m_arrowEntId, TweenProperty.alpha, TweenStyle.linear, new Vector2(1f, 0f), new Vector2(0f, 0f), 0.1f, 0.15f);
			this.animDir *= -1;
			this.animTimer = animDelay;
		}
		else
		{
			this.animTimer--;
		}
	}

	public override void destroy()
	{
		this.m_entityEngine.removeEntity(this.m_arrowEntId);
	}
}
