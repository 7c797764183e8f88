/*
 * Displays the rabbid on the upgrade screen as a mesh that follows the main camera, wears the
 * rocket pack, bat and hat, and reacts to taps. Its position is kept in camera-relative m_pos and
 * eased toward m_targetPos in update, so MoveTo glides while setPosition jumps. The item switch
 * methods rebuild one attachment and play its show animation, and rotateToBase restores the pose
 * plus an offset. Update also cycles random idle animations and, through a full-screen invisible
 * button, plays a shout on tap and counts it in BwaCounter.
 */
using UnityEngine;
using System;

public class UpgradeScreenRabbit : IEntityLogic
{

    private int m_entityId;
    private FEntityEngine m_entityEngine;

    /// <summary>
    /// Offset from the main camera position, not a world position; the entity is placed at the
    /// camera position plus this value.
    /// </summary>
    private Vector3 m_pos;
    private Vector3 m_targetPos;
    private bool useTransition;

    private GameObject m_rocketPackItem;
    private GameObject m_batItem;

    /// <summary>
    /// Base pose with a yaw of 230 degrees; each pose reset also adds a -15 degree tilt about X.
    /// </summary>
    private Quaternion m_baseRotation = Quaternion.Euler(new Vector3(0f, 230f, 0f));

    private GameObject m_rabbidMesh;

    private bool willScream;

    private MenuButton m_rabbidRotButton;
    private int m_bwaCounter;

    private GameObject m_hatGameObject;

    private float m_rabbitScale = 1.5f;

    /// <summary>
    /// Blocks new idle picks for a few updates after one starts.
    /// </summary>
    private int animPlayTimer;

