/*
 * Runs a bobbing, spinning UFO that tugs the flying rabbid toward it and boosts it on contact.
 * Each update recomputes the squared distance to the rabbid and redraws the bob and rotation from
 * bobAngle, rotPos and currentTilt. It then runs one of two modes. Idle mode pulls the rabbid when
 * it is in range and detects a hit. Boost mode pushes the rabbid along its own velocity for three
 * updates, then waits for it to move away.
 */
using UnityEngine;

public class Ufo : IEntityLogic
{
    public int m_entityId;
    private GameScene m_scene;
    private FEntityEngine m_entityEngine;


    private Vector2 m_pos;


    private bool m_isBoosting;
    private int m_boostTimer;

    /// <summary>
    /// Makes the mission hit counter count this UFO at most once.
    /// </summary>
    private bool m_wasHitBefore = false;

    private Transform m_transform;





    private float bobAngle = 0;

    /// <summary>
    /// tiltTarget and currentTilt are Z tilt angles in degrees, eased toward each other. rotPos is
    /// the Y spin angle and rotSpeed is its per-update step, which decays after a hit.
    /// </summary>
    private float tiltTarget;
    private float currentTilt;
    private float rotPos;
    private float rotSpeed;


    public Ufo(Vector2 pos)
    {
        m_scene = Main.m_gameScene;
        m_entityEngine = Main.m_gameScene.m_gameEntityEngine;

        m_pos = pos;

        m_entityId = m_entityEngine.addEntity(EntityType.Ufo, m_pos);
        if (m_entityId >= 0)
        {
            m_entityEngine.createEntityGameObject(m_entityId, null, 1f, false);

            GameObject nodeMesh = m_entityEngine.addChildGameObject(m_entityId, m_scene.prefab_ufo, Vector3.zero, "UfoMesh");
            nodeMesh.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
            nodeMesh.transform.localRotation = Quaternion.Euler(-90, 180, 0);

            m_entityEngine.initEntityLogic(m_entityId, this);

            m_entityEngine.setEntityOrder(m_entityId, 100);

            // Cached so update can rebuild the visual rotation each update without looking up the
            // entity.
            m_transform = m_entityEngine.m_entities[m_entityId].visualData.m_transform;


            
            if (Missions.getMissionIdThatHasStringInParam("UFO", 1) >= 0)
            {
                Missions.AddObjectIndicator(m_entityId);
            }
        }
    }

    public void init()
    {
    }



    public void update()
    {
        // Squared thresholds avoid a square root: 35000 is a hit radius of about 187 units and
        // 100000 a pull radius of about 316.
        float hitSqrdDist = 35000;
        float sqrdPullDist = 100000;

        Vector2 dir = (Vector2)(m_entityEngine.getEntityPosition(m_scene.m_flyingRabbid.m_bodyEntId) - m_entityEngine.getEntityPosition(m_entityId));

        float sqrDist = dir.sqrMagnitude;

        bobAngle = ToolBox.getCappedAngle(bobAngle + 3);
        // bobAngle advances 3 degrees per update, so the cosine offset moves the UFO 15 units up
        // and down once every 120 updates. z stays fixed at 300.
        Vector2 offset = new Vector2(0, Mathf.Cos(bobAngle * Mathf.Deg2Rad));

        m_entityEngine.setEntityPosition(m_entityId, (Vector3)(m_pos + offset * 15) + new Vector3(0f, 0f, 300));

        // The rotation is rebuilt from identity each update: a spin about Y by rotPos, then a tilt
        // about Z by currentTilt, with up to 4 degrees of rocking in step with the bob.
        m_transform.localRotation = Quaternion.identity;
        m_transform.Rotate(new Vector3(0, 1f, 0), -rotPos);
        m_transform.Rotate(new Vector3(0, 0, 1f), currentTilt - (Mathf.Sin(bobAngle * Mathf.Deg2Rad) * 4));

        rotPos = ToolBox.getCappedAngle(rotPos + rotSpeed);
        // rotSpeed loses 5% per update, so a hit spin of 40 becomes 38, then 36.1, and fades out.
        rotSpeed *= 0.95f;

        if (m_isBoosting)
        {
            // The tilt closes 30% of the gap to its target per update while boosting, and 5%
            // otherwise.
            currentTilt += ((tiltTarget) - currentTilt) * 0.3f;
        }
        else
        {
            currentTilt += ((tiltTarget) - currentTilt) * 0.05f;
        }


        if (!m_isBoosting)
        {
            Vector2 rabSpeed = m_scene.m_flyingRabbid.m_speed;

            if (sqrDist > hitSqrdDist)
            {
                tiltTarget = 0;
            }
            else
            {

                // While the rabbid is close, the tilt target follows its speed direction in
                // degrees, passed through getRolledValue with -90 and 90.
                tiltTarget = ToolBox.getAngleFromVector2(new Vector2(rabSpeed.x, rabSpeed.y)) * Mathf.Rad2Deg;

                tiltTarget = ToolBox.getRolledValue(tiltTarget, -90, 90);

            }


            if (sqrDist < hitSqrdDist)
            {

                // The spin direction follows the sign of the rabbid's horizontal speed.
                rotSpeed = Mathf.Sign(rabSpeed.x) * 40;

                m_isBoosting = true;

                if (!m_wasHitBefore)
                {
                    // In hit-while-burning missions a hit counts only while the rabbid burns.
                    // Otherwise m_wasHitBefore stays false, so a later burning hit can still
                    // count.
                    if(Missions.isCurrentMissionTypeHitWhileBurning())
                    {
                        if (m_scene.m_flyingRabbid.m_burning)
                        {
                            m_scene.m_ufoHitCounter += 1;
                            m_wasHitBefore = true;
                        }
                    }
                    else
                    {
                        m_scene.m_ufoHitCounter += 1;
                        m_wasHitBefore = true;
                    }    
                }
                // Achievement tracking counts every hit that starts a boost, not just the first.
                AchievementManager.Instance.IncrementTrackingField(AchievementManager.TrackingField.HitUfoCount);
                MissionDisplaySmall.refreshPanel = true;

                // The timer runs 3, 2, 1 with a push on each of those updates, then reaches 0.
                m_boostTimer = 3;

                Main.m_soundEngine.playSound(AudioStorage.get(HSound.UFO_SPIN), 1, false);

                Missions.RemoveObjectIndicator(m_entityId);

                FxDataBank.Instance.PlayUfoHitFx(m_transform);
            }
            else if (sqrDist < sqrdPullDist)
            {
                // Between the hit and pull radii, a velocity change of 5 toward the UFO is added
                // each update.
                Vector3 pull = (Vector3)(-dir.normalized * 5);

                m_entityEngine.unityPhysicsAddForce(m_scene.m_flyingRabbid.m_bodyEntId, pull, Vector3.zero, ForceMode.VelocityChange);
            }
        }
        else
        {
            if (m_boostTimer > 0)
            {
                // Push of 80 along the rabbid's current direction of travel.
                Vector3 push = m_scene.m_flyingRabbid.m_rigidbody.velocity.normalized * 80;

                m_entityEngine.unityPhysicsAddForce(m_scene.m_flyingRabbid.m_bodyEntId, push, Vector3.zero, ForceMode.VelocityChange);
            }
            else if (sqrDist > hitSqrdDist * 2)
            {
                m_isBoosting = false;
            }


            m_boostTimer--;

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
