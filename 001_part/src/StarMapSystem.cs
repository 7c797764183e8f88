/*
 * Builds one entry of the star map: a touchable UI entity showing a solar system's icon, its name,
 * and either the player's won-star tally or the stars still required, with lock sprites when the
 * entry is locked. The constructor does all of the building once, scaling every position by the
 * global size scale; after that the object only tracks touches. handleTouch turns engine touch
 * events into isDown and a short-lived wasReleased click flag, and update clears that flag on each
 * call. releaseTouch lets a caller cancel a press in progress, and setPosition moves the whole
 * entry while keeping the offset given at construction.
 */
using System;
using UnityEngine;

public class StarMapSystem : UiEntityBase
{
	private FSpriteEngine m_spriteEngine;

	private FSpriteEngine m_iconSpriteEngine;

	private FFontEngine m_planetNameFontEngine;

	private FFontEngine m_starsFontEngine;

	/// <summary>
	/// Added to every position passed to setPosition, and used as the base point for the icon, name
	/// and star text placed in the constructor.
	/// </summary>
	public Vector2 m_offset;

	public bool isDown;

	/// <summary>
	/// Click flag set by handleTouch; see update for how long it stays set.
	/// </summary>
	public bool wasReleased;

	private bool m_isLocked;

	/// <summary>
	/// True only for id 12, which has no SolarSystem entry, so m_system stays null and is read only
	/// when this is false.
	/// </summary>
	private bool m_isLastWorld;

	private SolarSystem m_system;

	private int m_bgSpriteId;

	/// <summary>
	/// Half the global size scale; it multiplies the touch area and the name, text and star
	/// offsets.
	/// </summary>
	private float m_scale;

	public bool IsLocked
	{
		get { return this.m_isLocked; }
	}

