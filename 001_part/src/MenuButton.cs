/*
 * Wraps one UI entity as a tappable button. The constructor registers an entity, attaches its main
 * sprite, sets the touch rectangle and physical scale, and registers itself as the entity's logic
 * object. Pressed feedback uses one of four styles, checked in a fixed priority: pressed frame,
 * colour swap, sprite-only elastic scale, or whole-entity elastic scale. handleTouch sets isDown,
 * wasPressed and wasReleased, and update clears wasPressed and wasReleased at its start, so
 * callers read these flags between touch handling and the next update. Blink reuses the same four
 * styles on a sine-driven timer.
 */
using UnityEngine;
using System;

public class MenuButton:UiEntityBase
{
	// options
	public FSpriteEngine m_spriteEngine;
	/// <summary>
	/// True after a release event on an active button, or while isReleaseIfTouchOutside is set and
	/// FTouchManager.outside is true; reset by every update call.
	/// </summary>
	public bool wasReleased;
	public bool wasPressed;
	public bool isReleaseIfTouchOutside;
	/// <summary>
	/// Set on press or rollIn; cleared by release, rollOut, releaseOutside, any touch while
	/// inactive, and setActive(false).
	/// </summary>
	public bool isDown;	
	public bool isVisible;
	public bool isFlipped;
	/// <summary>
	/// Finger recorded from FTouchManager on the last press or rollIn.
	/// </summary>
	public int fingerId;
	/// <summary>
	/// Main sprite from the constructor; frame, colour and sprite-only scale feedback all act on
	/// it.
	/// </summary>
	public int spriteId;
	public bool scaleSpriteOnly;
	public bool active;
	/// <summary>
	/// Position as passed in, before the alignment shift; scaleTouchAreaBy realigns from it.
	/// </summary>
	public Vector2 originalPosition;
	/// <summary>
	/// Entity centre after the alignment shift; setOffset adds its offset to this value.
	/// </summary>
	public Vector2 finalPosition;
	/// <summary>
	/// Frame size times Main.m_globalSizeScale, without the button's own scale, which is applied
	/// separately as physical scale.
	/// </summary>
	public Vector2 touchSize;
	public FAlign m_xAlign;
	public FAlign m_yAlign;
	public float m_scale;
	/// <summary>
	/// Visual scale saved by setVisibility(false) and restored by setVisibility(true).
	/// </summary>
	private float m_hiddenVisualScale;
	/// <summary>
	/// When true, which is the default, handleTouch ignores touches that began outside the button.
	/// </summary>
	public bool touchNeedsToStartInside;
	public bool usePressedFrame;
	public bool useInactiveFrame;
	public bool disableSound;
	public FFrame pressedFrame;
	public FFrame activeFrame;
	public FFrame inactiveFrame;
	public bool useColors;
	public Color basicColor;
	public Color pressedColor;
	public Color textBasicColor;
	public Color textPressedColor;
	private bool m_blink;
	private float m_blinkSpeed = 5f;
	/// <summary>
	/// Remembers that the current blink cycle is in its pressed half, so the scale tweens start
	/// only once per cycle.
	/// </summary>
	private bool m_blinkUp;
	/// <summary>
	/// Negative means no text; every text colour change checks this first.
	/// </summary>
	public int textSpriteId;
	public FFontEngine m_fontEngine;
	private HSound m_soundId = HSound.BUTTON;
	
	/// <summary>
	/// Alignment defaults to centre and the frame to unflipped.
	/// </summary>
	public MenuButton(FFrame frame,Vector2 position,float scale,FEntityEngine entityEngine,FSpriteEngine spriteEngine,FAlign xAlign = FAlign.CENTER,FAlign yAlign = FAlign.CENTER,bool flipped = false){
		initImageButton(frame,position,scale,entityEngine,spriteEngine,xAlign,yAlign,flipped);
	}
	
	/// <summary>
	/// Sound played on release, unless disableSound is set or the button is hidden.
	/// </summary>
	public HSound SoundId
	{
		set
		{
			m_soundId = value;
		}
	}
	
