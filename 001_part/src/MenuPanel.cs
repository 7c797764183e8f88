/*
 * Builds a vertical menu panel on one entity from a header, a row count of repeated tiles and a
 * footer, then hosts up to MAX_BUTTONS buttons placed relative to it. Each button is its own
 * entity, so the panel records each button's offset. animateIn uses those offsets to tween the
 * panel and its buttons together from 300 scaled units to the left. destroy removes the panel
 * entity and destroys each button.
 */
using UnityEngine;
using System;

public class MenuPanel : UiEntityBase
{
	/// <summary>
	/// Size of both the button array and the offset array.
	/// </summary>
	private const int MAX_BUTTONS = 6;
	public Vector2 m_pos;
	public float m_scale;
	public FSpriteEngine m_spriteEngine;
	public FFontEngine m_fontEngine;
	public int m_buttonCount;
	public MenuButton[] m_buttons = new MenuButton[MAX_BUTTONS];
	public Vector2[] m_buttonOffset = new Vector2[MAX_BUTTONS];
	
	public MenuPanel(Vector2 pos,int rows,FEntityEngine entityEngine,FSpriteEngine spriteEngine,FFontEngine fontEngine)
	{
		m_spriteEngine = spriteEngine;
		m_entityEngine = entityEngine;
		m_fontEngine = fontEngine;
		m_scale = 0.5f;
		float scale = m_scale * Main.m_globalSizeScale;
		
		// Calculate panel height
		FFrame headerFrame = FrameData.get(SpriteFrame.MENU_PANEL_HEADER);
		FFrame tileFrame = FrameData.get(SpriteFrame.MENU_PANEL_TILE);
		FFrame footerFrame = FrameData.get(SpriteFrame.MENU_PANEL_FOOTER);
		float panelHeight = tileFrame.height * rows;
		// Raises the entity by half the scaled tile stack. Example: 3 rows of 80-high tiles at
		// scale 0.5 raise it by 240*0.5*0.5 = 60. The first tile sits at the entity origin.
		m_pos = pos + new Vector2(0,panelHeight*0.5f*scale);
		
		m_entityId = m_entityEngine.addEntity(EntityType.UiElement,m_pos);
		if(m_entityId>=0)
		{
			m_entityEngine.initEntityLogic(m_entityId,this);
			
			// create header
			m_entityEngine.createEntitySprite(m_entityId,m_spriteEngine,new Vector2(0,tileFrame.height*0.5f+headerFrame.height*0.5f),headerFrame);
			
			// create tiles
			for (int i = 0;i<rows;i++)
			{
				// Tiles stack downward from the origin; the header above sits flush on tile 0.
				m_entityEngine.createEntitySprite(m_entityId,m_spriteEngine,new Vector2(0,-i*tileFrame.height),tileFrame);			
			}	
			
			// create footer
			m_entityEngine.createEntitySprite(m_entityId,m_spriteEngine,new Vector2(0,-(rows-1)*tileFrame.height-tileFrame.height*0.5f-footerFrame.height*0.5f),footerFrame);		
			
			// Sprite offsets above are in frame units, and this physical scale shrinks them with
			// the sprites.
			m_entityEngine.setEntityPhysicalScale(m_entityId,scale);		
					
		}
		m_buttonCount = 0;
	}
	
	public MenuButton addBasicButton(String text, Vector2 pos,float scale,float textScale,float buttonYScale,bool useBadge,int badgeNumber)
	{		
		return addBasicButton(text,pos,scale,textScale,buttonYScale,useBadge,badgeNumber,Colors.menuButtonBg,Colors.menuGreenTextDark,Colors.menuGreenTextDarkPressed);
	}
	
