/*
 * Groups up to six title-screen buttons with an optional top sprite so they can be shown, hidden
 * and destroyed together. The submenu's own entity at m_pos holds only the top sprite; each button
 * is a separate MenuButton placed at m_pos plus its offset. The nested button class can lay an
 * off-state image over its button and stack tiled background sprites beneath it, recording the
 * stacked height in RealHeight.
 */
using UnityEngine;

public class TitleScreenSubmenu : UiEntityBase
{
	private const int MAX_BUTTONS = 6;

	private FSpriteEngine m_spriteEngine;

	private FSpriteEngine m_backgroundSpriteEngine;

	private Vector2 m_pos;

	private bool m_isVisible;

	private int m_buttonCount;

	private int m_topId;

	private TitleScreenSubmenu.TitleScreenSubmenuButton[] m_buttons = new TitleScreenSubmenu.TitleScreenSubmenuButton[MAX_BUTTONS];

	public bool IsVisible
	{
		get
		{
			return this.m_isVisible;
		}
	}

	public TitleScreenSubmenu(FEntityEngine entityEngine, FSpriteEngine spriteEngine, FSpriteEngine backgroundSpriteEngine, Vector2 pos)
	{
		this.m_entityEngine = entityEngine;
		this.m_spriteEngine = spriteEngine;
		this.m_backgroundSpriteEngine = backgroundSpriteEngine;
		this.m_pos = pos;
		this.m_isVisible = true;
		this.m_topId = -1;
		this.m_entityId = this.m_entityEngine.addEntity(EntityType.UiElement, this.m_pos);

		if (this.m_entityId >= 0)
		{
			this.m_entityEngine.initEntityLogic(this.m_entityId, this);
		}
	}

	/// <summary>
	/// Buttons fill the array in call order; a seventh call indexes past MAX_BUTTONS and throws.
	/// </summary>
	public TitleScreenSubmenu.TitleScreenSubmenuButton addButton(FFrame frame, Vector2 offset)
	{
		this.m_buttons[this.m_buttonCount] = new TitleScreenSubmenu.TitleScreenSubmenuButton(this.m_pos + offset, frame, this.m_entityEngine, this.m_spriteEngine);
		this.m_buttonCount++;
		return this.m_buttons[this.m_buttonCount - 1];
	}

	public void setVisibility(bool show)
	{
		for (int i = 0; i < this.m_buttonCount; i++)
		{
			this.m_buttons[i].m_button.setVisibility(show);
		}

		// m_topId stays -1 until addTop creates a sprite, so a menu without a top only toggles its
		// buttons.
		if (this.m_topId != -1)
		{
			this.m_backgroundSpriteEngine.setSpriteVisibility(this.m_topId, show, false);
		}

		this.m_isVisible = show;
	}

	public void addTop(FFrame topFrame, Vector2 vOffset)
	{
		// Raises the sprite by half the frame height times half the global scale, which matches
		// the sprite's own scale; for example, height 200 at global scale 2 lifts it 200 units.
		int topSpriteId = this.m_entityEngine.createEntitySprite(this.m_entityId, this.m_backgroundSpriteEngine, vOffset + new Vector2(0f, topFrame.height * 0.5f * Main.m_globalSizeScale * 0.5f), topFrame);

		if (topSpriteId >= 0)
		{
			this.m_backgroundSpriteEngine.setSpriteScale(topSpriteId, Main.m_globalSizeScale / 2f);
			this.m_topId = topSpriteId;
			this.m_backgroundSpriteEngine.setSpriteOrder(topSpriteId, -1f, true);
		}
	}

	public override void destroy()
	{
		this.m_entityEngine.removeEntity(this.m_entityId);

		for (int i = 0; i < this.m_buttonCount; i++)
		{
			this.m_buttons[i].destroy();
			this.m_buttons[i] = null;
		}
	}