	// blinks a text color and a sprite
	public void Blink(bool p_blink)
	{
		// Starting a blink only sets the flag and update animates it; stopping one restores the
		// resting look of whichever feedback style is in use.
		m_blink = p_blink;
		if(m_blink==false)
		{
			// Only x is read, as the uniform visual scale 1.
			Vector3 normalScale = new Vector3(1,0,0);
			if(usePressedFrame)
			{
				setFrame(activeFrame,isFlipped);
			}
			else
			if(useColors)
			{
				m_spriteEngine.setSpriteColor(spriteId,basicColor);
				if(textSpriteId>=0)
				{
					m_fontEngine.setStringColor(textSpriteId,textBasicColor);
				}
			}
			else
			if(scaleSpriteOnly)
			{
				m_spriteEngine.removeTweens(spriteId);
				m_spriteEngine.setSpriteScale(spriteId,Main.m_globalSizeScale);
			}
			else
			{
				m_entityEngine.removeEntityTweens(m_entityId);
				m_entityEngine.setEntityVisualScale(m_entityId,normalScale.x);
			}
		}
	}
	
	/// <summary>
	/// Shifts the given point by half the scaled touch size so the button's edge sits at it.
	/// Example: frame width 100, global size scale 1, scale 0.5 and LEFT give x + 100*0.5*0.5 = x +
	/// 25.
	/// </summary>
	private void initImageButton(FFrame frame,Vector2 position,float scale,FEntityEngine entityEngine,FSpriteEngine spriteEngine,FAlign xAlign,FAlign yAlign,bool flipped)
	{
		m_spriteEngine = spriteEngine;
		m_entityEngine = entityEngine;
		m_xAlign = xAlign;
		m_yAlign = yAlign;
		m_scale = scale;
		// No text yet, so the colour paths skip text.
		textSpriteId = -1;
		touchSize = new Vector2(frame.width,frame.height)*Main.m_globalSizeScale;
		activeFrame = frame;
		
		if(flipped)
		{
			// Sets flipX on the passed frame object itself.
			frame.flipX = true;
			isFlipped = true;
		}
		
		// handle alignment
		originalPosition = position;
		if(xAlign == FAlign.LEFT)
		{
			position.x = position.x + (touchSize.x*0.5f*scale);
		}
		else if(xAlign == FAlign.RIGHT)
		{
			position.x = position.x - (touchSize.x*0.5f*scale);
		}
		if(yAlign == FAlign.TOP)
		{
			position.y = position.y - (touchSize.y*0.5f*scale);
		}
		else if (yAlign == FAlign.BOTTOM)
		{
			position.y = position.y + (touchSize.y*0.5f*scale);
		}
		finalPosition = position;
		
		m_entityId = m_entityEngine.addEntity(EntityType.UiElement,position);
		// A negative id means the entity was not created; no sprite or touch rect is set, but the
		// flags below are still initialised.
		if(m_entityId>=0)
		{

			m_entityEngine.initEntityLogic(m_entityId,this);
			int imageId = m_entityEngine.createEntitySprite(m_entityId,spriteEngine,Vector3.zero,frame);
			spriteId = imageId;
			spriteEngine.setSpriteScale(imageId,Main.m_globalSizeScale);
			m_entityEngine.setEntityTouchRect(m_entityId,touchSize);
			m_entityEngine.setEntityPhysicalScale(m_entityId,scale);					
		}			
		// Default state: active, visible, touches must start inside, and no frame or colour
		// feedback, so the entity-scale style applies.
		active = true;
		wasReleased = false;
		isVisible =  true;
		touchNeedsToStartInside = true;
		usePressedFrame = false;
		useInactiveFrame = false;
		useColors = false;
	}	
	
	/// <summary>
	/// Turns on the colour style, which only takes effect when no pressed frame is set. Text gets
	/// its colour only if it already exists.
	/// </summary>
	public void setColors(Color basic,Color pressed,Color textBasic,Color textPressed)
	{
		useColors = true;
		basicColor = basic;
		pressedColor = pressed;
		
		textBasicColor = textBasic;
		textPressedColor = textPressed;
		
		m_spriteEngine.setSpriteColor(spriteId,basicColor);
		if(textSpriteId>=0)
		{
			setTextColor(textBasicColor);
		}
	}
	/// <summary>
	/// The pressed frame outranks every other feedback style in handleTouch, update and Blink.
	/// </summary>
	public void setPressedFrame(FFrame frame)
	{
		usePressedFrame = true;
		pressedFrame = frame;
	}
	/// <summary>
	/// Used only by setActive with showVisually.
	/// </summary>
	public void setInActiveFrame(FFrame frame)
	{
		useInactiveFrame = true;
		inactiveFrame = frame;		
	}
	/// <summary>
	/// Offset is relative to the aligned position and finalPosition is left unchanged, so repeated
	/// calls do not add up.
	/// </summary>
	public void setOffset(Vector2 offset)
	{
		m_entityEngine.setEntityPosition(m_entityId,finalPosition+offset);
	}
	public void setImageOffset(Vector2 offset)
	{
		m_spriteEngine.setSpritePosition(spriteId,offset);
	}	
	public void setImageDimensions(Vector2 dimensions)
	{
		m_spriteEngine.setSpriteDimensions(spriteId,dimensions.x,dimensions.y);	
	}
	public void setImageScale(float scale)
	{
		m_spriteEngine.setSpriteScale(spriteId,scale);	
	}
	public void setImageColor(Color color)
	{
		m_spriteEngine.setSpriteColor(spriteId,color,true,true);	
	}
	
