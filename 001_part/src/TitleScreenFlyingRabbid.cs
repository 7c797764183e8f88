/*
 * Runs a physics-driven flying character in the menu background that keeps tumbling around the
 * screen and boosts while the player holds the screen. The constructor builds the entity with its
 * mesh, hat, jetpack, rigid body, box collider and trail, gives it an initial push, and places a
 * nearly full-screen invisible button over the menu. Each update spins the mesh and wraps the body
 * back into the viewport when it drifts out. It then switches between a boost state (stronger
 * push, boost animation, jetpack particles, one looping sound) and a cruise state, driven by that
 * button and the static Allow_Fly flag.
 */
using UnityEngine;

public class TitleScreenFlyingRabbid : IEntityLogic
{
    private FEntityEngine m_entityEngine;
    private int m_bodyEntId;
   

    public GameObject m_prefab_flyingRabbid;

    private GameObject m_rabbidMesh;
    private Transform m_rabbidMeshTransform;
    private GameObject m_rocketPack;
    

    /// <summary>
    /// Force magnitude along the mesh's up axis: 7000 while cruising, 20000 during a boost.
    /// </summary>
    public int m_speed = 7000;
    
    public Rigidbody m_rigidbody;
    
    private GameObject m_baseGO;
    private Transform m_baseGOTransform;

    private GameObject m_jetpack;
    private bool m_hasJetpack;
    private GameObject m_jetpackFx;
    
    public MenuButton m_rabbidButton;
    /// <summary>
    /// Id of the looping boost sound, or -1 while none is playing.
    /// </summary>
    private int boostSoundId = -1;

    public GameObject Jetpack { get { return m_jetpack; } }
    public bool HasJetpack { get { return m_hasJetpack; } }

    /// <summary>
    /// Shared by every instance; while it is false, pressing the button never starts a boost.
    /// </summary>
    public static bool Allow_Fly = false;

    public TitleScreenFlyingRabbid (Vector2 pos) {
        m_entityEngine = Main.m_menuScene.m_bgEntityEngine;

        {
            // This is 1 only when the unlock and the global switch are both on. It turns on the
            // sparks and scales the initial push, so 0 leaves the body without a starting force.
            var activeAmount =  (PlayerProfile.Instance.FlyingRabbittyUnlock && Global.UseFlyingRabbiddies) ? 1 : 0;

            // Spawns offset from pos and 3000 units deep on z.
            Vector3 spawnPos = (Vector3)pos + new Vector3(-200, 80, 3000);
            m_bodyEntId = m_entityEngine.addEntity(EntityType.FlyerRabbid, spawnPos); 
            {
                var particles = ToolBox.SpawnPoolDynamic("sparks", pos, Quaternion.identity, ToolBox.getUiRoot().transform);
                // Keeps the sparks' x and y but moves them onto the game scene's effects layer
                // depth.
                particles.transform.position = new Vector3(particles.transform.position.x, particles.transform.position.y, Main.m_gameScene.sfxLayerZ);

                ToolBox.setParticleSystemsActiveWithChildren(particles, activeAmount > 0);
            }
        }

        m_prefab_flyingRabbid = ResourcesDataBank.Instance.Prefab_flyingRabbid;
        
        Vector3 bodyColliderSize = new Vector3(18, 35, 18);
        
        if (m_bodyEntId >= 0) {
            var activeAmount =  (PlayerProfile.Instance.FlyingRabbittyUnlock && Global.UseFlyingRabbiddies) ? 1 : 0;

            m_entityEngine.initEntityLogic(m_bodyEntId, this);

            m_entityEngine.createEntityGameObject(m_bodyEntId, null, 1, "FlyingRabbid", false);

            m_rabbidMesh = m_entityEngine.addChildGameObject(m_bodyEntId, m_prefab_flyingRabbid, new Vector3(0,0,0), "RabbidMesh");
            m_rabbidMeshTransform = m_rabbidMesh.transform;

            
            AddJetpack();
            RabbidItems.addHatToGameObject(m_rabbidMeshTransform, 2.6f);
            
            // A random roll about x gives each appearance a different starting orientation. It
            // also sets the direction of the initial push, since the force follows the mesh's up
            // axis.
            float randomAngle = Random.Range(0, 360);
            m_rabbidMeshTransform.rotation = Quaternion.Euler( new Vector3(randomAngle, 90, 0) );
            
            m_entityEngine.addMeshAnimationController(m_bodyEntId, m_rabbidMesh);
            m_entityEngine.playMeshAnimation(m_bodyEntId, "flight");
            
            m_baseGO = m_entityEngine.addEntityUnityPhysicsBody(m_bodyEntId, true, false, false, 2f);
            m_baseGOTransform = m_baseGO.transform;

            m_entityEngine.unityPhysicsAddBoxCollider(m_bodyEntId, bodyColliderSize * 0.5f, Main.m_gameScene.physMat_default);
            

            m_entityEngine.addChildGameObject(m_bodyEntId, Main.m_gameScene.fxRabbidTrailPrefab, new Vector2(0,0), "Trail");
            
            m_rigidbody = m_entityEngine.m_entities[m_bodyEntId].unityPhysicsData.physicsObject.rigidbody;
            m_entityEngine.unityPhysicsSetFriction(m_bodyEntId, 0.04f);
            
            m_entityEngine.unityPhysicsSetCollisionMode(m_bodyEntId, CollisionDetectionMode.Continuous);
            // Caps the spin so collisions cannot make the body tumble faster than 6 radians per
            // second.
            m_rigidbody.maxAngularVelocity = 6;
            
            addForce(m_rabbidMeshTransform.transform.up * m_speed * activeAmount);

            m_rabbidButton = new MenuButton(FrameData.get(SpriteFrame.EMPTY),Vector2.zero,1,Main.m_menuScene.m_uiEntityEngine,Main.m_menuScene.m_uiSpriteEngine,FAlign.CENTER,FAlign.CENTER,false);
            // The touch area covers 95% of the screen in each dimension, so almost any touch
            // counts as pressing the character; isReleaseIfTouchOutside releases it when a touch
            // leaves that area.
            m_rabbidButton.setTouchArea(new Vector2(Screen.width*0.95f,Screen.height*0.95f));
            m_rabbidButton.setOrder(-101);
            m_rabbidButton.isReleaseIfTouchOutside = true;
            m_rigidbody.angularVelocity = new Vector3(0, 0, 1);
        } else {
            Debug.Log("FlyingRabbid: INVALID ENTITY ID createTitleScreenFlyingRabbid()! " + m_bodyEntId);
        }                       
    }
    
