/*
 * Horizontally scrolling map of 13 star systems with a row of page markers. A finger drag moves a
 * camera target. After release, the camera coasts with damped speed and is pulled toward whichever
 * system lies closest to the centre. Whenever the camera moves, every system is repositioned, the
 * nearest one is selected and saved to PlayerPrefs, and the markers are refreshed. A tap released
 * on a system opens mission selection, unless it is locked outside demo mode.
 */
using System;
using UnityEngine;

public class StarMap : UiEntityBase
{
    public bool m_hasBackButton;
    public MenuButton m_backButton;
    public FSpriteEngine m_spriteEngine;
    public FFontEngine m_fontEngine;

    public int m_selectedSystem;
    private StarMapSystem[] m_systems;

    private int[] m_pageMarkers;

    public int m_fingerId;
    public float m_fingerTravelledDist;
    private Vector2 m_camPos;
    private Vector2 m_camTargetPos;
    private Vector2 m_camSpeed;
    private bool m_adminMode, m_demoMode;

    /// <summary>
    /// Recent drag speed: each update adds the finger's dx and then halves the total. A steady 10
    /// per update settles at 10, and on release that adds 15 to the coasting speed.
    /// </summary>
    private float cumSpeed;

    public StarMap(FEntityEngine entityEngine, FSpriteEngine spriteEngine, FFontEngine fontEngine)
    {
        m_spriteEngine = spriteEngine;
        m_entityEngine = entityEngine;
        m_fontEngine = fontEngine;

        m_selectedSystem = Main.selectedSolarSystem;

        // The camera starts far from its target, and the first update moves it straight onto the
        // target.
        m_camPos = new Vector2(1000f, -3000f) * Main.m_globalSizeScale;
        m_camTargetPos = Vector2.zero;
        m_fingerId = -1;

        m_entityId = m_entityEngine.addEntity(EntityType.UiElement, Vector2.zero);
        if (m_entityId >= 0)
        {
            m_entityEngine.initEntityLogic(m_entityId, this);
            m_entityEngine.setEntityTouchRect(m_entityId, new Vector2(Screen.width, Screen.height), false);
            m_entityEngine.setEntityOrder(m_entityId, -10f);
        }

        m_systems = new StarMapSystem[13];
        m_pageMarkers = new int[13];

        for( int i=0; i<=12; ++i ){
            // Systems are 235 units apart before the global size scale, with system 0 at the
            // origin.
            Vector2 pos = new Vector2(i*470, 0)*Main.m_globalSizeScale/2f;
            m_systems[i] = new StarMapSystem(i, pos, m_entityEngine, m_spriteEngine, Main.m_menuScene.m_planetSpriteEngine, m_fontEngine);
        }

        createPageIndicator(new Vector2(0f, -Screen.height*0.5f+15f*Main.m_globalSizeScale));

        focusOnSystem(m_selectedSystem, false);
        updatePageIndicator();

        m_adminMode = ((Main) UnityEngine.Object.FindObjectOfType(typeof(Main))).AdminMode;
        m_demoMode = Main.IsDemoModeEnabled();
    }

    public void createPageIndicator(Vector2 pos){

        float spacing = 18f * Main.m_globalSizeScale;
        // The row starts half its width left of pos. With 13 markers 18 apart, it runs from -108
        // to 108 times the global scale.
        Vector2 loopPos = new Vector2(-(spacing*12f) / 2f, 0f);

        for( int i=0; i<=12; ++i ){

            m_pageMarkers[i] = m_entityEngine.createEntitySprite(m_entityId, m_spriteEngine, pos + loopPos, FrameData.get(SpriteFrame.PAGE_INDICATOR_2));
            m_spriteEngine.setSpriteScale(m_pageMarkers[i], Main.m_globalSizeScale*0.7f);

            pos += new Vector2(spacing, 0f);
        }
    }

    public void updatePageIndicator(){

        for( int i=0; i<=12; ++i ){
            if( i == m_selectedSystem ) m_spriteEngine.setSpriteFrame(m_pageMarkers[i], FrameData.get(SpriteFrame.PAGE_INDICATOR_1));
            else m_spriteEngine.setSpriteFrame(m_pageMarkers[i], FrameData.get(SpriteFrame.PAGE_INDICATOR_2));
        }
    }