	public StarMapSystem(int id, Vector2 offset, FEntityEngine entityEngine, FSpriteEngine spriteEngine, FSpriteEngine iconSpriteEngine, FFontEngine fontEngine)
	{
		this.m_spriteEngine = spriteEngine;
		this.m_iconSpriteEngine = iconSpriteEngine;
		this.m_entityEngine = entityEngine;
		this.m_planetNameFontEngine = fontEngine;
		this.m_starsFontEngine = Main.m_menuScene.m_fontEngineSmall;
		this.m_offset = offset;
		this.m_scale = Main.m_globalSizeScale * 0.5f;
		Vector2 touchArea = new Vector2(170f, 220f);

		// Any id other than 12 must be a valid index into SolarSystems.systems.
		if (id == 12)
		{
			this.m_isLocked = true;
			this.m_isLastWorld = true;
		}
		else
		{
			this.m_system = SolarSystems.systems[id];
			// Demo mode unlocks every system; otherwise a system needing 30 stars, for example,
			// stays locked while the player has 25.
			this.m_isLocked = !Main.IsDemoModeEnabled() && (Options.stat_starCount < this.m_system.neededStarCount);
			this.m_isLastWorld = false;
		}

		this.m_entityId = this.m_entityEngine.addEntity(EntityType.UiElement, offset);

		// A negative id means the engine made no entity; then nothing else is built and the entry
		// has no sprites.
		if (this.m_entityId >= 0)
		{
			this.m_entityEngine.initEntityLogic(this.m_entityId, this);

			// The background uses the EMPTY frame at (-75, 0) from the entity, and it is tinted
			// black when the entry is locked.
			this.m_bgSpriteId = this.m_entityEngine.createEntitySprite(this.m_entityId, this.m_iconSpriteEngine, new Vector2(-75f, 0f), FrameData.@get(SpriteFrame.EMPTY));
			this.m_iconSpriteEngine.setSpriteOrder(this.m_bgSpriteId, -130f, false);

			if (this.m_isLocked)
			{
				this.m_iconSpriteEngine.setSpriteColor(this.m_bgSpriteId, Color.black, false);
			}

			int iconSpriteId;

			if (this.m_isLastWorld)
			{
				// The icon is added at an absolute position 80 units right of the offset and then
				// made a child of the background sprite.
				iconSpriteId = this.m_iconSpriteEngine.addSprite(new Vector2(80f, 0f) + offset, FrameData.@get(SpriteFrame.SOLAR_SYSTEM_ICON_13));
			}
			else if (id == 10)
			{
				// The icon frame is picked by offsetting the SpriteFrame enum by the id, so icons
				// must stay in id order from SOLAR_SYSTEM_ICON_1; this branch and the default one
				// use the same frame.
				iconSpriteId = this.m_iconSpriteEngine.addSprite(new Vector2(80f, 0f) + offset, FrameData.@get((SpriteFrame)((int)SpriteFrame.SOLAR_SYSTEM_ICON_1 + id)));
			}
			else
			{
				iconSpriteId = this.m_iconSpriteEngine.addSprite(new Vector2(80f, 0f) + offset, FrameData.@get((SpriteFrame)((int)SpriteFrame.SOLAR_SYSTEM_ICON_1 + id)));
			}

			this.m_iconSpriteEngine.setSpriteOrder(iconSpriteId, -100f, false);
			this.m_iconSpriteEngine.addChildToSprite(this.m_bgSpriteId, iconSpriteId);
			this.m_iconSpriteEngine.setSpriteScale(this.m_bgSpriteId, this.m_scale);

			if (!this.m_isLastWorld)
			{
				// The name is placed at y = (20 - 220) * m_scale, which is -200 times m_scale from
				// the offset.
				int planetNameId = this.m_planetNameFontEngine.createDropShadowString(this.m_system.name.ToUpper(), offset + new Vector2(0f, -touchArea.y + 20f) * this.m_scale, 1f * Main.m_globalSizeScale / 2f, Colors.solarSystemName, FAlign.CENTER, FAlign.CENTER);
				this.m_entityEngine.addEntitySprite(this.m_entityId, planetNameId, this.m_planetNameFontEngine.m_spriteEngine, false);

				if (!this.m_isLocked)
				{
					int wonStars = 0;
					// PlayerPrefs.GetInt yields 0 for keys never saved, so unplayed missions add
					// nothing; keys use id + 1 and indices 0 to maxStars - 1. With missionCount 5
					// and MaxWonStarsPerMission 3, maxStars is 15 and the label reads "wonStars /
					// 15".
					int maxStars = this.m_system.missionCount * Missions.MaxWonStarsPerMission;

					for (int i = 0; i < maxStars; i++)
					{
						wonStars += PlayerPrefs.GetInt(Missions.getMissionIdString(id + 1, i));
					}

					string text = wonStars + " / " + maxStars;
					int textId = this.m_starsFontEngine.createString(text, offset + new Vector2(15f, -touchArea.y - 25f) * this.m_scale, 0.7f * Main.m_globalSizeScale / 2f, FAlign.CENTER, FAlign.CENTER);
					this.m_entityEngine.addEntitySprite(this.m_entityId, textId, this.m_starsFontEngine.m_spriteEngine, true);
					this.m_starsFontEngine.setStringColor(textId, Colors.solarSystemStars);

					// The star sits left of the centred text, half the string width plus 10 units
					// to the left, at y -240 against the text's -245, all times m_scale.
					int starSpriteId = this.m_entityEngine.createEntitySprite(this.m_entityId, Main.m_menuScene.m_uiSpriteEngine3, new Vector2(-this.m_starsFontEngine.getStringWidth(text, 0.7f) / 2f - 10f, -touchArea.y - 20f) * this.m_scale, FrameData.@get(SpriteFrame.STAR_BIG));
					Main.m_menuScene.m_uiSpriteEngine3.setSpriteScale(starSpriteId, 0.5f * Main.m_globalSizeScale / 2f);
				}
				else
				{
					// A locked entry shows the needed count followed by the localised REQUIRED
					// string in place of a tally.
					string text = this.m_system.neededStarCount + " " + Strings.get(StringID.REQUIRED);
					int textId = this.m_starsFontEngine.createString(text, offset + new Vector2(15f, -touchArea.y - 25f) * this.m_scale, 0.7f * Main.m_globalSizeScale / 2f, FAlign.CENTER, FAlign.CENTER);

					this.m_entityEngine.addEntitySprite(this.m_entityId, textId, this.m_starsFontEngine.m_spriteEngine, true);
					this.m_starsFontEngine.setStringColor(textId, Colors.solarSystemStars);

					int starSpriteId = this.m_entityEngine.createEntitySprite(this.m_entityId, Main.m_menuScene.m_uiSpriteEngine3, new Vector2(-this.m_starsFontEngine.getStringWidth(text, 0.7f) / 2f - 10f, -touchArea.y - 20f) * this.m_scale, FrameData.@get(SpriteFrame.STAR_BIG));
					Main.m_menuScene.m_uiSpriteEngine3.setSpriteScale(starSpriteId, 0.5f * Main.m_globalSizeScale / 2f);

					// Lock halves: the front at (0, -20) with order 100 and the back at (0, 20)
					// with order 50, both scaled 0.7 times half the global scale, compared with
					// order -100 for the icon and -130 for the background.
					Vector2 lockOffset = new Vector2(0f, -20f);

					int frontLockId = this.m_entityEngine.createEntitySprite(this.m_entityId, this.m_spriteEngine, (lockOffset) * Main.m_globalSizeScale * 0.5f, FrameData.@get(SpriteFrame.SOLAR_SYSTEM_LOCK_FRONT));
					this.m_spriteEngine.setSpriteScale(frontLockId, 0.7f * Main.m_globalSizeScale * 0.5f);
					this.m_spriteEngine.setSpriteOrder(frontLockId, 100f, false);
					this.m_entityEngine.addEntitySprite(this.m_entityId, frontLockId, this.m_spriteEngine, true);

					int backLockId = this.m_entityEngine.createEntitySprite(this.m_entityId, this.m_spriteEngine, (lockOffset + new Vector2(0f, 40f)) * Main.m_globalSizeScale * 0.5f, FrameData.@get(SpriteFrame.SOLAR_SYSTEM_LOCK_BACK));
					this.m_spriteEngine.setSpriteScale(backLockId, 0.7f * Main.m_globalSizeScale * 0.5f);
					this.m_spriteEngine.setSpriteOrder(backLockId, 50f, false);
					this.m_entityEngine.addEntitySprite(this.m_entityId, backLockId, this.m_spriteEngine, true);
				}
			}
			else
			{
				// The final entry shows only a wrapped SOLAR_SYSTEM_NEXT text box, 130 units times
				// the global scale wide, moved to (-5, 15) times half the global scale.
				int textId = Main.m_fontEngineSmall.createTextBox(Strings.get(StringID.SOLAR_SYSTEM_NEXT), Vector2.zero, 0.5f * Main.m_globalSizeScale, FAlign.CENTER, FAlign.CENTER, 130f * Main.m_globalSizeScale, false);
				this.m_entityEngine.addEntitySprite(this.m_entityId, textId, Main.m_fontEngineSmall.m_spriteEngine, true);
				Main.m_fontEngineSmall.m_spriteEngine.setSpritePosition(textId, new Vector2(-5f, 15f) * Main.m_globalSizeScale * 0.5f, true);
			}

			this.m_entityEngine.setEntityOrder(this.m_entityId, -30f);
			// The touch rectangle is the 170 by 220 area times m_scale; at a global scale of 2 it
			// stays 170 by 220.
			this.m_entityEngine.setEntityTouchRect(this.m_entityId, touchArea * m_scale, true);
		}
	}