	/// <summary>
	/// Adds the image at scale 1 with the default order, then overrides its size.
	/// </summary>
	public int addImage(FFrame frame,Vector2 offset,Vector2 dimensions)
	{
		int imageId = addImage(frame,offset);
		m_spriteEngine.setSpriteDimensions(imageId,dimensions.x,dimensions.y);
		return imageId;
	}
	
	public int addImage(FFrame frame,Vector2 offset)
	{
		return addImage(frame,offset,1,-1);
	}
	
	/// <summary>
	/// Applies no alignment shift, and resets both stored positions to pos.
	/// </summary>
	public void setPosition(Vector2 pos)
	{
		m_entityEngine.setEntityPosition(m_entityId,pos);
		originalPosition = pos;
		finalPosition = pos;		
	}
	
	public void setScale(float scale)
	{
		m_entityEngine.setEntityPhysicalScale(m_entityId,scale);
	}
	
	public void setColor(Color col)
	{
		m_entityEngine.setEntityColor(m_entityId,col);	
	}
	
	/// <summary>
	/// Sprite scale is Main.m_globalSizeScale times scale. An order of -1 keeps the engine's
	/// default. A negative id from the engine is returned unchanged.
	/// </summary>
	public int addImage(FFrame frame,Vector2 offset,float scale,Int32 order = -1)
	{
		int imageId = m_entityEngine.createEntitySprite(m_entityId,m_spriteEngine,offset,frame);
		if(imageId>=0)
		{
			m_spriteEngine.setSpriteScale(imageId,Main.m_globalSizeScale * scale);
			if(order!=-1)
			{
				m_spriteEngine.setSpriteOrder(imageId,order);
			}
		}		
		return imageId;
	}	
	
	/// <summary>
	/// Forgets the id so colour changes stop targeting the removed string.
	/// </summary>
	public void removeText()
	{
		if(textSpriteId>=0)
		{
			m_fontEngine.removeStringWithAnchor(textSpriteId);
			textSpriteId = -1;
		}
	}
	
	public int addText(string text,Vector2 offset,float scale,FFontEngine fontEngine)
	{
		return addText(text,offset,scale,fontEngine,FAlign.CENTER,FAlign.CENTER);
	}	
	
	/// <summary>
	/// Places the text at the entity's current position plus offset. Only the most recently added
	/// text id is kept, and that string is the one recoloured on press and release. On failure the
	/// previous textSpriteId, or -1, is returned.
	/// </summary>
	public int addText(string text,Vector2 offset,float scale,FFontEngine fontEngine,FAlign xAlign,FAlign yAlign)
	{
		Vector2 pos = m_entityEngine.m_entities[m_entityId].position + offset;
		int spriteAnchorId = -1;
		spriteAnchorId = fontEngine.createString(text,pos,scale,xAlign,yAlign);
		if(spriteAnchorId>=0)
		{
			m_entityEngine.addEntitySprite(m_entityId,spriteAnchorId,fontEngine.m_spriteEngine);
			textSpriteId = spriteAnchorId;
			m_fontEngine = fontEngine;
		}
		return textSpriteId;
	}	
	
	public int addShadowText(string text,Vector2 offset,float scale,FFontEngine fontEngine,Color p_color)
	{
		return addShadowText(text,offset,scale,fontEngine,FAlign.CENTER,FAlign.CENTER,p_color);
	}	
	