    public void init() { }
    
    public void AddJetpack () {
        // The old jetpack is destroyed only when the stored effect is not its own FX child, which
        // is the case after an upgraded effect was swapped in.
        if (m_hasJetpack && m_jetpackFx != m_jetpack.transform.FindChild("FX").gameObject)
        {
            MonoBehaviour.Destroy(m_jetpack);
        }

        m_jetpack = RabbidItems.addRocketPackToGameObject(m_rabbidMeshTransform, 2.67f);
        m_hasJetpack = true;

        m_jetpackFx = m_jetpack.transform.FindChild("FX").gameObject;

        //don't show if active. we don't want that trail when flying on menu
        if (ItemManager.Instance.IsEffectActive(ConsumableItemEffectType.JetpackPower))
        {
            // With the jetpack power effect active, the default FX is switched off and replaced by
            // the upgraded effect attached to the jetpack.
            ToolBox.setParticleSystemsActiveWithChildren(m_jetpackFx, false);
            m_jetpackFx = FxDataBank.Instance.GetUpgradedJetpackFx(m_jetpack.transform);
        }

        // Whichever effect is kept starts off; update turns it on only during a boost.
        ToolBox.setParticleSystemsActiveWithChildren(m_jetpackFx, false);
    }
    
    public void addForce(Vector3 force) {
        m_entityEngine.unityPhysicsAddForce(m_bodyEntId, force);
    }

    public void boost()
    {
        // Uses a fixed 7000 rather than m_speed, so it pushes at cruise strength even mid-boost.
        addForce(m_rabbidMeshTransform.transform.up * 7000);
    }

    public void hide()
    {
        // Hiding scales the visual to 0 and disables the button, but the physics body keeps
        // moving.
        m_entityEngine.setEntityVisualScale(m_bodyEntId,0);
        m_rabbidButton.setActive(false);
    }

    public void show()
    {
        m_entityEngine.setEntityVisualScale(m_bodyEntId,1);
        m_rabbidButton.setActive(true);
    }
  
