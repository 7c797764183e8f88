/*
 * Captures the flying rabbid when it comes near a cannon entity and fires it back out along the
 * barrel. Each update runs a three-phase cycle: outside the cannon it pulls the rabbid in and then
 * pins it with a locked hinge joint. Inside, a fixed cannon fires on a countdown, while a rotating
 * cannon fires when the game state's boost button is pressed. After launchCannon, a cooldown
 * re-arms the capture. Rotating cannons also spin on their own and play a looping sound whose
 * volume follows the rabbid's distance, and the static cannonSucking flag, shared by all cannons,
 * reports a pull in progress.
 */
using UnityEngine;
using System;

public class SpaceCannon : IEntityLogic
{
    /// <summary>
    /// Shared by every SpaceCannon: it is set while a cannon pulls the rabbid, cleared once the
    /// rabbid is pinned, and reset to false whenever any cannon is constructed.
    /// </summary>
    public static bool cannonSucking;

    public int m_entityId;
    private GameScene m_scene;
    private FEntityEngine m_entityEngine;

    /// <summary>
    /// Locked hinge joint that holds the rabbid while it sits in the cannon; it is null whenever
    /// the rabbid is not captured.
    /// </summary>
    public HingeJoint m_grabber;

    /// <summary>
    /// Barrel angle in degrees. The entity is rotated about Z by its negative, and launchCannon
    /// derives the shot direction from the same value.
    /// </summary>
    private float m_angle;
    private float m_power;

    private bool m_isRotatingCannon;

    private bool isInsideCannon = false;
    private bool wasLaunched;
    /// <summary>
    /// Once a pull starts, this keeps it going even if the rabbid drifts back beyond 200 units.
    /// </summary>
    private bool m_suckit = false;
    /// <summary>
    /// True while the rabbid still has to be pulled in. It is cleared when the rabbid is snapped
    /// into the cannon and set again when the cooldown ends.
    /// </summary>
    private bool rePosition = true;

    /// <summary>
    /// Handle of the looping cannon sound, or -1 when none is playing.
    /// </summary>
    private int loopSound;
    /// <summary>
    /// Counts down to the automatic launch of a fixed cannon (15 updates). After a launch it counts
    /// from 0 to below -30 as the re-arm cooldown.
    /// </summary>
    private int launchTimer = 15;


    public SpaceCannon(Vector2 pos, float angle, float power)
    {
        m_scene = Main.m_gameScene;
        m_entityEngine = m_scene.m_gameEntityEngine;



        // An angle of -9999 marks a rotating cannon, which starts at 0 degrees and turns by
        // itself.
        if(angle == -9999)
        {
            m_isRotatingCannon = true;
            m_angle = 0;
        }
        else
        {
            m_angle = angle;
        }

        m_power = power;

        m_entityId = m_entityEngine.addEntity(EntityType.GenericGameItem, pos);



        // A negative id means the entity could not be added, so no logic, mesh or rotation is set
        // up.
        if (m_entityId >= 0)
        {
            m_entityEngine.initEntityLogic(m_entityId, this);
            m_entityEngine.createEntityGameObject(m_entityId, null, 1f);

            GameObject nodeMesh = m_entityEngine.addChildGameObject(m_entityId, m_scene.prefab_cannon, Vector3.zero, "Cannon");
            // The cannon mesh is turned 180 degrees about Y and scaled four times before the
            // entity's Z rotation is applied.
            nodeMesh.transform.Rotate(new Vector3(0f, 1f, 0f), 180);
            nodeMesh.transform.localScale *= 4;
        
            m_entityEngine.rotateEntity(m_entityId, new Vector3(0f, 0f, -m_angle));
            m_entityEngine.setEntityPhysicalScale(m_entityId, 1f);

            loopSound = -1;
        }
        cannonSucking = false;
    }

    public void init()
    {
        
    }

