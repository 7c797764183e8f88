/*
 * Places a duck bouncer on a planet's surface and removes it a fixed number of updates after it is
 * hit. The constructor finds the surface point by raycasting from outside the planet back toward
 * its centre. It then builds a trigger box whose handler, SurfaceBouncerCollisionHandler, gets a
 * back-reference to this object. The handler starts the two counters that update consumes:
 * m_bounceAgainTimer blocks repeat bounces and m_killCounter schedules destroy.
 */
using UnityEngine;

public class SurfaceBouncer : IEntityLogic
{
    public int m_entityId;
    private FEntityEngine m_entityEngine;
    private FSpriteEngine m_spriteEngine;

    /// <summary>
    /// Surface normal at the placement point; the collision handler bounces the rabbid relative to
    /// it.
    /// </summary>
    public Vector2 m_normal;
    public Planet m_planet;
    public Vector2 m_pos;

    public int m_bounceAgainTimer;

    /// <summary>
    /// -1 means no removal is scheduled; a value of 0 or more counts down to destroy.
    /// </summary>
    public int m_killCounter;

    public SurfaceBouncer(float posAngle, Planet planet)
    {
        m_entityEngine = Main.m_gameScene.m_gameEntityEngine;
        m_spriteEngine = Main.m_gameScene.m_gameSpriteEngine;
        m_planet = planet;

        Vector2 BOUNCER_REAL_SIZE = new Vector2(65f, 40f) * 0.5f;

        //pos
        float radius = planet.m_planetRadius;


        // posAngle 0 gives direction (0, -1) and 90 gives (1, 0). The ray starts 1.5 planet radii
        // from the centre, outside the surface, and is cast back inward for up to 1000 units.
        Vector2 dir = new Vector2(Mathf.Sin((posAngle * Mathf.Deg2Rad))
                       , -Mathf.Cos((posAngle * Mathf.Deg2Rad))) * radius*1.5f;


        Ray ray = new Ray(planet.m_pos + dir, -dir.normalized);

        RaycastHit hit;
        planet.m_planetCollider.Raycast(ray, out hit, 1000);

        Vector2 hitPosition = hit.point;

        // The requested angle is replaced by one derived from the hit normal minus 90 degrees, so
        // the bouncer lines up with the actual surface slope.
        posAngle = ToolBox.getAngleFromVector2(hit.normal) * Mathf.Rad2Deg - 90;

        m_normal = hit.normal;
        

        m_pos = hitPosition;


        m_entityId = m_entityEngine.addEntity(EntityType.SurfaceItem, hitPosition);

        if (m_entityId >= 0)
        {
            m_entityEngine.initEntityLogic(m_entityId, this);

            int duckSpriteId = m_entityEngine.createEntitySprite(m_entityId, m_spriteEngine, new Vector2(0f, 15f), FrameData.get(SpriteFrame.DUCKIE));
            m_spriteEngine.setSpriteOrder(duckSpriteId, 100, true);

            m_spriteEngine.setSpriteScale(duckSpriteId, 0.3f);

            m_entityEngine.addEntityUnityPhysicsBody(m_entityId, true, false, true, 1.5f);
            
            // The box size is BOUNCER_REAL_SIZE, half of 65 by 40, which gives 32.5 by 20 with
            // depth 20. The box is made a trigger below, so the handler gets OnTriggerEnter rather
            // than physical contacts.
            BoxCollider col = m_entityEngine.unityPhysicsAddBoxCollider(m_entityId, new Vector3(BOUNCER_REAL_SIZE.x, BOUNCER_REAL_SIZE.y, BOUNCER_REAL_SIZE.y), Main.m_gameScene.physMat_default, true);
            
            SurfaceBouncerCollisionHandler handler = m_entityEngine.unityPhysicsAddCollisionHandler(m_entityId, "SurfaceBouncerCollisionHandler") as SurfaceBouncerCollisionHandler;
            handler.bouncer = this;


            

            m_entityEngine.unityPhysicsSetBodyRotation(m_entityId, new Vector3(0, 0, posAngle));

           
            col.isTrigger = true;



            // A mission indicator is added only when some mission has "DUCK" in its parameter 1.
            if (Missions.getMissionIdThatHasStringInParam("DUCK", 1) >= 0)
            {
                Missions.AddObjectIndicator(m_entityId);
            }
        }


        m_killCounter = -1;
    }

    public void init()
    {
    }


    public void wobble()
    {
        // A mirrored scale tween between 1 and 1.4 over 0.2 gives a quick pulse, and the second
        // tween takes the scale from 1 to 0 so the duck shrinks away.
        int tweenId = m_entityEngine.addEntityTween(m_entityId, TweenProperty.scale, TweenStyle.ease_out_back, new Vector2(1f, 0f), new Vector2(1.4f, 0f), 0.2f);
        if (tweenId >= 0)
        {
            m_entityEngine.m_tweener.setTweenMirror(tweenId);
        }

        m_entityEngine.addEntityTween(m_entityId, TweenProperty.scale, TweenStyle.ease_out_back, new Vector2(1f, 0f), new Vector2(0f, 0f), 0.2f, 0.3f);
    }



    public void update()
    {
        if (m_bounceAgainTimer > 0)
            m_bounceAgainTimer--;

        // The handler sets m_killCounter to 30, so it counts down to 0 and destroy runs on the
        // 31st update. The return skips further work on the removed entity.
        if (m_killCounter >= 0)
        {
            if (m_killCounter == 0)
            {
                destroy();
                return;
            }
            

            m_killCounter--;
        }
    }

    
    
   
    
    public void destroy()
    {
        m_entityEngine.removeEntity(m_entityId);
    }

    public void handleTouch(TouchEventType eventType, bool touchStartedFromInside, int touchId)
    {
        
    }
}