	public void setPosition(Vector2 pos)
	{
		// The entity lands at pos + m_offset; for example, pos (-300, 0) with offset (500, 100)
		// gives (200, 100).
		this.m_entityEngine.setEntityPosition(this.m_entityId, pos + this.m_offset);
	}

	public override void update()
	{
		// Clearing here means wasReleased stays true only from the releasing touch event until the
		// next update call, so readers must check it in that span.
		this.wasReleased = false;
	}

	public override void destroy()
	{
		this.m_entityEngine.removeEntity(this.m_entityId);
	}

	public void releaseTouch()
	{
		// Sends releaseOutside as if the touch had started inside, which clears isDown and
		// wasReleased, then wipes the entity's stored contact so that finger is no longer tied to
		// it.
		this.handleTouch(TouchEventType.releaseOutside, true, -1);
		this.m_entityEngine.m_entities[this.m_entityId].touchData.contactStartedInside = false;
		this.m_entityEngine.m_entities[this.m_entityId].touchData.fingerId = -1;
	}

	public override void handleTouch(TouchEventType eventType, bool touchStartedFromInside, int touchId)
	{
		// Touches that began outside the entry are ignored entirely.
		if (touchStartedFromInside)
		{
			switch (eventType)
			{
				case TouchEventType.press:
				case TouchEventType.rollIn:
					this.isDown = true;
					break;
				// A rollOut only cancels the press; a release while isDown is the only event that
				// counts as a click, and it also stores the current time in
				// Main.BACK_KEY_WAIT_TIME.
				case TouchEventType.release:
				case TouchEventType.rollOut:
					if (this.isDown)
					{
						this.isDown = false;

						if (eventType == TouchEventType.release)
						{
							this.wasReleased = true;
							Main.BACK_KEY_WAIT_TIME = DateTime.Now;
						}
					}
					break;
				case TouchEventType.releaseOutside:
					if (this.isDown)
					{
						this.isDown = false;
					}
					this.wasReleased = false;
					break;
			}
		}
	}
}