	public class TitleScreenSubmenuButton : UiEntityBase
	{
		public MenuButton m_button;

		private float m_realHeight;

		private int offImageId;

		public float RealHeight
		{
			get
			{
				return this.m_realHeight;
			}
		}

		public TitleScreenSubmenuButton(Vector2 offset, FFrame buttonFrame, FEntityEngine entityEngine, FSpriteEngine spriteEngine)
		{
			this.m_button = new MenuButton(buttonFrame, offset, 0.5f, entityEngine, spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
			this.m_button.scaleSpriteOnly = true;
			this.offImageId = -1;
			// Holds the unscaled frame height until addBackground replaces it with the scaled
			// height of the stacked tiles.
			this.m_realHeight = this.m_button.activeFrame.height;
		}

		public void setState(bool on, FFrame offFrame, Vector2 offset)
		{
			if (!on)
			{
				// The off image is added only once and drawn at order 100; switching the state on
				// removes it, and repeated calls in the same state change nothing.
				if (this.offImageId < 0)
				{
					this.offImageId = this.m_button.addImage(offFrame, offset);
					this.m_button.m_spriteEngine.setSpriteOrder(this.offImageId, 100f, false);
				}
			}
			else if (this.offImageId >= 0)
			{
				this.m_button.m_spriteEngine.removeSprite(this.offImageId);
				this.offImageId = -1;
			}
		}

		public void addBackground(FFrame bgFrame, FSpriteEngine spriteEngine, float bottomPadding = 0f, float topPadding = 0f)
		{
			int topTiles = 0;
			int middleTiles = 0;
			int bottomTiles = 0;
			float topHeight = 0f;
			float bottomHeight = 0f;
			float middleHeight = 0f;
			// Each section grows one tile at a time, a tile being bgFrame.height times half the
			// global scale, until it reaches its target, so every height is rounded up to whole
			// tiles. bgFrame.height must be positive or these loops never end.
			for (; middleHeight < this.m_button.activeFrame.height * Main.m_globalSizeScale / 2f; middleHeight += bgFrame.height * Main.m_globalSizeScale / 2f)
			{
				middleTiles++;
			}
			for (; topHeight < topPadding * Main.m_globalSizeScale / 2f; topHeight += bgFrame.height * Main.m_globalSizeScale / 2f)
			{
				topTiles++;
			}
			for (; bottomHeight < bottomPadding * Main.m_globalSizeScale / 2f; bottomHeight += bgFrame.height * Main.m_globalSizeScale / 2f)
			{
				bottomTiles++;
			}
			int tileCount = topTiles + bottomTiles + middleTiles;
			m_realHeight = bottomHeight + topHeight + middleHeight;
			m_button.setPosition(m_button.finalPosition + (middleHeight / 2f + bottomHeight) * Vector2.up);
			// Example at global scale 2, tile height 20, button height 50, top padding 10 and no
			// bottom padding: middle is 60 (3 tiles), top is 20 (1 tile) and RealHeight is 80. The
			// button moves up 30, yPos starts at (30 + 20) / 0.5 - 20 = 80, and the four tiles sit
			// at 80, 40, 0 and -40.
			float yPos = (middleHeight / 2f + topHeight) / 0.5f - bgFrame.height / 2f * Main.m_globalSizeScale;

			for (int i = 0; i < tileCount; i++)
			{
				int tileSpriteId = this.m_button.entityEngine.createEntitySprite(this.m_button.entityId, spriteEngine, new Vector2(0f, yPos), bgFrame);

				if (tileSpriteId >= 0)
				{
					spriteEngine.setSpriteScale(tileSpriteId, Main.m_globalSizeScale);
					spriteEngine.setSpriteOrder(tileSpriteId, -1f, true);
				}

				yPos -= bgFrame.height * Main.m_globalSizeScale;
			}
		}

		public override void destroy()
		{
			this.m_button.destroy();
		}
	}
}
