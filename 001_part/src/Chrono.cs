/*
 * Shows a mission timer at the top centre of the screen as a coloured gradient bar over a grey
 * bar, with three stars whose off sprites are revealed one by one as time passes. Awake creates
 * every sprite using the first mission's time objectives. Reset loads the selected mission's
 * objectives, returns to three stars and green, and sets both bars' cutoff. Update runs each
 * frame: it drives the bar's cutoff from Timer.TimerValue and steps through ChronoState, turning
 * the bar orange and then red and revealing an off star at each step. show re-reads the screen
 * size and scale through Reposition before making the sprites visible, and hide hides them.
 */
using System.Collections.Generic;
using UnityEngine;
public class Chrono : MonoBehaviour
{
    private GameScene m_scene;

    /// <summary>
    /// The state only moves forward in Update, from ThreeStars to TwoStars to OneStar; Reset puts
    /// it back to ThreeStars.
    /// </summary>
    private ChronoState m_chronoState;

    /// <summary>
    /// The bar is green at three stars, orange at two and red at one; grey is used for the
    /// background bar.
    /// </summary>
    private readonly Color m_green = ToolBox.getDoubleColor(83, 209, 1, 255);

    private readonly Color m_orange = ToolBox.getDoubleColor(255, 209, 39, 255);

    private readonly Color m_red = ToolBox.getDoubleColor(217, 14, 0, 255);

    private readonly Color m_grey = ToolBox.getDoubleColor(108, 108, 108, 255);

    private FSpriteEngine m_gradientSpriteEngine;

    private FSpriteEngine m_gradientBackgroundSpriteEngine;

    private FSpriteEngine m_chronoSpriteEngine;

    private FSpriteEngine m_rabbidsHeadSpriteEngine;

    private int m_gradientSpriteId;

    private int m_backgroundGradientSpriteId;

    private int m_timerBgSpritieId;

    private int m_timerBorderSpritieId;

    /// <summary>
    /// Star offsets from m_pos in unscaled units, for the left, middle and right stars; the middle
    /// star is 5 units higher.
    /// </summary>
    private Vector2[] m_starPosition = new Vector2[3];

    /// <summary>
    /// Each star has an on sprite and an off sprite at the same spot; making the off sprite visible
    /// marks that star as lost.
    /// </summary>
    private int[] m_starSpriteIdsOn = new int[3];

    private int[] m_starSpriteIdsOff = new int[3];

    private Vector2 m_pos;

    /// <summary>
    /// The timer value at which the bar turns orange and the right star is lost, taken from time
    /// objective 0.
    /// </summary>
    private float m_changeColorDelay;

    /// <summary>
    /// The timer value at which the bar reaches its end, taken from time objective 1. It is a
    /// divisor in Update and Reset, so it must be non-zero for progress to be a finite ratio.
    /// </summary>
    private float m_fullChronoDelay;

    private List<GameDataBank.MissionTimeConfigurationClass> m_timeObjectives = new List<GameDataBank.MissionTimeConfigurationClass>();