    public void update()
    {
        m_rabbidMeshTransform.Rotate(new Vector3(2, 4, 0));
        

        // Rect takes x, y, width and height, so the allowed viewport x is 0.1 to 0.9 and y is -0.1
        // to 1.1; the body may pass the top and bottom edges a little before it wraps.
        var rabbidAreaMargins = new Rect(0.1f, -0.1f, 0.8f, 1.2f);
        
        Vector3 onScrenPosition = Main.m_mainCam.WorldToViewportPoint(m_baseGOTransform.position);

        if (onScrenPosition.x < rabbidAreaMargins.xMin
            || onScrenPosition.x > rabbidAreaMargins.xMax
            || onScrenPosition.y < rabbidAreaMargins.yMin
            || onScrenPosition.y > rabbidAreaMargins.yMax)
        {
            // Mirrors the viewport point through the centre into the bounds, e.g. (0.95, 0.3)
            // becomes (0.1, 0.7), keeping the same depth.
            var worldPos = Main.m_mainCam.ViewportToWorldPoint(new Vector3(Mathf.Clamp(Mathf.Abs(onScrenPosition.x - 1), rabbidAreaMargins.xMin, rabbidAreaMargins.xMax), Mathf.Clamp(Mathf.Abs(onScrenPosition.y - 1), rabbidAreaMargins.yMin, rabbidAreaMargins.yMax), onScrenPosition.z));

            // Moves the physics body's transform directly, then clears its velocity so the old
            // motion does not carry it straight back out.
            m_baseGOTransform.position = worldPos;  
            
            m_entityEngine.unityPhysicsResetVelocity(m_bodyEntId);
            
            addForce(m_rabbidMeshTransform.transform.up * m_speed);   
        }


       
        // wasPressed starts a boost; holding is tracked separately by isDown below.
        if (Allow_Fly && m_rabbidButton.wasPressed)
        {
            m_speed = 20000;
            
            m_entityEngine.unityPhysicsResetVelocity(m_bodyEntId);
            
            addForce(m_rabbidMeshTransform.transform.up * m_speed);
            
            m_entityEngine.playMeshAnimation(m_bodyEntId,"boost");
            ToolBox.setParticleSystemsActiveWithChildren(m_jetpackFx, true);
            m_rigidbody.angularVelocity = Vector3.zero;
            
            // This guard keeps repeated presses from stacking more than one looping sound.
            if ( boostSoundId < 0 )
            {
                HSound cid;
                // Picks the loop by rocket item level. Levels 0, 4 and 7 share the default sound
                // with any level outside 0 to 9.
                switch (RabbidItems.getRocketItemLevel(true)) {
                    case 0: cid = HSound.SFX_JETPACK_DIVERS_LOOP_02;            break;
                    case 1: cid = HSound.SFX_JETPACK_SODA_LOOP_01;              break;
                    case 2: cid = HSound.SFX_JETPACK_RUBBER_LOOP_02;            break;
                    case 3: cid = HSound.SFX_JETPACK_COLACAN_LOOP_02;           break;
                    case 4: cid = HSound.SFX_JETPACK_DIVERS_LOOP_02;            break;
                    case 5: cid = HSound.SFX_JETPACK_EXTINGUISH_LOOP_01;        break;
                    case 6: cid = HSound.SFX_JETPACK_HAIRDRYER_LOOP_02;         break;
                    case 7: cid = HSound.SFX_JETPACK_DIVERS_LOOP_02;            break;
                    case 8: cid = HSound.SFX_JETPACK_EXTINGUISH_LOOP_01;        break;
                    case 9: cid = HSound.SFX_JETPACK_TURBINE_01;                break;
                    default: cid = HSound.SFX_JETPACK_DIVERS_LOOP_02;           break;
                }
                boostSoundId = Main.m_soundEngine.playSound(AudioStorage.get(cid), 0.7F, true);
            }

        } 
        
        // This branch runs on every update while the button is up, so the cruise velocity is reset
        // and the 7000 push is reapplied on each call, not once on release.
        if (!m_rabbidButton.isDown)
        {
            m_speed = 7000;
            
            m_entityEngine.unityPhysicsResetVelocity(m_bodyEntId);
            
            addForce(m_rabbidMeshTransform.transform.up * m_speed);
            
            m_entityEngine.playMeshAnimation(m_bodyEntId, "flight");
            ToolBox.setParticleSystemsActiveWithChildren(m_jetpackFx, false);
            m_rigidbody.angularVelocity = new Vector3(0,0,1);
            if ( boostSoundId >= 0 )
            {
                Main.m_soundEngine.removeSound(boostSoundId);       // because old sound could dangle on main menu after boost has been
                boostSoundId = -1;                                  // released but there's not _scene to do the removing
            }
        }
    }

    /// <summary>
    /// Empty handler; touches are read from m_rabbidButton in update instead.
    /// </summary>
    public void handleTouch(TouchEventType eventType, bool touchStartedFromInside, int touchId)
    {
    }
    
    public void destroy() {
        
    }
}
