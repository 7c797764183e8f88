/*
 * Runs the mission-selection menu for the solar system held in Main.selectedSolarSystem. enter
 * loads that system's missions and builds one button per mission inside a MenuSelectMission menu,
 * plus a MissionSelection header and a shop button; execute polls them every tick, and exit
 * destroys them. A mission is locked when it is not the first, has no won stars, and the mission
 * before it also has no won stars, unless demo mode is on. Pressing a playable mission stores its
 * index in Main.selectedMission and switches to the game scene. Back returns to the solar-system
 * state, and the shop button opens the gear state.
 */
using UnityEngine;


public class MenuMissionsSelectState : State
{
    /// <summary>
    /// Size of the fixed button array: enter writes one slot per mission index, so
    /// Missions.missionCount must not exceed 15.
    /// </summary>
    const int MAX_BUTTONS = 15;

    private MenuScene m_scene;
    private MenuPanelHoriz m_panel;
    private MissionSelection m_missionSelectionScreen;
    private MenuSelectMission m_centerMenu;
    private MenuButton m_shopButton;
    private bool m_adminMode;
    private bool m_demoMode=false;
    /// <summary>
    /// Slot index equals mission index. Slots past missionCount stay null, and execute skips them.
    /// </summary>
    private SelectMissionButton[] m_missionButtons = new SelectMissionButton[MAX_BUTTONS];
    public MenuMissionsSelectState()
    {
    }

    public override void enter(IStatedObject _parent)
    {
        m_scene = Main.m_menuScene;

        // Must run before the loop below, which reads Missions.missionCount and won stars for this
        // system.
        Missions.load(Main.selectedSolarSystem);
        
        m_demoMode = Main.IsDemoModeEnabled();

        Vector2 horizButtonAnchor = new Vector2(-30f, 0f) * Main.m_globalSizeScale;

        m_centerMenu = new MenuSelectMission(new Vector2(-125f * Main.m_globalSizeScale, (Screen.height / 2 - 95f * Main.m_globalSizeScale)), 14, m_scene.m_uiEntityEngine,
            m_scene.m_uiSpriteEngine3, Main.m_fontEngineSmall);

        for (int i = 0; i < Missions.missionCount; i++)
        {
            int wonStars = Missions.GetWonStars(Main.selectedSolarSystem, i);
            // Mission 0 is never locked. For example, mission 2 with 0 stars after a mission 1
            // with 0 stars is locked, but if mission 1 has 1 or more stars, mission 2 is playable.
            if (i > 0 && wonStars <= 0 && Missions.GetWonStars(Main.selectedSolarSystem, i - 1) == 0 && !m_demoMode)
            {
                m_missionButtons[i] = m_centerMenu.addBasicButton(Vector2.zero * Main.m_globalSizeScale, 1.05f, 0.8f, false, 0, SpriteFrame.MISSION_SELECTION_BG_LOCKED, wonStars, false);
                m_missionButtons[i].setLocked();
            }
            else
            {
                m_missionButtons[i] = m_centerMenu.addBasicButton(Vector2.zero * Main.m_globalSizeScale, 1.05f, 0.8f, false, 0, SpriteFrame.MISSION_SELECTION_BG, wonStars, true);
            }
        }

        m_missionSelectionScreen = new MissionSelection(m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine3, true, horizButtonAnchor);

        // shop button
        m_shopButton = new MenuButton(FrameData.get(SpriteFrame.MENU1_SHOP_BUTTON), new Vector2(0, 72f) * Main.m_globalSizeScale + new Vector2(-Screen.width * 0.5f + 50f * Main.m_globalSizeScale, -Screen.height * 0.5f - 38f * Main.m_globalSizeScale), 0.45f, m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, FAlign.CENTER, FAlign.CENTER, false);
        // Reads AdminMode from the Main object in the scene. It lets execute start locked missions
        // anyway.
        m_adminMode = ((Main)UnityEngine.Object.FindObjectOfType(typeof(Main))).AdminMode;
    }

    public override void execute()
    {
        // Back takes priority over the shop. The button loop below still runs in the same tick
        // after either state change.
        if (m_missionSelectionScreen.m_headerBar.m_backButton.wasReleased || Main.BACK_KEY_PRESSED)
        {
            // Cleared so the next state does not also react to the same back press.
            Main.BACK_KEY_PRESSED = false;
            m_scene.m_stateMachine.changeState(m_scene.state_solarSystemSelect, true);
        }
        else if (m_shopButton.wasReleased)
        {
            m_scene.m_stateMachine.changeState(m_scene.state_menuGear, true);
        }

        for (int i = 0; i < m_missionButtons.Length; i++)
        {
            if (m_missionButtons[i] != null)
            {
                if (m_missionButtons[i].wasReleased)
                {
                    // Because enter never locks buttons in demo mode, this branch is only reached
                    // outside it. Locked missions play the invalid sound, and only admin mode
                    // continues into the game.
                    if (m_missionButtons[i].isLocked && !m_demoMode)
                    {
                        Main.m_soundEngine.playSound(AudioStorage.get(HSound.UI_INVALID_01), 1f, false);
                        if (m_adminMode)
                        {
                            Main.selectedMission = i;
                            Main.m_sceneManager.changeScene(Main.m_gameScene);
                        }
                    }
                    else
                    {
                        Main.m_soundEngine.playSound(AudioStorage.get(HSound.BUTTON_SELECT_GALAXY), 1f, false);
                        Main.selectedMission = i;
                        Main.m_sceneManager.changeScene(Main.m_gameScene);
                    }
                }
            }
        }
    }

    public override void exit()
    {
        // m_panel is null-checked because enter does not create it.
        if (m_panel != null)
        {
            m_panel.destroy();
            m_panel = null;
        }

        m_centerMenu.destroy();
        m_missionSelectionScreen.destroy();
        m_shopButton.destroy();

        // Discards pending touches so a release on this screen is not seen by the next state.
        FTouchManager.flushTouches();
    }
}