    public override void update()
    {            
        if (m_fingerId >= 0){

            int touchId = FTouchManager.getTouchIdWithFingerId(m_fingerId);
            if (touchId >= 0){

                float dx = FTouchManager.m_touches[touchId].deltaPosition.x;
                m_camTargetPos.x += dx;
                
                cumSpeed += dx;
                m_fingerTravelledDist += dx;
                // A single move over 3 after a drag total over 20 counts as a swipe, and
                // releaseTouch is then called on every system.
                if( Mathf.Abs(dx) > 3 && Mathf.Abs(m_fingerTravelledDist) > 20 ){
                    for (int i = 0; i <= 12; ++i){
                        m_systems[i].releaseTouch();
                    }
                }

            }

        }
        else{                

            m_camTargetPos.x += m_camSpeed.x;


            // Finds the system whose entity x is closest to 0 and pulls the speed toward it; a
            // system at x 100 adds -2.5 this update.
            float minDist = 99999f;
            int closestIndex = -1;
            for( int i=0; i<=12; ++i )
            {
                var systemPos = (Vector2)m_systems[i].m_entityEngine.getEntityPosition(m_systems[i].m_entityId);
                float dist = Mathf.Abs(systemPos.x);
                if( dist < minDist ){
                    closestIndex = i;
                    minDist = dist;
                }
            }

            Vector2 closestPos = (Vector2)m_systems[closestIndex].m_entityEngine.getEntityPosition(m_systems[closestIndex].m_entityId);
            float dx = closestPos.x;
            m_camSpeed.x += -dx * 0.025f;
        }

        cumSpeed *= 0.5f;
        // Speed keeps 75% per update, so both the coasting and the spring pull die away.
        m_camSpeed *= 0.75f;

        // Limits scrolling to 500 scaled units beyond system 0 on one side and beyond the last
        // system on the other.
        m_camTargetPos.x = ToolBox.limitBetween(m_camTargetPos.x, -m_systems[12].m_offset.x - 500f*Main.m_globalSizeScale, 500f*Main.m_globalSizeScale);
        if (m_camTargetPos != m_camPos){


            Vector2 camDif = m_camPos - m_camTargetPos;

            // Subtracting the whole difference lands on the target in one step, so the camera
            // never lags its target.
            if( camDif.sqrMagnitude > 1f ) m_camPos -= camDif*1f;
            else m_camPos = m_camTargetPos;

            for( int i=0; i<=12; ++i )
            {
                m_systems[i].setPosition(m_camPos);
            }

            m_selectedSystem = findNearestSystem();
            Main.selectedSolarSystem = m_selectedSystem;
            // Saved on every update in which the camera moved, so the selection persists even if
            // no system is tapped.
            PlayerPrefs.SetInt("selectedSolarSystem", Main.selectedSolarSystem);
            PlayerPrefs.Save();

            updatePageIndicator();
        }

        for( int i = 0; i < 12; i++ )
        {
            if( m_systems[i].wasReleased ){
                // Taps count only when no popup is on screen or the current popup is of the
                // TextWhileActionNotCompleted type.
                if (UiNotifications.getCurrentPoup().type == PopupType.TextWhileActionNotCompleted || !UiNotifications.popupOnScreen){

                    // Locked systems play the invalid sound, but admin mode still opens them; demo
                    // mode treats every system as unlocked.
                    if (m_systems[i].IsLocked && !m_demoMode){
                        Main.m_soundEngine.playSound(AudioStorage.get(HSound.UI_INVALID_01), 1f);

                        if( m_adminMode ){
                            Main.selectedSolarSystem = i;
                            Options.save();

                            Main.m_menuScene.m_stateMachine.changeState(Main.m_menuScene.state_missionSelect, true);
                        }
                    }
                    else{
                        Main.selectedSolarSystem = i;
                        Options.save();

                        Main.m_soundEngine.playSound(AudioStorage.get(HSound.BUTTON_SELECT_GALAXY), 1f);

                        Main.m_menuScene.m_stateMachine.changeState(Main.m_menuScene.state_missionSelect, true);
                    }
                }
            }
        }

        // The menu background moves at a fifth of the camera's x for a parallax effect.
        Main.m_menuScene.setMenuBgXOffset(m_camPos.x * 0.2f);
    }
        
    public void focusOnSystem(int id, bool instant)
    {            
        // The camera target is the negated offset, raised 10 scaled units in y. With instant set,
        // the camera and every system are placed now rather than in update.
        Vector2 focusPoint = m_systems[id].m_offset + new Vector2(0f, -10f)*Main.m_globalSizeScale;
        m_camTargetPos = -focusPoint;

        if (instant){
            m_camPos = m_camTargetPos;
            for (int i = 0; i <= 12; ++i){
                m_systems[i].setPosition(m_camPos);
            }
        }
    }

    public int findNearestSystem()
    {
        int index = -1;
        float minDist = 999999f;
        for (int i = 0; i <= 12; i++){
            // Measures against the camera target rather than the actual camera position. On a tie
            // the lower index wins, since the test is strict.
            float dist = -m_camTargetPos.x - m_systems[i].m_offset.x;
            if (Mathf.Abs(dist) < minDist){
                minDist = Mathf.Abs(dist);
                index = i;
            }
        }
        return index;
    }

    public override void destroy()
    {
        m_entityEngine.removeEntity(m_entityId);
        for (int i = 0; i <= 12; ++i){
            m_systems[i].destroy();
        }
    }

    public override void handleTouch(TouchEventType eventType, bool touchStartedFromInside, int touchId)
    {
        if( touchStartedFromInside ){
            switch( eventType )
            {
                case TouchEventType.press:{                        
                        m_fingerId = FTouchManager.m_touches[touchId].fingerId;
                        m_fingerTravelledDist = 0f;
                    } break;

                // Any event other than press that began inside ends tracking and adds 1.5 times
                // the recent drag speed to the coasting speed.
                default:{

                        m_fingerId = -1;
                        m_fingerTravelledDist = 0f;

                        m_camSpeed.x += cumSpeed * 1.5f;
                    break;
                }
            
            }
        }
    }
}
