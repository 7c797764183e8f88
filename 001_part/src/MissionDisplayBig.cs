/*
 * Shows a large centred mission panel on one UI entity: the mission counter and description for
 * the first active mission, or a mission-failed message, drawn as text sprites and faded in and
 * out by tweening the entity's alpha. refresh rebuilds the entity and its text and, when the panel
 * is not shown, hides it at once. animateIn and animateOut flip m_shown and return early when the
 * panel is already in the requested state. The ShowTimer and HideTimer setters arm countdowns that
 * each update call decrements, ending in a delayed animateIn or animateOut.
 */
using UnityEngine;

public class MissionDisplayBig : UiEntityBase
{
	public FSpriteEngine m_spriteEngine;
	public FFontEngine m_fontEngine;

private Vector2 m_pos;
	private float m_scale;
	private bool animatingOut = false;
	private bool animatingIn = false;
	private bool m_shown;
	public bool  Shown { get { return m_shown; } }

	/// <summary>
	/// Countdowns, in update calls, for a delayed show or hide; -1 means disarmed, and both animate
	/// methods disarm both timers.
	/// </summary>
	int m_showTimer = -1;
	public int ShowTimer { set { m_showTimer = value; } }
	public int HideTimer { set { m_hideTimer = value; } }
	
	int m_hideTimer = -1;
	
	/// <summary>
	/// One-shot flag: refresh shows the failed message when it is set and then clears it, so it has
	/// to be set again before each refresh that should show failure.
	/// </summary>
	private bool m_isMissionFailed;
	public bool IsMissionFailed
	{
		get
		{
			return m_isMissionFailed;	
		}
		set
		{
			m_isMissionFailed = value;	
		}
	}
	
	public MissionDisplayBig( Vector2 pos, FEntityEngine entityEngine, FSpriteEngine spriteEngine, FFontEngine fontEngine)
	{
		m_spriteEngine = spriteEngine;
		m_entityEngine = entityEngine;
		m_fontEngine = fontEngine;
		m_scale = 0.5f;
		m_pos = pos;
		m_entityId = -1;
		m_shown = false;

		refresh();
	}


	/// <summary>
	/// Removes the previous entity before creating a new one, so each call starts from a fresh
	/// entity; calling it is how the shown text changes.
	/// </summary>
	public void refresh()
	{
		
		if (m_entityId >= 0){
			m_entityEngine.removeEntity( m_entityId );
		}
		
		
		Vector2 pos = m_pos;
		
		m_entityId = m_entityEngine.addEntity( EntityType.UiElement, pos );
		
		if (m_entityId >= 0){
			m_entityEngine.initEntityLogic( m_entityId , this);
			m_entityEngine.setEntityPosition( m_entityId , pos );
			// Scale is the base 0.5 times the global UI size scale; both animate methods reapply
			// the same value.
			m_entityEngine.setEntityPhysicalScale( m_entityId , m_scale*Main.m_globalSizeScale );
			animatingOut = false;
			animatingIn = false;
		}
		
		
		// Only the first slot of activeMissions is read; a negative value means no active mission
		// and, unless the failed flag is set, falls to the last branch.
		int currentMission = Missions.activeMissions[0];
		
		if (currentMission >= 0 && !m_isMissionFailed)
		{
			int textSprite ;
			string missionDescription = Missions.getMissionDescription(currentMission, false).ToUpper();
			
			// The counter is one-based over the selected solar system's mission count, e.g.
			// selectedMission 2 in a system of 10 missions gives "3/10".
			string missionNumber = ((Main.selectedMission+1).ToString() + "/" + GameDataBank.Instance.MissionsConfiguration.SolarSystems[Main.selectedSolarSystem].Missions.Count).ToUpper();
			
			float textSmallScale = 1.2f;
			
			// The counter is left-aligned to the left edge of the centred description, measured at
			// its 1.2 scale, and placed 50 units above it; a 400-unit-wide description puts the
			// counter at x - 200.
			float textWidth =  m_fontEngine.getStringWidth( missionDescription, textSmallScale);
				
			textSprite = m_fontEngine.createString( missionNumber, pos+new Vector2(-textWidth*0.5f,50f),0.75f,FAlign.LEFT,FAlign.CENTER);
			m_entityEngine.addEntitySprite(m_entityId,textSprite,m_fontEngine.m_spriteEngine);
			
			m_fontEngine.setStringColor( textSprite , Colors.missionTextSmall );
			
			
			textSprite = m_fontEngine.createString( missionDescription, pos,textSmallScale,FAlign.CENTER,FAlign.CENTER);
			m_entityEngine.addEntitySprite(m_entityId,textSprite,m_fontEngine.m_spriteEngine);
			
			m_fontEngine.setStringColor( textSprite , Colors.missionTextBig );
		}
		else if (m_isMissionFailed)
		{
		
			int textSprite;
			
			string missionFailedString = Strings.get(StringID.MISSION_FAILED).ToUpper();
			
			float textBigScale = 1.5f;
			// Drawn with a drop shadow in its own colour, so unlike the other branches no
			// setStringColor call follows.
			textSprite = m_fontEngine.createDropShadowString( missionFailedString, new Vector2(0,20f),textBigScale,ToolBox.getDoubleColor(221, 0, 254,255),FAlign.CENTER,FAlign.CENTER);
			
			m_entityEngine.addEntitySprite(m_entityId,textSprite,m_fontEngine.m_spriteEngine,false);
			
			m_isMissionFailed = false;
		}else{
			
		
			int textSprite;
			
			string missionFailedString = Strings.get(StringID.MISSION_FAILED).ToUpper();
			
			float textBigScale = 1.5f;
			textSprite = m_fontEngine.createString( missionFailedString, new Vector2(0,20f),textBigScale,FAlign.CENTER,FAlign.CENTER);
			
			m_entityEngine.addEntitySprite(m_entityId,textSprite,m_fontEngine.m_spriteEngine);
			
			m_fontEngine.setStringColor( textSprite , Colors.missionTextBig );
			
		}
		
		// m_shown is set first only so animateOut passes its guard; animateOut then snaps alpha to
		// 0 and clears m_shown again.
		if (!m_shown){
			m_shown = true;
			animateOut( true );
		}
	}


