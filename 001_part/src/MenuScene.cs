/*
 * Sets up, runs and tears down the menu scene. load creates the sprite, entity and font engines,
 * loads the item prefabs and builds the scrolling background, then calls initialize. initialize
 * places the light and camera and picks the first state from flags on Main. Each frame,
 * updateLogic advances the state machine and entity engines, and updateVisuals refreshes the
 * sprite and font engines. destroy releases what load and initialize created. The engine fields
 * are null until load has run, so updateLogic, updateVisuals and destroy depend on it having run
 * first.
 */
using System;
using System.Linq;
using UnityEngine;

public class MenuScene : IScene
{

/// STATES

  public IState state_mainMenu    = new MainMenuState();
  /// <summary>
  /// The state objects are built with the scene; initialize passes only state_info, state_splash,
  /// state_missionSelect or state_solarSystemSelect to the state machine.
  /// </summary>
  public IState state_info        = new InfoState();
  public IState state_missionSelect     = new MenuMissionsSelectState();
  public IState state_solarSystemSelect = new SolarSystemsState();
  public IState state_splash            = new SplashState();
  public IState state_menuGear          = new MenuGearState();
  public IState state_achievment        = new AchievementState();
  public IState state_leaderboard       = new LeaderboardState();
  public IState state_RTSmallScreen    = new WRT_SmallMenuPauseState();

/// ENGINE

  public FSpriteEngine m_flyingRabbidSpriteEngine;

  // STACK MACHINE
  public StateMachine m_stateMachine;
  public FEntityEngine m_bgEntityEngine; // 3D Scene SFX
  public FEntityEngine m_uiEntityEngine; // Ui notification entities

  public FSpriteEngine m_uiSpriteEngine; // UI Nav Menus
  public FSpriteEngine m_uiSpriteEngine3; // UI Nav Menus
  public FSpriteEngine m_shopSpriteEngine; // UI Shop
  public FSpriteEngine m_planetSpriteEngine; // 2D Planets
  public FSpriteEngine m_titleScreenSpriteEngine;
  public FSpriteEngine m_UIBackgroundSpriteEngine;

  // TITLESCREEN
  public GameObject prefab_titleScreenRabbid;

  // ENV
  public GameObject m_menuBg;
  public GameObject m_sceneLight;
  public TitleScreenFlyingRabbid m_titleScreenFlyingRabbid;

  // ASSETS

  public FFontEngine m_fontEngineSmall; 
  public FFontEngine m_fontEngineBig; 

  /// <summary>
  /// Extra horizontal shift added to the camera position whenever updateMenuBg repositions the
  /// background; it starts at 0 and changes only through setMenuBgXOffset.
  /// </summary>
  private float m_menuBgXOffset = 0f;

///LOADING UI
  public void showLoadingScreen()
  {
    // Progress goes back to 0 on both show and hide, so each loading screen starts from empty.
    LoadingScreen.is_ScreenOn = true;
    LoadingScreen.Curr_Progress = 0.0f;
  }
  
  public void hideLoadingScreen()
  {
    LoadingScreen.is_ScreenOn = false;
    LoadingScreen.Curr_Progress = 0.0f;
  }

///LOADING