    public void update()
    {
        if(m_isRotatingCannon)
        {
            // distFactor is 1 minus ToolBox.getPositionBetween of the rabbid distance over the 200
            // to 800 range. The loop only starts while it is above zero.
            float distFactor = 1f - ToolBox.getPositionBetween(m_entityEngine.getDistanceBetweenEntities(m_entityId, m_scene.m_flyingRabbid.m_bodyEntId), 200, 800);

            if (loopSound < 0)
            {
                if (distFactor > 0)
                    loopSound = Main.m_soundEngine.playSound(AudioStorage.get(HSound.CANNON_LOOP), distFactor*0.7f, true);
            }
            else
            {
                float finalVolume = (Options.pref_soundsOn ? distFactor : 0);
                // A zero volume, from sounds being off or distFactor being 0, stops the loop and
                // resets the handle so the loop can start again later.
                if (finalVolume == 0)
                {
                    Main.m_soundEngine.removeSound(loopSound);
                    loopSound = -1;
                }
                else  Main.m_soundEngine.setSoundVolume(loopSound, finalVolume);
            }

            // Turns 3 degrees per update, so the barrel sweeps a full circle in 120 updates.
            m_angle = ToolBox.getCappedAngle(m_angle + 3f);
            m_entityEngine.setEntityRotation(m_entityId, new Vector3(0f, 0f, -m_angle));
        }

        if(!isInsideCannon)
        {
            float cannonRabDist = m_entityEngine.getDistanceBetweenEntities(m_entityId, m_scene.m_flyingRabbid.m_bodyEntId);

            // Capture starts when the rabbid is within 200 units, and m_suckit keeps it running
            // until the rabbid is pinned.
            if (cannonRabDist < 200f || m_suckit)
            {
                if(rePosition)
                {
                    m_suckit = true;
                    SpaceCannon.cannonSucking = true;
                    // Within 50 units the rabbid is snapped onto the cannon position and
                    // rePosition is cleared, so the next update takes the pinning branch.
                    if (cannonRabDist < 50f)
                    {
                        rePosition = false;
                        m_scene.m_flyingRabbid.m_rigidbody.position = m_entityEngine.getEntityPosition(m_entityId);
                    }
                    else
                    {
                        // dir points from the cannon to the rabbid. Its negated unit vector times
                        // 100 is a velocity change toward the cannon, applied on every update of
                        // the pull.
                        Vector2 dir = (Vector2)(m_entityEngine.getEntityPosition(m_scene.m_flyingRabbid.m_bodyEntId) - m_entityEngine.getEntityPosition(m_entityId));
                        Vector3 pullForce = -dir.normalized * 100;

                        m_entityEngine.unityPhysicsAddForce(m_scene.m_flyingRabbid.m_bodyEntId, pullForce, Vector3.zero, ForceMode.VelocityChange);
                    }
                
                }
                else
                {
                    // Pinning phase: the pull flags are cleared. If no joint exists yet, the
                    // rabbid body gets a hinge with zero min and max limits, is marked as inside
                    // and is hidden.
                    m_suckit = false;
                    SpaceCannon.cannonSucking = false;
                    if (m_grabber == null)
                    {
                        JointLimits limits = new JointLimits();
                        limits.max = 0;
                        limits.min = 0;

                        m_grabber = m_entityEngine.unityPhysicsAddHingeJoint(m_scene.m_flyingRabbid.m_bodyEntId, -1, Vector3.zero, new Vector3(0f, 0f, 1f), limits);
                        isInsideCannon = true;
                        m_scene.m_flyingRabbid.setVisibility(false);
                    }

                }


            }
        }
        else if(!wasLaunched)
        {
            // A rotating cannon fires only on a boost button press, and only while the scene's
            // state machine is in the game state.
            if (m_isRotatingCannon)
            {
                if (m_scene.m_stateMachine.getCurrentState() == m_scene.state_game)
                {
                    GameState gameState = m_scene.state_game as GameState;
                    if (gameState.m_boostButton.m_button.wasPressed)
                        launchCannon();
                    
                }
            }
            else
            {
                // A fixed cannon fires automatically: launchTimer starts at 15, so launchCannon
                // runs on the 15th update after the rabbid is pinned.
                launchTimer--;
                if (launchTimer == 0)
                {
                    launchCannon();
                }
            }


        }
        else
        {
            // Cooldown after a launch: launchCannon set the timer to 0, so it takes 31 updates to
            // drop below -30. Then capture is re-armed and the fixed-cannon countdown is reset to
            // 15.
            launchTimer--;
            if (launchTimer < -30)
            {
                isInsideCannon = false;
                rePosition = true;
                launchTimer = 15;
                wasLaunched = false;
            }
        }

    }

    public void launchCannon()
    {
        // Releases the rabbid by destroying the hinge joint. Clearing the field lets the next
        // capture create a new joint.
        GameObject.DestroyImmediate(m_grabber);
        m_grabber = null;

        m_scene.m_flyingRabbid.setVisibility(true);

        // The shot direction comes from the same -m_angle used for the entity's Z rotation, offset
        // by 90 degrees and converted to radians. The vector is scaled by 1000 times m_power and
        // applied as an impulse.
        Vector3 pushForce = (Vector3)ToolBox.getVector2FromAngle(((-m_angle) + 90f) * Mathf.Deg2Rad) * 1000 * m_power;


        m_entityEngine.unityPhysicsAddForce(m_scene.m_flyingRabbid.m_bodyEntId, pushForce, Vector3.zero, ForceMode.Impulse);

        //add spin
        m_scene.m_flyingRabbid.m_rigidbody.angularVelocity = new Vector3(0f, 0f, (m_scene.m_flyingRabbid.m_minAngularVel) * (UnityEngine.Random.Range(0, 100) < 50 ? -1 : 1));

        //fx
        Vector3 unitDir = pushForce.normalized;
        // The explosion effect is placed 120 units out along the shot direction, shrunk to half
        // size and destroyed after 2 seconds.
        GameObject fxExplosion = GameObject.Instantiate(m_scene.fxMineExplosionPrefab, m_entityEngine.getEntityPosition(m_entityId) + unitDir * 120,
            Quaternion.identity) as GameObject;
        fxExplosion.transform.localScale *= 0.5f;
        GameObject.Destroy(fxExplosion, 2f);

        // Setting wasLaunched with launchTimer at 0 makes update enter its cooldown branch.
        wasLaunched = true;
        launchTimer = 0;

        Main.m_soundEngine.playSound(AudioStorage.get(HSound.CANNON_FIRE), 1, false);
    }

    public void destroy()
    {
        // Stops the looping sound first so it does not outlive the removed entity.
        if (loopSound >= 0)
        {
            Main.m_soundEngine.removeSound(loopSound);
            loopSound = -1;
        }
        m_entityEngine.removeEntity(m_entityId);
    }

    public void handleTouch(TouchEventType eventType, bool touchStartedFromInside, int touchId)
    {
        
    }
}