	/// <summary>
	/// Clearing both timers here means a pending countdown never fires after a direct call.
	/// </summary>
	public void animateIn(){
		m_hideTimer = -1;
		m_showTimer = -1;
		if (m_shown){
			return;
		}
		
		Vector2 posIn = m_pos;
		// Alpha travels in the x component of a Vector2 because addEntityTween takes vectors; y
		// stays 0.
		Vector2 alphaBegin = new Vector2(0,0);
		Vector2 alphaEnd = new Vector2(1f,0f);
		
		// The alpha is only reset and tweened when the state has changed; otherwise the panel is
		// shown at once.
		if (Main.IsStateChanged()){
			m_entityEngine.setEntityAlpha( m_entityId , 0f );
		}
		
		m_entityEngine.setEntityPosition( m_entityId, posIn );
		m_entityEngine.setEntityPhysicalScale( m_entityId , m_scale*Main.m_globalSizeScale);
		
		// Stops a running fade-out so only the fade-in drives alpha from here on.
		if (animatingOut){
			m_entityEngine.removeEntityTweens( m_entityId );
		}
		
		animatingOut = false;
		animatingIn = true;
		
		// 0.5/4 = 0.125, passed as both of the tween's time arguments.
		float animTime = 0.5f/4f;
		
		
		if (Main.IsStateChanged()){
			m_entityEngine.addEntityTween( m_entityId , TweenProperty.alpha , TweenStyle.linear , alphaBegin , alphaEnd , animTime,animTime );
		}else{
			m_entityEngine.setEntityAlpha( m_entityId , alphaEnd.x );
		}
		
		m_shown = true;
		
	}


	/// <summary>
	/// With instant true, or when the state has not changed, alpha drops to 0 at once; only
	/// otherwise does it fade over 0.125.
	/// </summary>
	public void animateOut(bool instant){
		m_hideTimer = -1;
		m_showTimer = -1;
		if (!m_shown){
			return;
		}
		
		Vector2 posIn = m_pos;
		Vector2 alphaBegin = new Vector2(0,0);
		Vector2 alphaEnd = new Vector2(1f,0f);
		
		if (animatingIn){
			m_entityEngine.removeEntityTweens( m_entityId );
		}
		
		animatingOut = true;
		animatingIn = false;
		
		m_entityEngine.setEntityPosition( m_entityId, posIn );
		m_entityEngine.setEntityPhysicalScale( m_entityId , m_scale*Main.m_globalSizeScale);
		
		if (instant){
			
			m_entityEngine.setEntityAlpha( m_entityId , alphaBegin.x );
		}else if (Main.IsStateChanged()){
			
			m_entityEngine.addEntityTween( m_entityId , TweenProperty.alpha , TweenStyle.linear , alphaEnd , alphaBegin , 0.5f/4f , 0);
		}else{
			
			m_entityEngine.setEntityAlpha( m_entityId , alphaBegin.x );
		}
		
		m_shown = false;
		
	}
	
	
	/// <summary>
	/// Only one timer counts per call, chosen by m_shown: the hide timer while shown, the show
	/// timer while hidden. A value of 3 fires on the third call (3→2→1→0), while 0 or 1 fires on
	/// the next call.
	/// </summary>
	public override void update(){
		
		
		
		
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