  public void load()
  {
    // Instantiate engines
    this.m_flyingRabbidSpriteEngine = new FSpriteEngine(
        ResourcesDataBank.Instance.SpriteSheetMaterial, 
        Main.m_mainCam, 8, 600, 1024, 512, 
        true, true);

    // Instantiate engines
    this.m_stateMachine = new StateMachine();
    this.m_bgEntityEngine = new FEntityEngine(50, Main.m_mainCam, 0);
    this.m_uiEntityEngine = new FEntityEngine(200, Main.m_uiCam, 8);
    // UiNotifications gets the UI entity engine here, so it has to be created on the line above
    // first.
    UiNotifications.setEntityEngine(m_uiEntityEngine);

    m_uiSpriteEngine    = new FSpriteEngine(ResourcesDataBank.Instance.MenuSheetMaterial, Main.m_uiCam, 8, 400, 1024, 1024, false); 
    m_planetSpriteEngine    = new FSpriteEngine(ResourcesDataBank.Instance.SolarSystemSheetMaterial, Main.m_uiCam, 8, 100, 1500, 2145, false); 
    m_uiSpriteEngine3    = new FSpriteEngine(ResourcesDataBank.Instance.MenuSheet3Material,Main.m_uiCam, 8, 100, 1024, 1024, false); 
    m_titleScreenSpriteEngine = new FSpriteEngine(ResourcesDataBank.Instance.TitleScreenSheetMaterial, Main.m_uiCam, 8, 100, 2048, 2048, false); 
    m_shopSpriteEngine  = new FSpriteEngine(ResourcesDataBank.Instance.ShopSheetMaterial, Main.m_uiCam, 8, 100, 1992, 1418, false); 
    m_UIBackgroundSpriteEngine = new FSpriteEngine(ResourcesDataBank.Instance.UiBackgroundSheetMaterial, Main.m_uiCam, 8, 500, 1024, 128, false); 
    // Moves the background sprite engine's object to z 0.1, setting it apart in depth from the
    // other UI sprite engines, which are not moved here.
    m_UIBackgroundSpriteEngine.m_gameObject.transform.position = new Vector3(0f,0f,0.1f);



    // Item prefabs are loaded at the levels or selection read from RabbidItems, so the upgrade
    // screen rabbit reflects the player's current gear.
    RabbidItems.loadRocketPackPrefab(RabbidItems.getRocketItemLevel(true));
    RabbidItems.loadBatPrefab(RabbidItems.getBatItemLevel(true));
    RabbidItems.loadHatPrefab(RabbidItems.getPlayerSelectedHat());
    RabbidItems.loadUpgradeScreenRabbit();
    
    m_fontEngineSmall = new FFontEngine(ResourcesDataBank.Instance.BillyFontMaterial, 800, Main.m_uiCam, 8, false, new FCrop(0,0,0,0), ResourcesDataBank.Instance.BillyFontProperties, Shader.Find("Font_bg"), true, 1f);
    m_fontEngineSmall.m_charSpacingScale = 1f;
    m_fontEngineSmall.setGlobalScale(0.6f);

    m_fontEngineBig = new FFontEngine(ResourcesDataBank.Instance.RabbidsGoHomeFontMaterial, 800, Main.m_uiCam, 8, false, new FCrop(0,0,0,0), ResourcesDataBank.Instance.RabbidsGoHomeFontProperties, Shader.Find("Font_bg"), true, 1f);
    m_fontEngineBig.m_charSpacingScale = 1f;
    m_fontEngineBig.setGlobalScale(0.75f);

    // The "as GameObject" cast leaves the field null if the asset is missing or is not a
    // GameObject.
    prefab_titleScreenRabbid = Resources.Load("InGame/Characters/UpgradeRabbit/rabbid_titlescreenPrefab") as GameObject;

    // This has to come before initialize, because initialize calls updateMenuBg, which reads
    // m_menuBg.
    this.generateMenuBg();

    m_titleScreenFlyingRabbid = new TitleScreenFlyingRabbid(Vector2.zero); 



    FDebug.Log("Menuscene loaded");

    this.initialize();

  }

  /// <summary>
  /// Lays out the background tiles in a temporary engine, keeps a GameObject copy of the result and
  /// destroys the engine, so only the copy stays alive in the scene.
  /// </summary>
  private void generateMenuBg()
  {
    FSpriteEngine engine = new FSpriteEngine(
        ResourcesDataBank.Instance.MenuBackgroundSheetMaterial, 
        Main.m_mainCam, 0, 30, 1024, 1024, true, false);

    int numBackground = 7;
    // Integer division gives 7 / 2 = 3, so x starts at -3072 and the tiles sit at -3072, -2048, …,
    // 3072, evenly spread around 0.
    float x = -1024 * (numBackground / 2);

    for (int i = 0; i < numBackground; i++)
    {
      int backgroundIndex = engine.addSprite(new Vector2(x, 0), new FFrame(0, 0, 1024, 1024));
      engine.setSpriteDimensions(backgroundIndex, 1024, 1024);
      engine.setSpriteColor(backgroundIndex, Color.white);
      x += 1024;
    }

    // The copy is taken before engine.destroy so the background still exists after its engine is
    // gone.
    m_menuBg = engine.cloneAsGameObject();
    m_menuBg.name = "Menu Background";
    engine.destroy();
  }

  public void setMenuBgXOffset(float xOffset)
  {
    m_menuBgXOffset = xOffset;
  }
  