    public UpgradeScreenRabbit(FEntityEngine entityEngine, FEntityEngine uiEntityEngine, bool useTransition)
    {
        m_entityEngine = entityEngine;

        
        Vector3 distFromCam = new Vector3(20, -400, 700);
        m_pos = distFromCam;

        // The target is (20, -100, 500), which is 300 up and 200 closer than the start. Without
        // the transition the rabbit starts there directly.
        m_targetPos = m_pos + new Vector3(0, 300, -200);

        if (!useTransition)
        {
            m_pos = m_targetPos;
        }    

        m_entityId = m_entityEngine.addEntity(EntityType.UiElement, Main.m_mainCamTransform.position + m_pos);
        if (m_entityId >= 0)
        {
            m_entityEngine.initEntityLogic(m_entityId, this);

            m_rabbidMesh = m_entityEngine.createEntityGameObject(m_entityId, RabbidItems.upgradeScreenRabbitPrefab, 1f, false);


            // The rocket pack, bat and hat attach to the rabbit mesh at scale 2.76.
            m_rocketPackItem = RabbidItems.addRocketPackToGameObject(m_rabbidMesh.transform, 2.76f);
            m_batItem = RabbidItems.addBatToGameObject(m_rabbidMesh.transform, 2.76f);

            m_hatGameObject = RabbidItems.addHatToGameObject(m_rabbidMesh.transform, 2.76f);

            m_rabbidMesh.transform.rotation = m_baseRotation;

            m_rabbidMesh.transform.Rotate(new Vector3(1, 0, 0), -15);

            m_entityEngine.setEntityPhysicalScale(m_entityId, m_rabbitScale);

            m_entityEngine.addMeshAnimationController(m_entityId, m_rabbidMesh);
        }

        // An invisible button covering the whole screen at order -100, used only to detect presses
        // and releases for the shout.
        m_rabbidRotButton = new MenuButton(new FFrame(0, 0, 0, 0), new Vector2(0, 0), 1f, uiEntityEngine, Main.m_fontEngineSmall.m_spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
        m_rabbidRotButton.setTouchArea(new Vector2(Screen.width, Screen.height));
        m_rabbidRotButton.setVisibility(false);
        m_rabbidRotButton.setOrder(-100);
    }

    /// <summary>
    /// Number of shouts started by taps in update; callers can reset it through the setter.
    /// </summary>
    public int BwaCounter
    {
        get { return m_bwaCounter; }

        set { m_bwaCounter = value; }
    }


    public void UpdateHat(bool p_previewMode = false)
    {
        if(m_hatGameObject != null)
        {
            GameObject.Destroy(m_hatGameObject);
        }        

        m_hatGameObject = RabbidItems.addHatToGameObject(m_rabbidMesh.transform, 2.76f);

        // Preview mode tints every material of the new hat with getDoubleColor(60, 60, 60, 255).
        if (p_previewMode)
        {
            foreach (Material mat in m_hatGameObject.renderer.materials)
            {
                mat.color = ToolBox.getDoubleColor(60, 60, 60, 255);
            }
        }
    }

    /// <summary>
    /// Only sets the target; update glides the rabbit there.
    /// </summary>
    public void MoveTo(Vector3 p_position)
    {
        m_targetPos = p_position;
    }

    /// <summary>
    /// Sets both the current and target offsets so there is no glide, and places the entity at
    /// once.
    /// </summary>
    public void setPosition(Vector3 p_position)
    {
        m_pos = p_position;
        m_targetPos = p_position;
        m_entityEngine.setEntityPosition(m_entityId, Main.m_mainCam.transform.position + p_position);
    }

    public void init()
    {
    }


    public void switchRocketPackItem()
    {
        GameObject.Destroy(m_rocketPackItem);
        // The mesh is set to identity rotation and unit scale while the new rocket pack is
        // attached at 2.5. rotateToBase and m_rabbitScale then restore the pose, and any earlier
        // offset from rotateToBase is lost.
        m_rabbidMesh.transform.rotation = Quaternion.identity;
        m_entityEngine.setEntityPhysicalScale(m_entityId, 1f);
        m_rocketPackItem = RabbidItems.addRocketPackToGameObject(m_rabbidMesh.transform, 2.5f);
        rotateToBase(Vector2.zero);
        m_entityEngine.setEntityPhysicalScale(m_entityId, m_rabbitScale);

        // showRocket starts unless it is already the clip playing, so repeated switches do not
        // restart it.
        if(!m_entityEngine.isMeshAnimPlaying(m_entityId) ||
           !m_entityEngine.getMeshAnimCurrentClip(m_entityId).Equals("showRocket"))
        {
            m_entityEngine.playMeshAnimation(m_entityId, "showRocket");
        }
    }

    public void switchBatItem()
    {
        GameObject.Destroy(m_batItem);
        // Same reset, attach and restore sequence as switchRocketPackItem, applied to the bat.
        m_rabbidMesh.transform.rotation = Quaternion.identity;
        m_entityEngine.setEntityPhysicalScale(m_entityId, 1f);
        m_batItem = RabbidItems.addBatToGameObject(m_rabbidMesh.transform, 2.5f);
        rotateToBase(Vector2.zero);
        m_entityEngine.setEntityPhysicalScale(m_entityId, m_rabbitScale);

        if (!m_entityEngine.isMeshAnimPlaying(m_entityId) ||
           !m_entityEngine.getMeshAnimCurrentClip(m_entityId).Equals("showBat"))
        {
            m_entityEngine.playMeshAnimation(m_entityId, "showBat");
        }
    }


    public void rotateToBase(Vector2 offset)
    {
        m_rabbidMesh.transform.rotation = m_baseRotation;
        m_rabbidMesh.transform.Rotate(new Vector3(1, 0, 0), -15);
        // Rotate works in local space, so offset.x adds yaw about the tilted Y axis and offset.y
        // then adds pitch. For example, offset (30, 10) yaws 30 degrees more, then pitches 10.
        m_rabbidMesh.transform.Rotate(new Vector3(0, 1, 0), offset.x);
        m_rabbidMesh.transform.Rotate(new Vector3(1, 0, 0), offset.y);


    }


    public void update()
    {
        
        // Each axis closes 20% of the gap per update: moving y from -400 toward -100, it goes to
        // -340, then -292, and so on.
        m_pos.y -= (m_pos.y - m_targetPos.y) * 0.2f;
        m_pos.x -= (m_pos.x - m_targetPos.x) * 0.2f;
        m_pos.z -= (m_pos.z - m_targetPos.z) * 0.2f;

        m_entityEngine.setEntityPosition(m_entityId, Main.m_mainCamTransform.position + m_pos);

        if (!m_entityEngine.isMeshAnimPlaying(m_entityId)
            && animPlayTimer < 0)
        {
            // Random.Range with ints excludes the upper bound, so this picks idle1 to idle5.
            string animToPlay = "idle" + UnityEngine.Random.Range(1, 6);

            // A pick that matches the current clip is skipped, and the next update tries again.
            // After a play, the timer at 10 needs 11 decrements to go below 0.
            if (!animToPlay.Equals(m_entityEngine.getMeshAnimCurrentClip(m_entityId)))
            {
                m_entityEngine.playMeshAnimation(m_entityId, animToPlay);
                animPlayTimer = 10;
            }
                
        }

        animPlayTimer--;


        if (m_rabbidRotButton.wasPressed)
        {
            willScream = true;
        }


        if (m_rabbidRotButton.wasReleased)
        {

            if (willScream)
            {
                // Same popup rule as the title screen: either no popup is shown, or only one of
                // the TextWhileActionNotCompleted type.
                if (UiNotifications.getCurrentPoup().type == PopupType.TextWhileActionNotCompleted ||
                    !UiNotifications.popupOnScreen)
                {
                    // The counter and sound advance only when bwaa is not already the current
                    // clip; the animation restarts either way.
                    if (m_entityEngine.getMeshAnimCurrentClip(m_entityId) != "bwaa")
                    {
                        m_bwaCounter++;
                        Main.m_soundEngine.playSound(AudioStorage.get(HSound.VOX_RAB_BWA_98FR), 1, false);
                    }
                        
                    m_entityEngine.playMeshAnimation(m_entityId, "bwaa");
                }
            }

        }

       

    }

    public void destroy()
    {
        // Removes the entity and the separate full-screen button.
        m_entityEngine.removeEntity(m_entityId);
        m_rabbidRotButton.destroy();
    }

    public void handleTouch(TouchEventType eventType, bool touchStartedFromInside, int touchId)
    {
    }
}