    private void Awake()
    {
        m_scene = Main.m_gameScene;
        m_chronoSpriteEngine = m_scene.m_UIBackgroundSpriteEngine;
        m_gradientSpriteEngine = m_scene.m_gradientSpriteEngine;
        m_gradientBackgroundSpriteEngine = m_scene.m_gradientBackgroundSpriteEngine;
        m_rabbidsHeadSpriteEngine = m_scene.m_uiSpriteEngine;

        // The first mission of the first solar system is used until Reset loads the selected
        // mission; both need at least two time objectives.
        m_timeObjectives = GameDataBank.Instance.MissionsConfiguration.SolarSystems[0].Missions[0].TimeObjectives;
        m_changeColorDelay = m_timeObjectives[0].TimeObjective;
        m_fullChronoDelay = m_timeObjectives[1].TimeObjective;

        // With a global scale of 1, l_scale is 0.5 and the timer sits 30 units below half the
        // screen height.
        float l_scale = 0.5f * Main.m_globalSizeScale;
        m_pos = new Vector2(0f, Screen.height * 0.5f - 60f * l_scale);

        m_starPosition[0] = new Vector2(-40f, 30f);
        m_starPosition[1] = new Vector2(0f, 35f);
        m_starPosition[2] = new Vector2(40f, 30f);

        for (int i = 0; i < 3; ++i)
        {
            FFrame frameOn = FrameData.get(SpriteFrame.MENU1_MISSION_COMPLETE_RABBID_STAR_ON);
            FFrame frameOff = FrameData.get(SpriteFrame.MENU1_MISSION_COMPLETE_RABBID_STAR_OFF);
            m_starSpriteIdsOn[i] = m_rabbidsHeadSpriteEngine.addSprite(m_pos + m_starPosition[i] * l_scale, frameOn);
            m_starSpriteIdsOff[i] = m_rabbidsHeadSpriteEngine.addSprite(m_pos + m_starPosition[i] * l_scale, frameOff);
            m_rabbidsHeadSpriteEngine.setSpriteScale(m_starSpriteIdsOn[i], 0.4f * l_scale);
            m_rabbidsHeadSpriteEngine.setSpriteScale(m_starSpriteIdsOff[i], 0.4f * l_scale);
            // The off stars start hidden, so all three stars read as earned.
            m_rabbidsHeadSpriteEngine.setSpriteVisibility(m_starSpriteIdsOff[i], false, false);
            m_rabbidsHeadSpriteEngine.setSpriteOrder(m_starSpriteIdsOff[i], 10, false);
        }

        FFrame gradientFrame = FrameData.get(SpriteFrame.CHRONO_GRADIENT);
        FFrame backgroundFrame = FrameData.get(SpriteFrame.UIB_CHRONO_BG);
        // Both gradient bars use the same frame and the same position, 4 units below m_pos after
        // scaling.
        m_gradientSpriteId = m_gradientSpriteEngine.addSprite(m_pos + new Vector2(0f, -8f) * l_scale, gradientFrame);
        m_gradientSpriteEngine.setSpriteScale(m_gradientSpriteId, 1f * l_scale);
        // Colours are set on each engine's material rather than on a single sprite.
        m_gradientSpriteEngine.m_material.SetColor("_Emission", m_green);
        m_gradientSpriteEngine.m_material.SetColor("_Color", m_green);
        m_backgroundGradientSpriteId = m_gradientBackgroundSpriteEngine.addSprite(m_pos + new Vector2(0f, -8f) * l_scale, gradientFrame);
        m_gradientBackgroundSpriteEngine.setSpriteScale(m_backgroundGradientSpriteId, 1f * l_scale);
        m_gradientBackgroundSpriteEngine.m_material.SetColor("_Emission", m_grey);
        m_gradientBackgroundSpriteEngine.m_material.SetColor("_Color", m_grey);
        m_timerBgSpritieId = m_chronoSpriteEngine.addSprite(m_pos, backgroundFrame);
        m_chronoSpriteEngine.setSpriteScale(m_timerBgSpritieId, l_scale);

        FFrame frameTimerBorder = FrameData.get(SpriteFrame.UIB_CHRONO_BORDER);
        m_timerBorderSpritieId = m_rabbidsHeadSpriteEngine.addSprite(m_pos, frameTimerBorder);
        m_rabbidsHeadSpriteEngine.setSpriteScale(m_timerBorderSpritieId, l_scale);
    }

    /// <summary>
    /// Recomputes every position and scale from the current Screen.height and
    /// Main.m_globalSizeScale, using the same values as Awake but without creating sprites. show
    /// calls it so that a resolution or scale change is picked up.
    /// </summary>
    private void Reposition()
    {
        float l_scale = 0.5f * Main.m_globalSizeScale;
        m_pos = new Vector2(0f, Screen.height * 0.5f - 60f * l_scale);

        m_starPosition[0] = new Vector2(-40f, 30f);
        m_starPosition[1] = new Vector2(0f, 35f);
        m_starPosition[2] = new Vector2(40f, 30f);

        for (int i = 0; i < 3; ++i)
        {
            m_rabbidsHeadSpriteEngine.setSpritePosition(m_starSpriteIdsOn[i], m_pos + m_starPosition[i] * l_scale, false);
            m_rabbidsHeadSpriteEngine.setSpritePosition(m_starSpriteIdsOff[i], m_pos + m_starPosition[i] * l_scale, false);
            m_rabbidsHeadSpriteEngine.setSpriteScale(m_starSpriteIdsOn[i], 0.4f * l_scale);
            m_rabbidsHeadSpriteEngine.setSpriteScale(m_starSpriteIdsOff[i], 0.4f * l_scale);
        }

        m_gradientSpriteEngine.setSpritePosition(m_gradientSpriteId, m_pos + new Vector2(0f, -8f) * l_scale, false);
        m_gradientSpriteEngine.setSpriteScale(m_gradientSpriteId, 1f * l_scale);
        m_gradientBackgroundSpriteEngine.setSpritePosition(m_backgroundGradientSpriteId, m_pos + new Vector2(0f, -8f) * l_scale, false);
        m_gradientBackgroundSpriteEngine.setSpriteScale(m_backgroundGradientSpriteId, 1f * l_scale);
        m_chronoSpriteEngine.setSpritePosition(m_timerBgSpritieId, m_pos, false);
        m_chronoSpriteEngine.setSpriteScale(m_timerBgSpritieId, l_scale);
        m_rabbidsHeadSpriteEngine.setSpritePosition(m_timerBorderSpritieId, m_pos, false);
        m_rabbidsHeadSpriteEngine.setSpriteScale(m_timerBorderSpritieId, l_scale);
    }

