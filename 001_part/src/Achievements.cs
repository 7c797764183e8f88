/*
 * Builds and runs a scrolling achievements screen, and keeps a per-device record of which of
 * twenty achievements are unlocked. createAchievement takes the caller's engines and runs
 * initAchievements to turn AchievementList into display rows. It then makes a separate camera,
 * with its own entity, sprite and font engines, that draws those rows inside a clipped rectangle.
 * update must run every frame to scroll that camera, and removeShop tears it all down. Unlock
 * state lives both in AchievementList and in one PlayerPrefs string of single-letter keys under
 * "Achievement_Windows", which the load, refresh, save and sort methods keep in step with the
 * online lock flags.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

public static class Achievements
{
    /// <summary>
    /// Extra enlargement applied on top of m_scrollerScale and the global size scale to the
    /// scroller frame and to the width, height and position derived from it; the knob sprite is
    /// scaled without it.
    /// </summary>
    private const float SCALING = 1.15f;

    //------------------------------- ACHIEVEMENT -------------------------------
    public static int achivementCount = 0;
    /// <summary>
    /// Sets the size of every per-achievement array here and the number of entries
    /// LoadOfflineAchievementList fills, so each loop over AchievementList expects exactly this
    /// many items.
    /// </summary>
    public static int MAX_ACHIEVEMENTS_CAN_SHOW = 20;

    //------------------------------- RENDERING -------------------------------
    private static FEntityEngine m_entityEngine;
    private static FSpriteEngine m_spriteEngine;
    private static FSpriteEngine m_spriteEngine3;
    private static FSpriteEngine m_shopSpriteEngine;

    //--------------------------------- SCROLLER ------------------------------
    private static Vector2 m_scrollerPos;
    /// <summary>
    /// Row pitch in pixels, set in createScrollerContent as 80 × global size scale ×
    /// s_itemLineScale.
    /// </summary>
    private static float m_scrollerButtonHeight;
    /// <summary>
    /// Sum of all row heights; together with the visible height it gives the lowest camera y the
    /// scroll may reach.
    /// </summary>
    private static float m_scrollerContentHeight;
    private static float m_scrollerScale;

    /// <summary>
    /// Screen-pixel rectangle that the scroller camera draws into and that clips the rows.
    /// </summary>
    private static Rect m_scrollerBounds;
    /// <summary>
    /// Screen size divided by bounds size; bounds height times the y part gives back Screen.height,
    /// which update uses as the visible span.
    /// </summary>
    private static Vector2 m_scrollerCamScale;
    private static Camera m_scrollerCam;
    private static FEntityEngine m_scrollerEntityEngine;
    private static FSpriteEngine m_scrollerSpriteEngine;
    private static FFontEngine m_scrollerFontEngine;
    private static bool m_scrollerCanMove;
    private static float m_scrollerMoveDist;
    /// <summary>
    /// Camera shift per frame, set by a drag or the mouse wheel and then decayed each frame in
    /// update.
    /// </summary>
    private static float m_scrollerMoveSpeed;

    //--------------------------------- CONTENT -------------------------------
    private static int m_scrollerFrameEntityId = -1;
    private static int m_scrollerKnobSpriteId = -1;
    private static float m_scrollerWidth;
    private static float m_scrollerHeight;
    /// <summary>
    /// Carries the camera position from removeShop to the next createScrollerCam, but
    /// createScrollerContent then resets x and y to zero, so only z carries over.
    /// </summary>
    private static Vector3 m_scrollerCamPos = new Vector3(0, 0, -250.0f);


    public static MenuHeaderBar m_headerBar;
    public static CoinCounter m_coinCounter;
    /// <summary>
    /// Display rows built by initAchievements; there can be fewer of them than AchievementList
    /// entries, because secret entries that are still locked are skipped.
    /// </summary>
    public static AchievementsItem[] s_schievements = new AchievementsItem[MAX_ACHIEVEMENTS_CAN_SHOW];
    private static float s_itemLineScale = 1;

    /// <summary>
    /// Set once LoadOfflineAchievementList has built AchievementList.
    /// </summary>
    public static bool offlineAchievementInitialzed = false;

    /// <summary>
    /// Null until LoadOfflineAchievementList runs; RefreshOfflineAchievementList builds it on first
    /// use, and sortAchievementList may replace it with a reordered array.
    /// </summary>
    public static xboxAchievementItem[] AchievementList = null;

    public static void createAchievement(FEntityEngine entityEngine, FSpriteEngine spriteEngine, FSpriteEngine spriteEngine3, FSpriteEngine p_shopSpriteEngine)
    {
        // Drag area in pixels, sized from the screen height so it keeps its proportions: on a
        // 1650-pixel-high screen it starts 250 pixels up and measures 1500 by 1100, with its left
        // edge about 1.045 screen heights in from the right.
        float x = Screen.width - Screen.height * 1.045453f;
        float y = Screen.height * 250f / 1650.0f;
        float width = Screen.height * 1500.0f / 1650.0f;
        float height = Screen.height * 1100.0f / 1650.0f;
        Main.touchbox = new Rect(x, y, width, height);

        m_entityEngine = entityEngine;
        m_spriteEngine = spriteEngine;
        m_spriteEngine3 = spriteEngine3;
        m_shopSpriteEngine = p_shopSpriteEngine;

        // Half size for the scroller; every scroller dimension below is multiplied by it.
        m_scrollerScale = 0.5f * 1f;

        // Must run before createAchievementTable, which draws its rows from s_schievements and
        // achivementCount.
        initAchievements();

        m_headerBar = new MenuHeaderBar(null, true, m_entityEngine, m_spriteEngine3, Main.m_fontEngineSmall);
        m_coinCounter = new CoinCounter(new Vector2(Screen.width * 0.5f - 10.0f * Main.m_globalSizeScale, Screen.height * 0.5f - 18.0f * Main.m_globalSizeScale), m_entityEngine, m_spriteEngine, Main.m_fontEngineSmall, 0, m_shopSpriteEngine);

        //------------------------------ SCROLLER SETUP ---------------------------------------
        FFrame scrollerFrameInfo = FrameData.get(SpriteFrame.SHOP_SCROLLER_BOUNDS);
        // The frame size less a 75 by 50 margin, scaled the same way as the frame sprite, gives
        // the visible content area.
        m_scrollerWidth = (scrollerFrameInfo.width - 75f) * m_scrollerScale * Main.m_globalSizeScale * SCALING;
        m_scrollerHeight = (scrollerFrameInfo.height - 50f) * m_scrollerScale * Main.m_globalSizeScale * SCALING;

        m_scrollerPos = new Vector2(Screen.width * 0.5f - scrollerFrameInfo.width * 0.5f * m_scrollerScale * Main.m_globalSizeScale * SCALING + 5f * m_scrollerScale * Main.m_globalSizeScale * SCALING, 0.0f);
        // Turns the frame's centre into a screen-space rectangle, nudged 30 scaled units left and
        // 11.5 up, which becomes the camera's pixelRect.
        m_scrollerBounds = new Rect(Screen.width * 0.5f + m_scrollerPos.x - m_scrollerWidth * 0.5f - 30.0f * m_scrollerScale * Main.m_globalSizeScale, Screen.height * 0.5f + m_scrollerPos.y - m_scrollerHeight * 0.5f + 11.5f * m_scrollerScale * Main.m_globalSizeScale, m_scrollerWidth, m_scrollerHeight);
        m_scrollerCamScale = new Vector2(Screen.width / m_scrollerBounds.width, Screen.height / m_scrollerBounds.height);
        m_scrollerCam = createScrollerCam(m_scrollerBounds);
        m_scrollerCam.depth = 0;
        // The scroller gets its own engines bound to the new camera; update ticks them each frame
        // and removeShop destroys them.
        m_scrollerEntityEngine = new FEntityEngine(100, m_scrollerCam, 9);
        m_scrollerSpriteEngine = new FSpriteEngine(p_shopSpriteEngine.m_material, m_scrollerCam, 9, 200, 1992, 1418, false, true, null);
        m_scrollerFontEngine = new FFontEngine(ResourcesDataBank.Instance.BillyFontMaterial, 1000, m_scrollerCam, 9, false, new FCrop(0, 0, 0, 0), ResourcesDataBank.Instance.BillyFontProperties, null, true, 1f);
        m_scrollerFontEngine.m_charSpacingScale = 1f;
        m_scrollerFontEngine.setGlobalScale(0.6f);
        m_scrollerContentHeight = 0;
        m_scrollerCanMove = false;

        createAchievementTable();

        // Runs after the frame entity exists, since doTransition does nothing without one.
        doTransition();
    }

    public static void doTransition()
    {
        // Slides the frame from 500 scaled units above its place down to its place over 0.125
        // seconds, using an ease-out curve.
        float transDist = 500.0f;
        if (m_scrollerFrameEntityId > 0)
        {
            m_entityEngine.addEntityTween(m_scrollerFrameEntityId, TweenProperty.position, TweenStyle.out_quad, m_entityEngine.getEntityPosition(m_scrollerFrameEntityId) + new Vector3(0, transDist, 0.0f) * Main.m_globalSizeScale, m_entityEngine.getEntityPosition(m_scrollerFrameEntityId), 0.125f, 0.0f);
        }
    }

    public static void createScrollerFrame()
    {
        // The frame entity lives in the caller's entity engine, not the scroller's, so the main
        // camera draws it around the clipped rows.
        m_scrollerFrameEntityId = m_entityEngine.addEntity(EntityType.UiElement, m_scrollerPos);
        if (m_scrollerFrameEntityId >= 0)
        {
            FFrame scrollerFrameInfo = FrameData.get(SpriteFrame.SHOP_SCROLLER_BOUNDS);
            int scrollerBack = m_entityEngine.createEntitySprite(m_scrollerFrameEntityId, m_shopSpriteEngine, Vector3.zero, scrollerFrameInfo);
            m_shopSpriteEngine.setSpriteScale(scrollerBack, (Main.m_globalSizeScale * m_scrollerScale * SCALING));
            m_shopSpriteEngine.setSpriteOrder(scrollerBack, 400, true);
            // While Main.ProcessingAchievements is set, the knob uses the blank frame.
            if (Main.ProcessingAchievements)
                m_scrollerKnobSpriteId = m_entityEngine.createEntitySprite(m_scrollerFrameEntityId, m_shopSpriteEngine, Vector3.zero, FrameData.get(SpriteFrame.SHOP_BLANK));
            else
                m_scrollerKnobSpriteId = m_entityEngine.createEntitySprite(m_scrollerFrameEntityId, m_shopSpriteEngine, Vector3.zero, FrameData.get(SpriteFrame.SHOP_SCROLLER_KNOB));
            m_shopSpriteEngine.setSpriteScale(m_scrollerKnobSpriteId, Main.m_globalSizeScale * m_scrollerScale);

        }
    }

    private static void cleanScrollerFrame()
    {
        // Clears only the scroller sprite engine, so the rows and separators can be rebuilt from
        // scratch.
        m_scrollerSpriteEngine.clear();
    }

    public static void createScrollerContent()
    {
        cleanScrollerFrame();
        m_scrollerContentHeight = 0.0f;
        // Moves the camera back to the top so the first row is in view; the z value is kept.
        m_scrollerCam.transform.position = new Vector3(0.0f, 0.0f, m_scrollerCam.transform.position.z);
        m_scrollerButtonHeight = 80.0f * Main.m_globalSizeScale * s_itemLineScale;
        // The camera's view spans Screen.height/2 above its centre, so the first row is centred
        // half a row below the top edge.
        Vector2 buttonPos = new Vector2(0,Screen.height*0.5f-m_scrollerButtonHeight*0.5f);
        for (int i = 0; i < achivementCount; i++)
        {
            // Separators go only between rows, half a row above each row after the first, which is
            // the edge the two rows share.
            if (i > 0)
            {
                FFrame separatorFrame = FrameData.get(SpriteFrame.SHOP_SCROLLER_LINE_SEPARATOR);
                Vector2 separatorSize = new Vector2(separatorFrame.width * Main.m_globalSizeScale, separatorFrame.height * Main.m_globalSizeScale);
                int separator = m_scrollerSpriteEngine.addSprite(buttonPos + (m_scrollerButtonHeight / 2f) * Vector2.up, separatorFrame);
                m_scrollerSpriteEngine.setSpriteDimensions(separator, separatorSize.x, separatorSize.y);
                m_scrollerSpriteEngine.setSpriteOrder(separator, 300, true);
            }
            createScrollerButtons(i, buttonPos);
            // Example: with a global size scale of 1, the second and third rows sit 80 and 160
            // pixels below the first, and 20 rows give a content height of 1600.
            buttonPos += new Vector2(0, -m_scrollerButtonHeight);
            m_scrollerContentHeight += m_scrollerButtonHeight;
        }

        Vector3 scrollerCamPos = m_scrollerCam.transform.position;
        // Uses the same lowest-camera-y formula as update; the camera was just reset to 0, so the
        // knob lands in its top position.
        float scrollerMaxBounds = -m_scrollerContentHeight + m_scrollerBounds.height * m_scrollerCamScale.y;
        m_shopSpriteEngine.setSpritePosition(m_scrollerKnobSpriteId, new Vector2((Main.m_globalSizeScale * m_scrollerScale * 208) + 30.0f, m_scrollerBounds.y + 45.0f * Main.m_globalSizeScale - scrollerCamPos.y / scrollerMaxBounds * (m_scrollerBounds.height - (40.0f * Main.m_globalSizeScale))), true);
    }

    public static void createScrollerButtons(int num, Vector2 pos)
    {
        string _title = s_schievements[num].title;
        string _subTitle =s_schievements[num].description;
        SpriteFrame _spriteFrame = s_schievements[num].icon;
        SpriteFrame _lockedSpriteFrame = s_schievements[num].lockedIcon;
        FFrame itemBackFrame = FrameData.get(SpriteFrame.SHOP_SCROLLER_LINE_BACKGROUND);
        MenuButton itemBack = new MenuButton(itemBackFrame, pos, s_itemLineScale, m_scrollerEntityEngine, m_scrollerSpriteEngine, FAlign.CENTER, FAlign.CENTER, false);
        itemBack.setInActiveFrame(FrameData.get(SpriteFrame.SHOP_SCROLLER_LINE_BACKGROUND_SELECTED));
        itemBack.scaleTouchAreaBy(0.6f);
        itemBack.setActive(false, false);
        itemBack.addText(_title, new Vector2(-130f, 15.0f) * Main.m_realGlobalScale, Main.m_globalSizeScale * 0.6f, m_scrollerFontEngine, FAlign.LEFT, FAlign.CENTER);
        itemBack.setTextColor(Color.yellow);
        // Descriptions split into two lines by DevideStringBefore start at -10 instead of -5, a
        // further 5 units down, scaled by the real global scale.
        if (_subTitle.Contains("\n"))
        {
            itemBack.addText(_subTitle, new Vector2(-130f, -10.0f) * Main.m_realGlobalScale, Main.m_globalSizeScale * 0.4f, m_scrollerFontEngine, FAlign.LEFT, FAlign.CENTER);
        }
        else
        {
            itemBack.addText(_subTitle, new Vector2(-130f, -5.0f) * Main.m_realGlobalScale, Main.m_globalSizeScale * 0.4f, m_scrollerFontEngine, FAlign.LEFT, FAlign.CENTER);
        }
        int itemIcon = 0;
        // The locked state is read from AchievementList at the same index num, and it picks the
        // locked or the unlocked icon.
        if (AchievementList[num].IS_LOCKED_OFFLINE)
        {
            itemIcon = itemBack.addImage(FrameData.get(_lockedSpriteFrame), new Vector2(-175f, -5.0f) * Main.m_realGlobalScale);
        }
        else
        {
            itemIcon = itemBack.addImage(FrameData.get(_spriteFrame), new Vector2(-175f, -5.0f) * Main.m_realGlobalScale);
        }
        m_scrollerSpriteEngine.setSpriteOrder(itemIcon, 100, false);
        m_scrollerSpriteEngine.setSpriteScale(itemIcon, 0.66f * Main.m_globalSizeScale);
    }

    public static Camera createScrollerCam(Rect renderArea)
    {
        // Makes an orthographic camera whose half-height is half the screen height. It draws only
        // layer 9, clears to black, and is confined to renderArea by pixelRect; createAchievement
        // later lowers its depth to 0.
        GameObject g = new GameObject("ScrollerCam");
        Camera cam = g.AddComponent("Camera") as Camera;
        cam.orthographic = true;
        cam.orthographicSize = ToolBox.getScreenHeight() * 0.5f;
        cam.depth = 1.0f;
        cam.cullingMask = 1 << 9;
        cam.nearClipPlane = 1f;
        cam.farClipPlane = 500f;
        cam.clearFlags = CameraClearFlags.SolidColor;
        cam.backgroundColor = Color.black;
        cam.gameObject.transform.position = m_scrollerCamPos;
        cam.gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
        cam.pixelRect = renderArea;
        return cam;
    }

    public static void createAchievementTable()
    {
        // The frame is created first because createScrollerContent positions the knob sprite that
        // createScrollerFrame adds.
        createScrollerFrame();
        m_scrollerCam.enabled = true;
        createScrollerContent();
    }

    public static void update()
    {
        
		//-------------- ACHIEVEMENT -------------	
        if (m_scrollerFrameEntityId > 0)
        {
			//-------------- CHECK SCROLLER TOUCH STATE -------------
            int touchId = FTouchManager.getFirstTouchId(TouchPhase.Moved);     
                      
            // A moved touch is used only when it lies inside Main.touchbox; when there is no moved
            // touch, the first stationary touch is taken without that check.
            if (touchId < 0)
            {
                touchId = FTouchManager.getFirstTouchId(TouchPhase.Stationary);
            }
            else if (!Main.touchbox.Contains(FTouchManager.m_touches[touchId].position))
            {
                touchId = -1;
            }
            if (touchId >= 0)
            {
                m_scrollerCanMove = true;
            }
            else
            {
                // Releasing resets the drag distance but leaves the speed, so the list keeps
                // coasting.
                m_scrollerCanMove = false;
                m_scrollerMoveDist = 0.0f;
            }

			//--------- MOVE SCROLLER WITH TOUCH ---------
            if (m_scrollerCanMove && !UiNotifications.popupOnScreen)
            {
                // The camera moves opposite to the finger's y delta.
                float dist = FTouchManager.m_touches[touchId].deltaPosition.y;
                m_scrollerMoveDist += dist;
                m_scrollerMoveSpeed = -dist;
            }
			
			//--------- MOVE SCROLLER WITH MOUSE ---------
            float deltaWheel = Input.GetAxis("Mouse ScrollWheel") * 400;
            m_scrollerMoveDist += deltaWheel;
            if (deltaWheel != 0) 
            {
                m_scrollerMoveSpeed = deltaWheel;
            }
				
			//-------------- UPDATE SCROLLER POSITION FOR DECELERATION -------------
            if (Mathf.Abs(m_scrollerMoveSpeed) > 0)
            {
                // Moves the camera by the speed, then clamps its y between scrollerMinBounds and
                // 0.
                m_scrollerCam.transform.Translate(new Vector3(0, m_scrollerMoveSpeed, 0));
                Vector3 scrollerCamPos = m_scrollerCam.transform.position;
                // The lowest y is the visible span minus the content height; a 1080-pixel-high
                // screen with 1600 of content gives -520.
                float scrollerMinBounds = -m_scrollerContentHeight + m_scrollerBounds.height * m_scrollerCamScale.y;
                float scrollerMaxBounds = 0;
                if (scrollerCamPos.y < scrollerMinBounds)
                {
                    scrollerCamPos.y = scrollerMinBounds;

                }
                if (scrollerCamPos.y > scrollerMaxBounds)
                {
                    scrollerCamPos.y = scrollerMaxBounds;

                }
                m_scrollerCam.transform.position = scrollerCamPos;
                // Decay example: a speed of 10 goes to 8, 6.4, 5.12 and so on, and is zeroed once
                // it drops under 0.05, about 24 frames later.
                m_scrollerMoveSpeed *= 0.8f;
                if (Mathf.Abs(m_scrollerMoveSpeed) < 0.05f)
                {
                    m_scrollerMoveSpeed = 0;
                }
				
				
				//-------------- UPDATE KNOB POSITIO BASED ON CAMERA -------------	
                if (m_scrollerKnobSpriteId > 0 && m_scrollerContentHeight > 0f)
                {
                    // camY / minBounds runs from 0 at the top to 1 at the bottom. The knob y is
                    // bounds.y plus 45 scaled units, minus that fraction times (bounds height − 40
                    // scaled units).
                    m_shopSpriteEngine.setSpritePosition(m_scrollerKnobSpriteId, new Vector2((Main.m_globalSizeScale * m_scrollerScale * 208) + 30.0f, m_scrollerBounds.y + 45.0f * Main.m_globalSizeScale - scrollerCamPos.y / scrollerMinBounds * (m_scrollerBounds.height - (40.0f * Main.m_globalSizeScale))), true);
                }
            }
        }
		
		//------------ UPDATE ENGINES -------------
        m_scrollerEntityEngine.update();
        // The scroller engines are ticked every frame, whether or not a frame entity exists.
        m_scrollerSpriteEngine.update();
        m_scrollerFontEngine.update();
    }

    public static void removeShop()
    {
        // Saves the camera position for the next createScrollerCam.
        if (m_scrollerCam != null)
        {
            m_scrollerCamPos = m_scrollerCam.transform.position;
        }

        // Must follow createAchievement, which creates the header bar, the coin counter and the
        // scroller engines.
        m_headerBar.destroy();
        m_coinCounter.destroy();

        if (m_scrollerFrameEntityId > 0)
        {
            cleanScrollerFrame();
            m_entityEngine.removeEntity(m_scrollerFrameEntityId);
            m_scrollerFrameEntityId = -1;
        }
        m_scrollerEntityEngine.destroy();
        m_scrollerSpriteEngine.destroy();
        m_scrollerFontEngine.destroy();
        // Destroys the camera's GameObject and drops the reference; a new createAchievement has to
        // run before update or createScrollerContent are used again.
        UnityEngine.Object.Destroy(m_scrollerCam.gameObject);
        m_scrollerCam = null;
    }

    private static void addAchievement(string title, string description, SpriteFrame lockedFrame, SpriteFrame frame)
    {
        // Writes at the current count and then advances it; callers keep the total within
        // MAX_ACHIEVEMENTS_CAN_SHOW.
        s_schievements[achivementCount] = new AchievementsItem(title, description, lockedFrame, frame);
        achivementCount++;
    }

    public static void initAchievements()
    {
        // Refreshes AchievementList from prefs and from the online flags first, so the lock states
        // filtered below are current.
        Refreash_Achievements();   

        s_schievements = null;
        achivementCount = 0;
        s_schievements = new AchievementsItem[MAX_ACHIEVEMENTS_CAN_SHOW];

        // Counts down once per shown row; if fewer than five rows are shown, a single blank row is
        // appended.
        int nullCount = 5;

        string loadingText = Strings.get(StringID.HIGHSCORES_LOADING);
        loadingText = loadingText.Trim(new char[] { '.' });

        for (int i = 0; i < MAX_ACHIEVEMENTS_CAN_SHOW; i++)
        {
            // A row is shown unless the achievement is secret and still locked offline; a secret
            // but unlocked entry is listed.
            if (!AchievementList[i].IS_SECRET || (AchievementList[i].IS_SECRET && !AchievementList[i].IS_LOCKED_OFFLINE))
            {
                nullCount--;
                string _title = Strings.get(AchievementList[i].TITLE);
                // Descriptions longer than 50 characters are split onto two lines at a space near
                // character 50.
                string _desc = DevideStringBefore(Strings.get(AchievementList[i].DESCRIPTION), 50);
                addAchievement(_title, _desc, SpriteFrame.SHOP_ACHIEVEMENT_LOCK, SpriteFrame.SHOP_ACHIEVEMENT_UNLOCK);
            }
        }
        // Added only when at most four rows were shown, so the array of twenty cannot overflow.
        if (nullCount > 0)
        {
            nullCount--;
            addAchievement(string.Empty, string.Empty, SpriteFrame.SHOP_BLANK, SpriteFrame.SHOP_BLANK);
        }
    }

    public static void Refreash_Achievements()
    {
        // Does nothing until Unity is loaded.
        if (!Main.isUnityLoaded) return;

        // The first pass reads the stored keys. The loop then saves every achievement already
        // unlocked online to prefs, and the second pass re-sorts the list and fires the refresh
        // delegate with the new states.
        RefreshOfflineAchievementList();

        //--------------------  update local achievement for those which is already uploaded
        for (int i = 0; i < MAX_ACHIEVEMENTS_CAN_SHOW; i++)
        {
            if (!AchievementList[i].IS_LOCKED_ONLINE)
            {
                SaveOfflineAchievement(AchievementList[i].KEY);
                AchievementList[i].IS_LOCKED_OFFLINE = false;
            }
        }

        RefreshOfflineAchievementList();//update achievement icon

        // If the achievements screen is the one showing and the device is online, the state
        // machine changes to that same state so the list is rebuilt.
        if (Main.m_sceneManager != null && Main.m_menuScene != null && Main.m_sceneManager.getCurrentScene() == Main.m_menuScene && StateMachine.instance != null && StateMachine.instance.getCurrentState() == Main.m_menuScene.state_achievment && Main.Call_Delegate_IsInternetConnected())
        {
            StateMachine.instance.changeState(Main.m_menuScene.state_achievment, true);
        }
     }

    public static void Unlock_Achievement(AchievementManager.Achievement item)
    {
        // No break: every entry whose ID_GAME matches is updated, and because the lookup is by id,
        // the sort order of AchievementList does not matter.
        int achievementId = (int)item.AchievementId;
        
        for (int i = 0; i < MAX_ACHIEVEMENTS_CAN_SHOW; i++)
        {            
            // Matches on ID_GAME, the game's own id; ID is the id used online.
            if(achievementId == AchievementList[i].ID_GAME )
            {                
                SaveOfflineAchievement(AchievementList[i].KEY);
                AchievementList[i].IS_LOCKED_OFFLINE = false;

                //if the game is connected already, unlock new achievement if possible
                if (AchievementList[i].IS_LOCKED_ONLINE)
                {
                    // Sent online only while still locked there, followed by a refresh notice.
                    Main.Call_Delegate_AchievementUnlock(AchievementList[i]);
                    Main.Call_Delegate_RefrashOfflineAchievement();
                }
            }                
        }
    }

    public static void ForceUnlockAchievements()
    {
        // Only after a successful sign-in, each achievement whose key is in the stored prefs
        // string but still locked online is sent to the unlock delegate again.
        if (Main.is_SignInSucessful)
        {
            for (int i = 0; i < MAX_ACHIEVEMENTS_CAN_SHOW; i++)
            {
                if (PlayerPrefs.GetString("Achievement_Windows").Contains(AchievementList[i].KEY) && AchievementList[i].IS_LOCKED_ONLINE)
                {
                    Main.Call_Delegate_AchievementUnlock(AchievementList[i]);
                }       
            }
        }
    }
    
    public static void LoadOfflineAchievementList()
    {
        // Parallel arrays indexed 0 to 19 hold the key, online id, game id, and title and
        // description string ids, which are later combined into xboxAchievementItem entries.
        string[] m_key = new string[MAX_ACHIEVEMENTS_CAN_SHOW];
        int[] m_id = new int[MAX_ACHIEVEMENTS_CAN_SHOW];
        int[] m_id_game = new int[MAX_ACHIEVEMENTS_CAN_SHOW];
        StringID[] m_strId_title = new StringID[MAX_ACHIEVEMENTS_CAN_SHOW];
        StringID[] m_strId_desc = new StringID[MAX_ACHIEVEMENTS_CAN_SHOW];
        
        // Hidden achievements are matched by ID values wrapped in commas, so 4 does not match 14.
        string stealth_list = ",7,8,14,24,25,";
        
        // Each key is one distinct letter, so a Contains test on the concatenated prefs string
        // finds exactly one achievement.
        m_key[0] = "A";
        m_id_game[0] = 6;
        m_id[0] = 7;
        m_strId_title[0] = StringID.ACH_TIME_SHOP_TITLE;
        m_strId_desc[0] = StringID.ACH_TIME_SHOP;

        m_key[1] = "B";
        m_id_game[1] = 10;
        m_id[1] = 8;
        m_strId_title[1] = StringID.ACH_FART_TITLE;
        m_strId_desc[1] = StringID.ACH_FART;

        m_key[2] = "C";
        m_id_game[2] = 11;
        m_id[2] = 9;
        m_strId_title[2] = StringID.ACH_HIT_COWS_TITLE;
        m_strId_desc[2] = StringID.ACH_HIT_COWS;

        m_key[3] = "D";
        m_id_game[3] = 12;
        m_id[3] = 10;
        m_strId_title[3] = StringID.ACH_HIT_MINES_TITLE;
        m_strId_desc[3] = StringID.ACH_HIT_MINES;

        m_key[4] = "E";
        m_id_game[4] = 13;
        m_id[4] = 11;
        m_strId_title[4] = StringID.ACH_HIT_UFOS_TITLE;
        m_strId_desc[4] = StringID.ACH_HIT_UFOS;

        m_key[5] = "F";
        m_id_game[5] = 14;
        m_id[5] = 12;
        m_strId_title[5] = StringID.ACH_HIT_DUCKS_TITLE;
        m_strId_desc[5] = StringID.ACH_HIT_DUCKS;

        m_key[6] = "G";
        m_id_game[6] = 21;
        m_id[6] = 13;
        m_strId_title[6] = StringID.ACH_REFILL_TITLE;
        m_strId_desc[6] = StringID.ACH_REFILL;

        m_key[7] = "H";
        m_id_game[7] = 22;
        m_id[7] = 14;
        m_strId_title[7] = StringID.ACH_TIME_NOJETPACK_TITLE;
        m_strId_desc[7] = StringID.ACH_TIME_NOJETPACK;

        m_key[8] = "I";
        m_id_game[8] = 24;
        m_id[8] = 15;
        m_strId_title[8] = StringID.ACH_CRASH_TITLE;
        m_strId_desc[8] = StringID.ACH_CRASH;

        m_key[9] = "J";
        m_id_game[9] = 25;
        m_id[9] = 16;
        m_strId_title[9] = StringID.ACH_LAPS_AROUND_TITLE;
        m_strId_desc[9] = StringID.ACH_LAPS_AROUND;

        m_key[10] = "K";
        m_id_game[10] = 26;
        m_id[10] = 17;
        m_strId_title[10] = StringID.ACH_TIME_BURN_TITLE;
        m_strId_desc[10] = StringID.ACH_TIME_BURN;

        m_key[11] = "L";
        m_id_game[11] = 27;
        m_id[11] = 18;
        m_strId_title[11] = StringID.ACH_JETPACK_MAX_TITLE;
        m_strId_desc[11] = StringID.ACH_JETPACK_MAX;

        m_key[12] = "M";
        m_id_game[12] = 28;
        m_id[12] = 19;
        m_strId_title[12] = StringID.ACH_BAT_MAX_TITLE;
        m_strId_desc[12] = StringID.ACH_BAT_MAX;

        m_key[13] = "N";
        m_id_game[13] = 41;
        m_id[13] = 20;
        m_strId_title[13] = StringID.ACH_DISTANCE_TITLE;
        m_strId_desc[13] = StringID.ACH_DISTANCE;

        m_key[14] = "O";
        m_id_game[14] = 42;
        m_id[14] = 21;
        m_strId_title[14] = StringID.ACH_HIGH_SPEED_TITLE;
        m_strId_desc[14] = StringID.ACH_HIGH_SPEED;

        m_key[15] = "P";
        m_id_game[15] = 44;
        m_id[15] = 22;
        m_strId_title[15] = StringID.ACH_TIME_NOFAIL_TITLE;
        m_strId_desc[15] = StringID.ACH_TIME_NOFAIL;

        m_key[16] = "Q";
        m_id_game[16] = 45;
        m_id[16] = 23;
        m_strId_title[16] = StringID.ACH_UPGRADE_MAX_TITLE;
        m_strId_desc[16] = StringID.ACH_UPGRADE_MAX;

        m_key[17] = "R";
        m_id_game[17] = 46;
        m_id[17] = 24;
        m_strId_title[17] = StringID.ACH_ALL_COMPLETE_TITLE;
        m_strId_desc[17] = StringID.ACH_ALL_COMPLETE;

        m_key[18] = "S";
        m_id_game[18] = 47;
        m_id[18] = 25;
        m_strId_title[18] = StringID.ACH_ALL_HELMETS_TITLE;
        m_strId_desc[18] = StringID.ACH_ALL_HELMETS;

        m_key[19] = "T";
        m_id_game[19] = 49;
        m_id[19] = 26;
        m_strId_title[19] = StringID.ACH_ALL_MISSIONS_TITLE;
        m_strId_desc[19] = StringID.ACH_ALL_MISSIONS;

        //*******************OFFLINE ACHIEVEMENT CHANGES***************//
        AchievementList = new xboxAchievementItem[MAX_ACHIEVEMENTS_CAN_SHOW];

        for (int i = 0; i < MAX_ACHIEVEMENTS_CAN_SHOW; i++)
        {            
            // All entries start locked both offline and online; RefreshOfflineAchievementList then
            // updates them from prefs.
            bool is_locked_offline = true;
            bool is_locked_online = true;
            
            // The secret test uses the online id m_id; for example m_id[7] is 14, so ",14," is
            // found and entry 7 is secret.
            bool is_secret = stealth_list.Contains("," + m_id[i].ToString() + ",");
            AchievementList[i] = new xboxAchievementItem(m_key[i], m_id[i], m_id_game[i], m_strId_title[i], m_strId_desc[i], is_locked_offline, is_locked_online, is_secret);
        }
        
        offlineAchievementInitialzed = true;
    }

    public static void RefreshOfflineAchievementList()
    {
        // Builds the list on first use, even before Unity is loaded.
        if (AchievementList == null) LoadOfflineAchievementList();

        if (!Main.isUnityLoaded) return;

        string pref_list = null;

        bool pref_error = false;

        try
        {
            // Holds the keys unlocked so far, concatenated into one string.
            pref_list = PlayerPrefs.GetString("Achievement_Windows");   

            if(pref_list == null) pref_list = ".";
        }
        catch (Exception exception)
        {                 
            // A failed read falls back to "." and sets pref_error, which skips the write, the sort
            // and the notification below.
            FDebug.Log("Exception: " + exception);
            pref_list = ".";
            pref_error = true;
        }

        for (int i = 0; i < MAX_ACHIEVEMENTS_CAN_SHOW; i++)
        {
            // A key found in prefs marks the entry as unlocked offline.
            if (pref_list.Contains(AchievementList[i].KEY))                
            {
                AchievementList[i].IS_LOCKED_OFFLINE = false;
            }
            else if (!AchievementList[i].IS_LOCKED_ONLINE || !AchievementList[i].IS_LOCKED_OFFLINE)  //Save all achievements in first start 
            {
                // Otherwise, an entry already unlocked online or offline is marked and its key
                // appended; for example "AC" becomes "ACF" when F is unlocked online.
                AchievementList[i].IS_LOCKED_OFFLINE = false;
                if (!pref_list.Contains(AchievementList[i].KEY))
                    pref_list = pref_list + AchievementList[i].KEY;
            }                                
        }        

        if(!pref_error)
        {    
            try
            {
                // Writes the merged list back, then reorders AchievementList before listeners are
                // notified.
                PlayerPrefs.SetString("Achievement_Windows",pref_list);

                sortAchievementList();

                Main.Call_Delegate_RefrashOfflineAchievement();
            }
            catch (Exception exception)
            {
                FDebug.Log("Exception: " + exception);
                pref_error = true;
            }
        }
             
    }



    public static bool SaveOfflineAchievement(string key)
    {
        try
        {
            // Appends the key only if it is absent and flushes with PlayerPrefs.Save; returns true
            // even when the key was already stored, and false only when an exception was caught.
            string list = PlayerPrefs.GetString("Achievement_Windows");

            if (!list.Contains(key))
            {                
                if(list == null)  list = ".";      //file contain ".", so if it empty, file created with one letter which is dot "."               

                list = list + key;

                PlayerPrefs.SetString("Achievement_Windows", list);                
        
                PlayerPrefs.Save();
            }
            
            return true;
            
                
        }
        catch (Exception exception)
        {
            FDebug.Log("Exception: " + exception);
        }

        return false;
    }    

    public static string DevideStringBefore(string str, int length)
    {
        // Example: for a 60-character string and a length of 50, it scans indices 50 down to 1 and
        // turns the first space or newline it finds into a newline. Strings of 50 characters or
        // fewer, or with neither character in that range, come back unchanged.
        char[] chars = str.ToCharArray();

        if(chars.Length > length)
        {
            for(int i = length; i > 0; i--)
            {
                if(chars[i] == ' ' || chars[i] == '\n')
                { 
                    chars[i] = '\n';
                    break;
                }
            }
        }

        return new string( chars );
    }



    public static void sortAchievementList()
    {
        // Stable partition: entries unlocked offline come first, then locked ones, each group in
        // its previous order; if only entries 3 and 10 are unlocked, the order becomes 3, 10, 0,
        // 1, 2, 4 and so on.
        xboxAchievementItem[] sorted = new xboxAchievementItem[MAX_ACHIEVEMENTS_CAN_SHOW];

        int sortedCount = 0;
        
        for (int i = 0; i < MAX_ACHIEVEMENTS_CAN_SHOW; i++)
        {
            if (!AchievementList[i].IS_LOCKED_OFFLINE && sortedCount < MAX_ACHIEVEMENTS_CAN_SHOW)
            {
                sorted[sortedCount] = AchievementList[i];
                sortedCount++;
            }
        }

        for (int i = 0; i < MAX_ACHIEVEMENTS_CAN_SHOW; i++)
        {            
            if (AchievementList[i].IS_LOCKED_OFFLINE && sortedCount < MAX_ACHIEVEMENTS_CAN_SHOW)
            {
                sorted[sortedCount] = AchievementList[i];
                sortedCount++;
            }
        }

        // The list is replaced only when all twenty entries were placed.
        if (sortedCount == MAX_ACHIEVEMENTS_CAN_SHOW)
            AchievementList = sorted;
    }
}

/// <summary>
/// Holds one achievement's identity and state: its single-letter prefs key, online id ID, game-side
/// id ID_GAME, string ids for its text, and separate offline, online and secret flags.
/// </summary>
public class xboxAchievementItem
{
    public string KEY;
    public int ID;        
    public int ID_GAME;        
    public StringID TITLE;
    public StringID DESCRIPTION;
    public string ONLINE_TITLE;
    public string ONLINE_DESCRIPTION;
    public bool IS_LOCKED_OFFLINE;
    public bool IS_LOCKED_ONLINE;
    public bool IS_SECRET;

    public xboxAchievementItem(string key, int id, int id_game, StringID title, StringID desc, bool is_locked_offline, bool is_locked_online, bool is_secret)
    {
        KEY = key;
        ID = id;            
        ID_GAME = id_game;
        TITLE = title;
        DESCRIPTION = desc;
        // The online texts start as the "- - -" placeholder.
        ONLINE_TITLE = "- - -";
        ONLINE_DESCRIPTION = "- - -";
        IS_LOCKED_OFFLINE = is_locked_offline;
        IS_LOCKED_ONLINE = is_locked_online;
        IS_SECRET = is_secret;
    }
}