	public MenuButton addBasicButton(String text, Vector2 pos,float scale,float textScale,float buttonYScale,bool useBadge,int badgeNumber,Color bgColor,Color textColor,Color textPressedColor)
	{
		// Offset is relative to m_pos and kept for animateIn; the button's scale is the panel's
		// 0.5 times scale.
		m_buttonOffset[m_buttonCount] = pos;
		m_buttons[m_buttonCount] = new MenuButton(FrameData.get(SpriteFrame.MENU_BASIC_BUTTON_CONTENT),m_pos + pos,m_scale * scale,m_entityEngine,m_spriteEngine,FAlign.CENTER,FAlign.CENTER,false);
		// Pressed background is halfway between bgColor and 0.6 grey; white becomes 0.8 grey.
		m_buttons[m_buttonCount].setColors(bgColor,Color.Lerp(bgColor,new Color(0.6f,0.6f,0.6f,1),0.5f),textColor,textPressedColor);
		int textSprite = m_buttons[m_buttonCount].addText(text,new Vector2(0,-5),textScale*Main.m_globalSizeScale,m_fontEngine);
		m_fontEngine.setStringColor(textSprite,textColor);
		m_buttons[m_buttonCount].setOrder(100);
		m_buttons[m_buttonCount].scaleTouchAreaBy(1.5f);
		// Added after setOrder, so the background can sit at order 90, below the content at 100.
		int bgImageId = m_buttons[m_buttonCount].addImage(FrameData.get(SpriteFrame.MENU_BASIC_BUTTON_BG),Vector2.zero);
		m_spriteEngine.setSpriteOrder(bgImageId,90,false);
		
		if(useBadge)
		{
			FFrame buttonFrame = FrameData.get(SpriteFrame.MENU_BASIC_BUTTON_BG);
			Vector2 badgeOffset = new Vector2(buttonFrame.width*0.5f-25,buttonFrame.height*0.5f-25)*Main.m_globalSizeScale;
			int badgeImageId = m_buttons[m_buttonCount].addImage(badgeNumber>0?FrameData.get(SpriteFrame.MENU_BADGE_ON):FrameData.get(SpriteFrame.MENU_BADGE_OFF),badgeOffset);
			// Divided by scale to cancel the button's own scale; scale 2 gives 0.65 times the
			// global size scale.
			m_buttons[m_buttonCount].m_spriteEngine.setSpriteScale(badgeImageId,1.3f * Main.m_globalSizeScale/scale);
			m_buttons[m_buttonCount].m_spriteEngine.setSpriteOrder(badgeImageId,200,false);
			
			if(badgeNumber>0)
			{
				// Shows one digit, so counts above 9 show 9. Because addText keeps only the latest
				// text id, this digit replaces the label as the text the button recolours.
				badgeNumber = ToolBox.limitBetween(badgeNumber,0,9);
				m_buttons[m_buttonCount].addText(badgeNumber.ToString(),badgeOffset+new Vector2(-1,3),0.6f * Main.m_globalSizeScale/scale,m_fontEngine);
			}
		}			
		
		// Stretches only the height of the background and the content sprite.
		m_spriteEngine.scaleSpriteDimensions(bgImageId,new Vector2(1,buttonYScale));
		m_spriteEngine.scaleSpriteDimensions(m_buttons[m_buttonCount].spriteId,new Vector2(1,buttonYScale));
		m_buttonCount++;
		return m_buttons[m_buttonCount-1];
	}
	
	public override void update()
	{
	}
	
	public void animateIn()
	{
		float animTime = 0.125f;
		// Buttons are not moved first, so each tween starts at its recorded offset from this
		// point.
		Vector2 animStartPos = m_pos + new Vector2(-300,0) * Main.m_globalSizeScale;
		Vector2 animEndPos = m_pos;
		m_entityEngine.addEntityTween(m_entityId,TweenProperty.position,TweenStyle.out_quad,animStartPos,animEndPos,animTime,0);
		
		for (int i = 0;i< m_buttonCount;i++)
		{
			m_entityEngine.addEntityTween(m_buttons[i].m_entityId,TweenProperty.position,TweenStyle.out_quad,animStartPos+m_buttonOffset[i],animEndPos+m_buttonOffset[i],animTime,0);
		}
	}
	
	public override void destroy()
	{
		// Destroys only the first m_buttonCount slots and clears them.
		m_entityEngine.removeEntity(m_entityId);
		for (int i = 0;i< m_buttonCount;i++)
		{
			m_buttons[i].destroy();
			m_buttons[i] = null;
		}
	}
}
