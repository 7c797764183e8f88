/*
 * Shows a small drop-shadowed line with the short description of the first active mission on one
 * UI entity, created once in the constructor. It shows and hides the line by sliding the entity
 * between its home position and a point 100 scaled units lower in y. The text sprite is created on
 * the first refresh and afterwards updated in place only when the text changes. Each update call
 * services two static request flags, refreshPanel and Missions.s_didCompleteMission, and runs the
 * same show/hide countdowns as the big display; the panel starts hidden.
 */
using UnityEngine;
using System;


public class MissionDisplaySmall : UiEntityBase
{
	public FSpriteEngine m_spriteEngine;
	public FFontEngine m_fontEngine;
private Vector2 m_pos;
	private float m_scale;
	private bool animatingOut = false;
	private bool animatingIn = false;
	/// <summary>
	/// Public, but the animate methods trust it to match the entity's position; writing it directly
	/// can make them skip their work.
	/// </summary>
	public bool m_shown;
	private int m_textSpriteId = -1;
	
	int m_showTimer = -1;
	public int ShowTimer { set { m_showTimer = value; } }
	public int HideTimer { set { m_hideTimer = value; } }
	
	int m_hideTimer = -1;
	
	/// <summary>
	/// Static request flag: setting it makes the next update call refresh the text, and refresh
	/// clears it.
	/// </summary>
	public static bool refreshPanel;
	
	public static bool refreshCheckpoints;
	
	/// <summary>
	/// Last text handed to the sprite; refresh compares against it to skip redundant updates.
	/// </summary>
	private string m_currentText = string.Empty;
	
	public MissionDisplaySmall( Vector2 pos, FEntityEngine entityEngine, FSpriteEngine spriteEngine, FFontEngine fontEngine)
	{
		m_spriteEngine = spriteEngine;
		m_entityEngine = entityEngine;
		m_fontEngine = fontEngine;
		m_scale = 0.5f;
		m_pos = pos;
		m_entityId = -1;

		
		
		Vector2 pos2d = m_pos;
		
		m_entityId = m_entityEngine.addEntity( EntityType.UiElement, pos2d );
		
		if (m_entityId >= 0){
			m_entityEngine.initEntityLogic( m_entityId , this);
			m_entityEngine.setEntityPosition( m_entityId , pos2d );
			m_entityEngine.setEntityPhysicalScale( m_entityId , m_scale*Main.m_globalSizeScale );
			animatingOut = false;
			animatingIn = false;
		}
		
		m_textSpriteId = -1;
		
		// m_shown is set true only so animateOut(true) passes its guard and snaps the panel to its
		// hidden position.
		refresh();
		m_shown = true;
		animateOut( true );
		
		
	}


	public void refresh()
	{
		float textSmallScale = 0.8f;
		
		string missionDescription="";
		
		float descriptionYOffset = 0.0f;
		int currentMission = Missions.activeMissions[0];
		
		
		if (currentMission >= 0)
		{
			missionDescription = Missions.getMissionDescription(currentMission, true).ToUpper();
		}
		else
		{
			missionDescription = String.Empty;
		}
		
		// A negative id means the sprite is not created yet; with no active mission the sprite is
		// created or updated with an empty string.
		if (m_textSpriteId < 0)
		{
			Vector2 pos2d = m_pos;
			
			m_textSpriteId = m_fontEngine.createDropShadowString( missionDescription, pos2d+new Vector2(0,descriptionYOffset), textSmallScale,Colors.missionTextSmall,FAlign.CENTER,FAlign.BOTTOM);
			m_entityEngine.addEntitySprite(m_entityId,m_textSpriteId,m_fontEngine.m_spriteEngine,false);
		}
		else
		{
			if (m_currentText != missionDescription)
			{
				m_fontEngine.updateDropShadowString( m_textSpriteId , missionDescription,textSmallScale,Colors.missionTextSmall,FAlign.CENTER,FAlign.BOTTOM);
			}
		}
		m_currentText = missionDescription;
		refreshPanel = false;
	}

	public void animateIn()
	{
		m_hideTimer = -1;
		m_showTimer = -1;
		if (m_shown)
		{
			return;
		}
		
		Vector2 posIn = m_pos;
		// The hidden position is 100 units below home scaled by the global size scale, e.g. 200
		// units with a scale of 2.
		Vector2 posOut = posIn - new Vector2(0,100)*Main.m_globalSizeScale;
		
		if (Main.IsStateChanged()){
			m_entityEngine.setEntityPosition( m_entityId, posOut );
		}
		m_entityEngine.setEntityPosition( m_entityId, posOut );
		
		
		if (animatingOut){
			m_entityEngine.removeEntityTweens( m_entityId );
		}
		
		animatingIn = true;
		animatingOut = false;
		
		float animTime = 0.5f/4f;
		if (Main.IsStateChanged()){
			// Slides to home over animTime*2 = 0.25, with animTime 0.125 as the second time
			// argument; without a state change it jumps home.
			m_entityEngine.addEntityTween( m_entityId , TweenProperty.position , TweenStyle.linear , posOut , posIn , animTime*2,animTime );
		}else{
			m_entityEngine.setEntityPosition( m_entityId, posIn );
		}
		
		m_shown = true;
		
	}


	public void animateOut(bool instant){
		
		
		m_hideTimer = -1;
		m_showTimer = -1;
		if (!m_shown){
			return;
		}
		
		Vector2 posIn = m_pos;
		Vector2 posOut = posIn - new Vector2(0,100)*Main.m_globalSizeScale;
		
		if (animatingIn){
			m_entityEngine.removeEntityTweens( m_entityId );
		}
		
		animatingIn = false;
		animatingOut = true;
		
		
		
		if (instant){
			
			m_entityEngine.setEntityPosition( m_entityId, posOut );
		}else if (Main.IsStateChanged()){
			// Slides out over 0.5/2 = 0.25.
			m_entityEngine.addEntityTween( m_entityId , TweenProperty.position , TweenStyle.linear , posIn , posOut , 0.5f/2f , 0);
		}else{
			m_entityEngine.setEntityPosition( m_entityId, posOut );
		}
		
		m_shown = false;
		
	}
	
	
	public override void update(){
		
		if (refreshPanel)
		{
			refresh();
		}
		
		// A completed mission is consumed here: the text is refreshed, the panel shown and the
		// flag cleared; animateIn also disarms both timers.
		if (Missions.s_didCompleteMission)
		{
			refresh();
			animateIn();
			Missions.s_didCompleteMission = false;
		}
		
		if (m_shown && m_hideTimer != -1)
		{
			m_hideTimer--;
			
			if(m_hideTimer <= 0)
			{
			
				m_hideTimer = -1;
				animateOut(false);
				
				
			}
		}
		else if (!m_shown && m_showTimer != -1 )
		{
			
			m_showTimer--;
			if (m_showTimer <= 0){
				
				m_showTimer = -1;
				animateIn();
			}
		}
		
	}


}