	/// <summary>
	/// Same as addText but with a drop shadow in p_color, and it re-applies m_scale as the entity's
	/// physical scale.
	/// </summary>
	public int addShadowText(string text,Vector2 offset,float scale,FFontEngine fontEngine,FAlign xAlign,FAlign yAlign,Color p_color)
	{
		Vector2 pos = m_entityEngine.m_entities[m_entityId].position + offset;
		int spriteAnchorId = -1;
		spriteAnchorId = fontEngine.createDropShadowString(text,pos,scale,p_color,xAlign,yAlign);
		if(spriteAnchorId>=0)
		{
			m_entityEngine.addEntitySprite(m_entityId,spriteAnchorId,fontEngine.m_spriteEngine,false);
			m_entityEngine.setEntityPhysicalScale(m_entityId,m_scale);
			textSpriteId = spriteAnchorId;
			m_fontEngine = fontEngine;
		}
		return textSpriteId;
	}
	
	/// <summary>
	/// Needs text to exist, since m_fontEngine is only set by addText or addShadowText.
	/// </summary>
	public void setTextColor(Color color)
	{
		m_fontEngine.setStringColor(textSpriteId,color);
	}
	
	public void setTextOffset(Vector2 p_offset)
	{
		m_fontEngine.m_spriteEngine.setSpritePosition(textSpriteId,p_offset);
	}
	
	public void setImageFrame(int imageId,FFrame frame)
	{
		m_spriteEngine.setSpriteFrameAndDimensions(imageId,frame);	
	}
	
	public void scaleTouchAreaBy(float amount)
	{
		scaleTouchAreaBy(amount,true);
	}
	
	/// <summary>
	/// Reads the current touch rect from the entity, not the touchSize field, so calls compound:
	/// two calls with 1.5 give 2.25 times the size. Repositioning redoes the alignment shift from
	/// originalPosition with the new size; with centre alignment the position stays
	/// originalPosition.
	/// </summary>
	public void scaleTouchAreaBy(float amount,bool reposition)
	{
		touchSize = m_entityEngine.m_entities[m_entityId].touchData.dimensions;
		touchSize *= amount;
		m_entityEngine.setEntityTouchRect(m_entityId,touchSize);
		if(reposition)
		{
			Vector2 position = originalPosition;
			if(m_xAlign == FAlign.LEFT)
			{
				position.x = position.x + (touchSize.x*0.5f*m_scale);
			}
			else if(m_xAlign == FAlign.RIGHT)
			{
				position.x = position.x - (touchSize.x*0.5f*m_scale);
			}
			if(m_yAlign == FAlign.TOP)
			{
				position.y = position.y - (touchSize.y*0.5f*m_scale);
			}
			else if (m_yAlign == FAlign.BOTTOM)
			{
				position.y = position.y + (touchSize.y*0.5f*m_scale);
			}	
			m_entityEngine.m_entities[m_entityId].position = position;
			finalPosition = position;
		}
	}
	
	
	/// <summary>
	/// Leaves touchSize unchanged.
	/// </summary>
	public void setTouchArea(Vector2 dimensions)
	{
		m_entityEngine.setEntityTouchRect(m_entityId,dimensions);
	}
	
	
	public override void init()
	{
	}
	
	/// <summary>
	/// Without an inactive frame, the entity is tinted 0.2 grey when inactive and 0.5 grey when
	/// active. With showVisually false only the state changes. Deactivating also drops isDown.
	/// </summary>
	public void setActive(bool setActive,bool showVisually = true)
	{
		if(showVisually)
		{
			if(useInactiveFrame)
			{
				if(setActive)
				{
					setFrame(activeFrame,isFlipped);
				}
				else
				{
					setFrame(inactiveFrame,isFlipped);
				}				
			}
			else
			if(setActive==false)
			{
				m_entityEngine.setEntityColor(m_entityId,new Color(0.2f,0.2f,0.2f,1),false);
			}
			else
			{
				m_entityEngine.setEntityColor(m_entityId,new Color(0.5f,0.5f,0.5f,1),false);
			}			
		}
		active = setActive;
		
		if (!active)
		{
			isDown = false;
		}
	}
	
