/*
 * Bounces the flying rabbid off a duck when it enters the duck's trigger, and records the hit for
 * missions and achievements. The bounce direction blends the surface normal with the rabbid's
 * direction of travel along the surface. The hit also arms the bouncer's repeat guard and its
 * removal countdown.
 */
using UnityEngine;


public class SurfaceBouncerCollisionHandler : MonoBehaviour
{
	public SurfaceBouncer bouncer;
	private int canCollideAgainCounter;

	public SurfaceBouncerCollisionHandler ()
	{
	}
	
    public void OnTriggerEnter(Collider col)
    {

        //its the rabbid
        if (col.rigidbody == Main.m_gameScene.m_flyingRabbid.m_rigidbody
            && bouncer != null && bouncer.m_bounceAgainTimer <= 0)
        {
            //proper surface coords
            Vector3 rabVelocity = col.rigidbody.velocity;
            Vector3 rabUnitVector = rabVelocity.normalized;

            // The tangent is the normal rotated 90 degrees in the XY plane.
            Vector3 tangent = new Vector3(-bouncer.m_normal.y, bouncer.m_normal.x, 0);

            // Example: with normal (0,1) and the rabbid moving (0.71,-0.71), the projection
            // normalises to (1,0). Blended halfway with the normal and normalised, that gives
            // (0.71,0.71), a 45 degree bounce forward. If the rabbid moves exactly along the
            // normal, the projection is zero and the result is the normal itself.
            Vector3 projection = Vector3.Project(rabUnitVector, tangent).normalized;

            projection = Vector3.Lerp(bouncer.m_normal, projection, 0.5f).normalized;

            col.rigidbody.AddForce(projection * 350, ForceMode.VelocityChange);

            bouncer.wobble();

            // No further bounce is accepted for 30 updates, and the same count schedules the
            // duck's removal.
            bouncer.m_bounceAgainTimer = 30;

            bouncer.m_killCounter = 30;

            // In hit-while-burning missions the duck counts only while the rabbid is burning, but
            // the achievement counter below goes up on every bounce.
            if(Missions.isCurrentMissionTypeHitWhileBurning())
            {
                if (Main.m_gameScene.m_flyingRabbid.m_burning)
                {
                    Main.m_gameScene.m_duckHitCounter += 1;
                }
            }
            else
            {
                Main.m_gameScene.m_duckHitCounter += 1;
            }
            AchievementManager.Instance.IncrementTrackingField(AchievementManager.TrackingField.HitDuckCount);
            MissionDisplaySmall.refreshPanel = true;

            Main.m_soundEngine.playSound(AudioStorage.get(HSound.DUCK_BOUNCE), 1, false);

            Missions.RemoveObjectIndicator(bouncer.m_entityId);

            FxDataBank.Instance.PlayDuckHitFx();
        }
    }

    public void OnTriggerStay(Collider col)
    {
    }

    public void OnTriggerExit(Collider col)
    {
    }
}