    public void Reset()
    {
        for (int i = 0; i < 3; ++i)
        {
            m_rabbidsHeadSpriteEngine.setSpriteVisibility(m_starSpriteIdsOff[i], false, false);
        }

        // The selected mission's objectives replace the ones loaded in Awake; index 0 is the
        // colour change time and index 1 the full time.
        m_timeObjectives = GameDataBank.Instance.MissionsConfiguration.SolarSystems[Main.selectedSolarSystem].Missions[Main.selectedMission].TimeObjectives;
        m_changeColorDelay = m_timeObjectives[0].TimeObjective;
        m_fullChronoDelay = m_timeObjectives[1].TimeObjective;

        m_chronoState = ChronoState.ThreeStars;

        m_gradientSpriteEngine.m_material.SetColor("_Emission", m_green);
        m_gradientSpriteEngine.m_material.SetColor("_Color", m_green);
        m_gradientSpriteEngine.m_material.SetFloat("Cutoff", 1f - Mathf.Lerp(0f, 1f, m_changeColorDelay / m_fullChronoDelay));
        m_gradientBackgroundSpriteEngine.m_material.SetColor("_Emission", m_grey);
        m_gradientBackgroundSpriteEngine.m_material.SetColor("_Color", m_grey);
        // The background cutoff marks where the bar will stand at the colour change, on the same
        // 0.9 scale Update uses. With objectives 30 and 60, this gives 1 - 27/60 = 0.55.
        m_gradientBackgroundSpriteEngine.m_material.SetFloat("_Cutoff", 1f - (m_changeColorDelay * 0.9f) / m_fullChronoDelay);
    }

    private void Update()
    {
        // Lerp from 0 to 1 returns the clamped ratio unchanged, and Min caps it at 0.9, so the
        // cutoff never drops below 0.1. With a full time of 60, timer 30 gives progress 0.45 and
        // cutoff 0.55; from timer 60 on, progress stays at 0.9.
        float progress = Mathf.Lerp(0f, 1f, Mathf.Min(0.9f, (Timer.TimerValue * 0.9f) / m_fullChronoDelay));
        m_gradientSpriteEngine.m_material.SetFloat("_Cutoff", 1f - progress);
        // The state check makes each stage change happen only once.
        if (m_chronoState == ChronoState.ThreeStars && Timer.TimerValue >= m_changeColorDelay)
        {
            m_gradientSpriteEngine.m_material.SetColor("_Emission", m_orange);
            m_gradientSpriteEngine.m_material.SetColor("_Color", m_orange);
            m_chronoState = ChronoState.TwoStars;
            // Losing the first star reveals the right star's off sprite, and the middle star
            // follows at the red stage; Update never reveals the left star's off sprite.
            m_rabbidsHeadSpriteEngine.setSpriteVisibility(m_starSpriteIdsOff[2], true, false);
        }

        // The equality check works because Min returns 0.9f itself once the timer reaches
        // m_fullChronoDelay. Both stage changes can happen in the same frame if the timer is
        // already past both values.
        if (m_chronoState == ChronoState.TwoStars && progress == 0.9f)
        {
            m_gradientSpriteEngine.m_material.SetColor("_Emission", m_red);
            m_gradientSpriteEngine.m_material.SetColor("_Color", m_red);
            m_chronoState = ChronoState.OneStar;
            m_rabbidsHeadSpriteEngine.setSpriteVisibility(m_starSpriteIdsOff[1], true, false);
        }
    }

    public void hide()
    {
        m_chronoSpriteEngine.setSpriteVisibility(m_timerBgSpritieId, false, true);
        m_gradientSpriteEngine.setSpriteVisibility(m_gradientSpriteId, false, true);
        m_gradientBackgroundSpriteEngine.setSpriteVisibility(m_backgroundGradientSpriteId, false, true);
        m_chronoSpriteEngine.setSpriteVisibility(m_timerBgSpritieId, false, true);
        m_rabbidsHeadSpriteEngine.setSpriteVisibility(m_timerBorderSpritieId, false, true);

        for (int i = 0; i < 3; ++i)
        {
            m_rabbidsHeadSpriteEngine.setSpriteVisibility(m_starSpriteIdsOn[i], false, true);
            // Off stars are shrunk to zero instead of hidden, which leaves their visibility
            // unchanged, since that visibility records which stars were lost.
            m_rabbidsHeadSpriteEngine.setSpriteScale(m_starSpriteIdsOff[i], 0f);
        }
    }

    public void show()
    {
        // Repositioning first makes the sprites appear at positions that match the current screen
        // size.
        this.Reposition();
        m_chronoSpriteEngine.setSpriteVisibility(m_timerBgSpritieId, true, true);
        m_gradientSpriteEngine.setSpriteVisibility(m_gradientSpriteId, true, true);
        m_gradientBackgroundSpriteEngine.setSpriteVisibility(m_backgroundGradientSpriteId, true, true);
        m_chronoSpriteEngine.setSpriteVisibility(m_timerBgSpritieId, true, true);
        m_rabbidsHeadSpriteEngine.setSpriteVisibility(m_timerBorderSpritieId, true, true);

        for (int i = 0; i < 3; ++i)
        {
            m_rabbidsHeadSpriteEngine.setSpriteVisibility(m_starSpriteIdsOn[i], true, true);
            // 0.4 × global / 2 equals 0.4 × l_scale, the same star scale Awake and Reposition use,
            // which undoes hide's zero scale.
            m_rabbidsHeadSpriteEngine.setSpriteScale(m_starSpriteIdsOff[i], 0.4f * Main.m_globalSizeScale / 2f);
        }
    }
}
