/*
 * Shows the rabbid mesh on the title menu, drops it into place with a position tween and makes it
 * shout when the player taps. A large invisible menu button catches the taps. On release, update
 * plays the shout animation and sound. Once playAnimation has attached an animation controller,
 * update also loops the wait animation whenever nothing is playing.
 */
using UnityEngine;

public class TitleScreenRabbid : IEntityLogic
{
    private FEntityEngine m_entityEngine;
    private int m_entityId;
    private GameObject m_mesh;
    private Vector3 m_pos;
    private MenuButton m_rabbidButton;
    private bool m_isAnimationStarted;
    private bool m_isBwaing;

    public TitleScreenRabbid(Vector3 pos)
    {


        m_pos = pos;
        m_isAnimationStarted = false;

        m_entityEngine = Main.m_menuScene.m_bgEntityEngine;

        // The rabbid starts 50 units right of and 200 units above its target, so the tween in the
        // constructor slides it into m_pos on an ease-in-out-back curve.
        Vector3 startPos = m_pos + new Vector3(50, 200, 0);

        m_entityId = m_entityEngine.addEntity(EntityType.TitleScreenRabbid, startPos);

        if (m_entityId >= 0)
        {
            m_entityEngine.initEntityLogic(m_entityId, this);
            m_entityEngine.createEntityGameObject(m_entityId, null, 1f, "TitleScreenRabbid", false);

            //create mesh
            m_mesh = m_entityEngine.addChildGameObject(m_entityId, Main.m_menuScene.prefab_titleScreenRabbid, Vector3.zero, "RabbidMesh");
            m_mesh.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, -25f));

            
            m_entityEngine.addEntityTween(m_entityId, TweenProperty.position,
                TweenStyle.ease_in_out_back, startPos, m_pos, 0.2f, 0.15f);
        }

        // The button uses the empty frame at the screen centre, with a touch area of 75% of the
        // width and the full height, and sits at order -100.
        Vector2 buttonPos = new Vector2(Screen.width / 2,
                                   Screen.height / 2);

        m_rabbidButton = new MenuButton(FrameData.get(SpriteFrame.EMPTY), buttonPos, 1.0f, Main.m_menuScene.m_uiEntityEngine, Main.m_menuScene.m_uiSpriteEngine, FAlign.CENTER, FAlign.CENTER, false);
        m_rabbidButton.setTouchArea(new Vector2(Screen.width * 0.75f, Screen.height));
        m_rabbidButton.setOrder(-100);
    }


    public void init()
    {
    }
    
  

    public void update()
    {
        // The wait animation loops only after playAnimation has added the animation controller.
        if (m_isAnimationStarted)
        {
            if (!m_entityEngine.isMeshAnimPlaying(m_entityId))
                m_entityEngine.playMeshAnimation(m_entityId, "rabbid_titlescreen_wait");
        }

        if (m_rabbidButton.wasReleased)
        {
            // Taps are ignored while a popup is on screen, except for the
            // TextWhileActionNotCompleted type.
            if (UiNotifications.getCurrentPoup().type == PopupType.TextWhileActionNotCompleted ||
                !UiNotifications.popupOnScreen)
            {
                // The voice plays only when bwa is not already the current clip, so repeated taps
                // restart the animation without stacking sounds.
                if (m_entityEngine.getMeshAnimCurrentClip(m_entityId) != "rabbid_titlescreen_bwa")
                    Main.m_soundEngine.playSound(AudioStorage.get(HSound.VOX_RAB_BWA_98FR), 1, false);
                m_entityEngine.playMeshAnimation(m_entityId, "rabbid_titlescreen_bwa");
            }
        }
    }

    public void playAnimation()
    {
        // Must be called before update starts the wait loop; it attaches the controller to the
        // mesh created in the constructor.
        m_entityEngine.addMeshAnimationController(m_entityId, m_mesh);
        m_isAnimationStarted = true;
    }

    public void destroy()
    {
        // Removes both the menu entity and the separate UI button.
        m_entityEngine.removeEntity(m_entityId);
        m_rabbidButton.destroy();
    }

    public void handleTouch(TouchEventType eventType, bool touchStartedFromInside, int touchId)
    {
    }
}