  private void updateMenuBg()
  {
    // Keeps the background locked to the camera, 900 units further along z and shifted by
    // m_menuBgXOffset, so it moves with every camera move.
    m_menuBg.transform.position = Main.m_mainCamTransform.position + new Vector3(m_menuBgXOffset,0,900);
  }

/// INITIALIZE
  public void initialize() 
  {
    // ___________ SCENE LIGHT ___________
    m_sceneLight = new GameObject("SUN");
    m_sceneLight.AddComponent("Light");
    m_sceneLight.light.range = 20000;
    m_sceneLight.light.type = LightType.Spot;
    m_sceneLight.light.color = ToolBox.getColor(255, 245, 198);
    m_sceneLight.transform.position = new Vector3(-10000f, 10000f, 0f);
    m_sceneLight.transform.rotation = Quaternion.Euler(new Vector3(10f, 40f, 50f));
    m_sceneLight.light.intensity = 0.4f;

    Main.m_mainCamTransform.position = new Vector3(200f, 600f, 500f);
    Main.UpdateCameraFarClipPlane(500);

    updateMenuBg();

    // Priority order: returning from game end opens info, then the splash, then mission select
    // after a game scene, otherwise solar system select. cameFromSplash and cameFromGameScene are
    // cleared once used; CameFromGameEnd is not cleared here.
    if (Main.CameFromGameEnd) {
      m_stateMachine.changeState( this.state_info, true);
    }
    else if (Main.cameFromSplash) {
      Main.m_soundEngine.removeAllSounds();
      m_stateMachine.changeState( this.state_splash, true);
      Main.cameFromSplash = false;
    }

    //change to missions if we are coming back from the game

    else 
    {
      Main.m_soundEngine.removeAllSounds();
       if( Main.cameFromGameScene) {
         m_stateMachine.changeState( this.state_missionSelect, true);
         Main.cameFromGameScene = false;
       }
       else 
       {
         m_stateMachine.changeState( this.state_solarSystemSelect, true);
       }
    }

    // On the game-end path, sounds are not cleared and the first music is not started, so whatever
    // audio is already playing carries on.
    if (!Main.CameFromGameEnd) {
      AudioStorage.playFirstMusic (HSound.BIGBANG_MAIN_FULLMIX, HSound.CHILI_WITHOUTVOCALS_01, 1.0f, "firstMusic");
    }
  }
 

/// RUNNING  

  public void updateLogic()
  {
    // The state machine runs first, so a state change in this frame happens before the entity
    // engines and fonts update.
    m_stateMachine.update(true);


    this.m_uiEntityEngine.update();

    updateMenuBg();

    m_bgEntityEngine.update();

    m_fontEngineSmall.update();
    m_fontEngineBig.update();
  }
 
  
  /// <summary>
  /// Main's shared font engines are refreshed here, while the scene's own font engines are updated
  /// in updateLogic.
  /// </summary>
  public void updateVisuals()
  {
    m_uiSpriteEngine.update();
    m_uiSpriteEngine3.update();
    m_titleScreenSpriteEngine.update();
    m_shopSpriteEngine.update();
    m_UIBackgroundSpriteEngine.update();
    m_planetSpriteEngine.update();

    Main.m_fontEngineSmall.update();
    Main.m_fontEngineBig.update();

    this.m_flyingRabbidSpriteEngine.update();
  }

/// ENDING

  public void destroy()
  {
    UnityEngine.Object.Destroy(m_sceneLight);
    UnityEngine.Object.Destroy(m_menuBg);

    m_stateMachine.destroy();
    m_bgEntityEngine.destroy();
    m_uiEntityEngine.destroy();
    m_uiSpriteEngine.destroy();
    m_uiSpriteEngine3.destroy();
    m_shopSpriteEngine.destroy();
    m_UIBackgroundSpriteEngine.destroy();
    m_planetSpriteEngine.destroy();
    m_titleScreenSpriteEngine.destroy();
    
    // Main's font engines are only cleared, while the scene's own font engines below are
    // destroyed.
    Main.m_fontEngineSmall.clear();
    Main.m_fontEngineBig.clear();

    m_fontEngineSmall.destroy();
    m_fontEngineBig.destroy();

    m_flyingRabbidSpriteEngine.destroy();
    m_titleScreenFlyingRabbid.destroy();

  }

}