	/// <summary>
	/// Hides by setting the visual scale to 0 after saving the current one. Acting only on a change
	/// keeps a second hide from saving 0. Touch data follows visibility on every call, so a hidden
	/// button takes no touches.
	/// </summary>
	public void setVisibility(bool show)
	{
		if(isVisible != show)
		{
			if(show)
			{
				m_entityEngine.setEntityVisualScale(m_entityId,m_hiddenVisualScale);
			}
			else
			{
				m_hiddenVisualScale = m_entityEngine.m_entities[m_entityId].visualData.scale;
				m_entityEngine.setEntityVisualScale(m_entityId,0);
			}
			isVisible = show;
		}
		m_entityEngine.m_entities[m_entityId].hasTouchData = isVisible;
	}
	public void setOrder(int order)
	{
		m_spriteEngine.setSpriteOrder(spriteId,order);
		m_entityEngine.setEntityOrder(m_entityId,order);
	}
	public void setRotation(float angle)
	{
		m_entityEngine.setEntityRotation(m_entityId,new Vector3(0,0,angle));
	}
	/// <summary>
	/// While blinking, sin(t*5) splits each period of 2π/5, about 1.26 s, into roughly 0.63 s in
	/// the pressed look and 0.63 s in the resting look. Frame and colour are re-applied on every
	/// frame of each half.
	/// </summary>
	public override void update()
	{
		wasReleased = false;		
		wasPressed = false;
		
		if(isReleaseIfTouchOutside && FTouchManager.outside)
		{
			wasReleased = true;
		}
		
		if(m_blink && active)
		{
			Vector3 normalScale = new Vector3(1,0,0);
			Vector3 bigScale = new Vector3(1.15f,0,0);
			if(Mathf.Sin(Time.realtimeSinceStartup * m_blinkSpeed)>0)
			{
				if(usePressedFrame)
				{
					setFrame(pressedFrame,isFlipped);
				}
				else
				if(useColors)
				{
					m_spriteEngine.setSpriteColor(spriteId,pressedColor);
					if(textSpriteId>=0)
					{
						m_fontEngine.setStringColor(textSpriteId,textPressedColor);
					}
				}
				else
				if(scaleSpriteOnly)
				{
					// The bounce tween starts once, as the sine turns positive.
					if(!m_blinkUp)
					{
						m_spriteEngine.removeTweens(spriteId);
						m_spriteEngine.addTweenToSprite(spriteId,TweenProperty.scale,TweenStyle.out_elastic,new Vector3(Main.m_globalSizeScale,Main.m_globalSizeScale,Main.m_globalSizeScale),new Vector3(Main.m_globalSizeScale,Main.m_globalSizeScale,Main.m_globalSizeScale) * 1.2f,0.4f,0);
					}
				}
				else
				if(!m_blinkUp)
				{
					// Starts once per cycle, guarded by m_blinkUp like the sprite-only branch
					// above.
					m_entityEngine.removeEntityTweensWithProperty(m_entityId,TweenProperty.scale);
					m_entityEngine.addEntityTween(m_entityId,TweenProperty.scale,TweenStyle.out_elastic,normalScale,bigScale,0.4f,0);
				}
				m_blinkUp = true;
			}
			else
			{
				// The resting look is re-applied on every frame while the sine is not positive,
				// removing tweens each time.
				m_blinkUp = false;
				if(usePressedFrame)
				{
					setFrame(activeFrame,isFlipped);
				}
				else
				if(useColors)
				{
					m_spriteEngine.setSpriteColor(spriteId,basicColor);
					if(textSpriteId>=0)
					{
						m_fontEngine.setStringColor(textSpriteId,textBasicColor);
					}
				}
				else
				if(scaleSpriteOnly)
				{
					m_spriteEngine.removeTweens(spriteId);
					m_spriteEngine.setSpriteScale(spriteId,Main.m_globalSizeScale);
				}
				else
				{
					m_entityEngine.removeEntityTweens(m_entityId);
					m_entityEngine.setEntityVisualScale(m_entityId,normalScale.x);
				}				
			}			
		}
	}
	
	/// <summary>
	/// Only ever sets flipX to true, on the shared frame object; passing false leaves the frame's
	/// existing flag as it is.
	/// </summary>
	public void setFrame(FFrame frame,bool flipX)
	{
		if(flipX)
		{
			frame.flipX = true;
		}
		m_spriteEngine.setSpriteFrame(spriteId,frame);	
	}	
	
