/*
 * Builds the top title bar and an optional back button. Both slide in from off-screen when
 * Main.IsStateChanged() is true and are placed directly otherwise. The bar is one entity made of
 * two mirrored halves of a single frame plus a title string. The back button is an owned
 * MenuButton that destroy tears down along with the bar entity.
 */
using UnityEngine;
using System;

public class MenuHeaderBar : UiEntityBase
{
	public bool m_hasBackButton;
	public MenuButton m_backButton;
	public FSpriteEngine m_spriteEngine;
	public FFontEngine m_fontEngine;
	
	public MenuHeaderBar(String title,bool hasBackButton,FEntityEngine entityEngine,FSpriteEngine spriteEngine,FFontEngine fontEngine)
	{
		m_spriteEngine = spriteEngine;
		m_entityEngine = entityEngine;
		m_fontEngine = fontEngine;
		m_hasBackButton = hasBackButton;
		// Stays -1 when there is no title, so destroy skips the entity removal.
		m_entityId = -1;
		float scale = 0.5f * Main.m_globalSizeScale;
		FFrame barFrame = FrameData.get(SpriteFrame.MENU_HEADER_BAR);
		// Starts half a scaled bar height above the top edge and ends 0.28 of it below. Example:
		// bar height 100 and global size scale 1 give scale 0.5, start y = Screen.height/2 + 25,
		// end y = Screen.height/2 - 14.
		Vector2 pos = new Vector2(0,Screen.height*0.5f + barFrame.height*0.5f*scale);
		Vector2 finalPos = new Vector2(0,Screen.height*0.5f - barFrame.height*0.28f*scale);
		// setup title
		if(title!=null)
		{
			m_entityId = m_entityEngine.addEntity(EntityType.UiElement,pos);
			if(m_entityId>=0)
			{
				int leftBarImageId = m_entityEngine.createEntitySprite(m_entityId,m_spriteEngine,new Vector2(-barFrame.width*0.5f,0),barFrame);
				// Set after the left half is created, so the same frame object draws the right
				// half mirrored.
				barFrame.flipX = true;
				int rightBarImageId = m_entityEngine.createEntitySprite(m_entityId,m_spriteEngine,new Vector2(barFrame.width*0.5f,0),barFrame);
				
				m_spriteEngine.setSpriteOrder(leftBarImageId,100,false);
				m_spriteEngine.setSpriteOrder(rightBarImageId,100,false);
				
				// Title sits 16 units below the bar centre, before physical scale.
				int spriteAnchorId = m_fontEngine.createString(title,pos +new Vector2(0,-16),1.4f,FAlign.CENTER,FAlign.CENTER);
				m_entityEngine.addEntitySprite(m_entityId,spriteAnchorId,m_fontEngine.m_spriteEngine);
				m_fontEngine.setStringColor(spriteAnchorId,Colors.menuGreenText);
				
				
				m_entityEngine.setEntityPhysicalScale(m_entityId,scale);
				
				// animate in
				if(Main.IsStateChanged())
				{
					m_entityEngine.addEntityTween(m_entityId,TweenProperty.position,TweenStyle.ease_in_out_back,pos,finalPos,0.25f,0.2f);				
				}
				else
				{
					m_entityEngine.setEntityPosition(m_entityId,finalPos);
				}
			}
		}
		
		// back button
		if(m_hasBackButton)
		{
			FFrame backFrame = FrameData.get(SpriteFrame.MENU_BACK);
			float backYPos = finalPos.y + -8 * scale;
			// Starts fully past the left edge and ends with its centre 0.4 scaled widths inside
			// it, at the bar's final height less 8 scaled units.
			Vector2 backButtonPos = new Vector2(-Screen.width*0.5f - backFrame.width*0.5f*scale ,backYPos);
			Vector2 backButtonFinalPos = new Vector2(-Screen.width*0.5f + backFrame.width*0.4f*scale ,backYPos);
			m_backButton = new MenuButton(backFrame,backButtonPos,0.5f,m_entityEngine,m_spriteEngine,FAlign.CENTER,FAlign.CENTER,false);
			m_backButton.setPressedFrame(FrameData.get(SpriteFrame.MENU_BACK_PRESSED));
			m_backButton.setOrder(100);
			int symbolId = m_backButton.addImage(FrameData.get(SpriteFrame.SYMBOL_BACK),Vector2.zero);
			m_spriteEngine.setSpriteOrder(symbolId,200,false);
			// Enlarges the back button's touch rect to 1.5 times its size.
			m_backButton.scaleTouchAreaBy(1.5f);
			m_backButton.SoundId = HSound.PANEL_MOVE;
			
			if(Main.IsStateChanged())
			{
				m_backButton.m_entityEngine.addEntityTween(m_backButton.m_entityId,TweenProperty.position,TweenStyle.ease_in_out_back,backButtonPos,backButtonFinalPos,0.25f,0.2f);
			}
			else
			{
				m_backButton.m_entityEngine.setEntityPosition(m_backButton.m_entityId,backButtonFinalPos);
			}
		}
		// Plays even when neither a title nor a back button was created.
		Main.m_soundEngine.playSound(AudioStorage.get(HSound.PANEL_MOVE),1f,false);
		
	}
	
	public override void destroy()
	{
		if(m_entityId>=0)
		{
			m_entityEngine.removeEntity(m_entityId);	
		}
		if(m_hasBackButton)
		{
			m_backButton.destroy();
		}
	}
}