	/// <summary>
	/// Touches that began outside are ignored unless touchNeedsToStartInside is false. The first
	/// block updates the look; the second sets the state flags and plays the click sound.
	/// </summary>
	public override void handleTouch(TouchEventType eventType, bool touchStartedFromInside, int touchId)
	{
		if(touchStartedFromInside||touchNeedsToStartInside==false)
		{
			Vector3 normalScale = new Vector3(1,0,0);
			Vector3 bigScale = new Vector3(1.15f,0,0);
			
			if(active)
			{
				switch(eventType)
				{
				case TouchEventType.press:
				case TouchEventType.rollIn:
					if(active)
					{
						if(usePressedFrame)
						{
							setFrame(pressedFrame,isFlipped);
						}
						else
						if(useColors)
						{
							m_spriteEngine.setSpriteColor(spriteId,pressedColor);
							if(textSpriteId>=0)
							{
								m_fontEngine.setStringColor(textSpriteId,textPressedColor);
							}
						}
						else
						if(scaleSpriteOnly)
						{
							m_spriteEngine.removeTweens(spriteId);
							m_spriteEngine.addTweenToSprite(spriteId,TweenProperty.scale,TweenStyle.out_elastic,new Vector3(Main.m_globalSizeScale,Main.m_globalSizeScale,Main.m_globalSizeScale),new Vector3(Main.m_globalSizeScale,Main.m_globalSizeScale,Main.m_globalSizeScale) * 1.2f,0.4f,0);				
						}
						else
						{
							m_entityEngine.removeEntityTweensWithProperty(m_entityId,TweenProperty.scale);
							m_entityEngine.addEntityTween(m_entityId,TweenProperty.scale,TweenStyle.out_elastic,normalScale,bigScale,0.4f,0);
						}				
					}
					break;
				case TouchEventType.release:
				case TouchEventType.rollOut:
					// Restores the look only if the button was down. In the entity-scale style it
					// shrinks back with a 0.02 s linear tween instead of snapping.
					if(isDown)
					{
						wasPressed = false;
						isDown = false;
						if(usePressedFrame)
						{
							setFrame(activeFrame,isFlipped);
						}
						else
						if(useColors)
						{
							m_spriteEngine.setSpriteColor(spriteId,basicColor);
							if(textSpriteId>=0)
							{
								m_fontEngine.setStringColor(textSpriteId,textBasicColor);
							}
						}
						else
						if(scaleSpriteOnly)
						{
							m_spriteEngine.removeTweens(spriteId);
							m_spriteEngine.setSpriteScale(spriteId,Main.m_globalSizeScale);
						}
						else
						{
							m_entityEngine.removeEntityTweensWithProperty(m_entityId,TweenProperty.scale);
							m_entityEngine.addEntityTween(m_entityId,TweenProperty.scale,TweenStyle.linear,bigScale,normalScale,0.02f,0);
						}				
						
					}
					break;
				// Restores the look unconditionally and snaps the scale, with no tween.
				case TouchEventType.releaseOutside:
					wasPressed = false;
					isDown = false;	
					if(usePressedFrame)
					{
						setFrame(activeFrame,isFlipped);
					}
					else
					if(useColors)
					{
						m_spriteEngine.setSpriteColor(spriteId,basicColor);
						if(textSpriteId>=0)
						{
							m_fontEngine.setStringColor(textSpriteId,textBasicColor);
						}
					}
					else
					if(scaleSpriteOnly)
					{
						m_spriteEngine.removeTweens(spriteId);
						m_spriteEngine.setSpriteScale(spriteId,Main.m_globalSizeScale);
					}
					else
					{
						m_entityEngine.removeEntityTweens(m_entityId);
						m_entityEngine.setEntityVisualScale(m_entityId,normalScale.x);
					}
					break;
				}
			}
			if(active)
			{
				// Counts as a click whether or not isDown was set. It also stamps
				// Main.BACK_KEY_WAIT_TIME with the current time.
				if(eventType == TouchEventType.release)
				{
					wasReleased = true;
					Main.BACK_KEY_WAIT_TIME = DateTime.Now;
					if(isVisible && !disableSound)
					{
						Main.m_soundEngine.playSound(AudioStorage.get(m_soundId),1f,false,"DoNotRemoveWhenPaused");
					}
				}
				if(eventType == TouchEventType.press || eventType == TouchEventType.rollIn)
				{
					isDown = true;
					wasPressed = true;
					// touchId indexes FTouchManager.m_touches.
					fingerId = FTouchManager.m_touches[touchId].fingerId;					
				}			
				if(isDown)
				{
					// This flag is set here but not cleared.
					Main.anyButtonPressed = true;					
				}
			}
			else
			{
				isDown = false;
			}
		}
		
	}
}
