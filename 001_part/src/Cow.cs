/*
 * Creates a floating cow that bobs in place, spins slowly, moos at random, pulls the flying rabbid
 * in when near and kicks it away on contact. update compares the squared distance to the rabbid
 * body against two thresholds. Inside the outer one, the rabbid gets a small velocity change
 * toward the cow. Inside the inner one, the cow records the contact direction, halves the rabbid's
 * velocity, counts the hit and plays kick effects. While m_isBoosting is set, it applies a
 * reflected push for three updates and resets only after the rabbid has moved clear.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Cow : IEntityLogic
{
	
	
	public int m_entityId;
	private GameScene m_scene;
	private FEntityEngine m_entityEngine;
	private Vector2 m_pos;
	private bool m_isBoosting;
	private int m_boostTimer;
	private bool faceRight;
	/// <summary>
	/// Limits the scene's cow hit counter to one per cow.
	/// </summary>
	private bool m_wasHitBefore;
	private bool m_isMooing;
	
		
	public Cow(Vector2 pos)
	{
		m_scene = Main.m_gameScene;
		m_entityEngine = Main.m_gameScene.m_gameEntityEngine;
		m_pos = pos;
		m_entityId = m_entityEngine.addEntity(EntityType.Ufo,m_pos);
		if(m_entityId >= 0)
		{
			m_entityEngine.createEntityGameObject(m_entityId,null, 1f, true);
			GameObject mesh = m_entityEngine.addChildGameObject(m_entityId,m_scene.prefab_cow, Vector3.zero, "CowMesh");
			mesh.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
			// faceRight also sets the spin direction in update; false turns the mesh +90 degrees.
			mesh.transform.localRotation = Quaternion.Euler(new Vector3(0,faceRight ? -90 : 90,0));
			m_entityEngine.addMeshAnimationController(m_entityId,mesh);
			m_entityEngine.playMeshAnimation(m_entityId,"idle");
			m_entityEngine.initEntityLogic(m_entityId,this);
			m_entityEngine.setEntityOrder(m_entityId,100f);
			// Shows a mission indicator when a mission parameter mentions COW.
			if(Missions.getMissionIdThatHasStringInParam("COW",1) >=0)
			{
				Missions.AddObjectIndicator(m_entityId, 1f);
			}
		}
	}
	
	public void init()
	{
	}
	
	private float bobAngle;
	private float rotPos;
	private Vector2 cNormal;
	private Vector2 cSpeed;
	
	public void update()
	{
		// Squared thresholds, about 173 and 283 units.
		float cowDistanceMin = 30000f;
		float cowDistanceMax = 80000f;
		
		Vector2 d = m_entityEngine.getEntityPosition(m_scene.m_flyingRabbid.m_bodyEntId) - m_entityEngine.getEntityPosition(m_entityId);
		float distance = d.sqrMagnitude;

		bobAngle = ToolBox.getCappedAngle(bobAngle + 3f);
		// bobAngle moves 3 degrees per update, so one up-and-down cycle takes 120 updates. It
		// swings ±15 units around m_pos at a fixed depth of 150.
		Vector2 bobOffset = new Vector2(0f, Mathf.Cos(bobAngle *ToolBox.DEG_TO_RAD));
		m_entityEngine.setEntityPosition(m_entityId, (Vector3)(m_pos+bobOffset*15f)+new Vector3(0f,0f,150f));
		
		rotPos = ToolBox.getCappedAngle(rotPos + (faceRight ? -1 : 1));
		// Rotation is reset and reapplied from rotPos each update rather than accumulated, turning
		// 1 degree per update.
		m_entityEngine.m_entities[m_entityId].visualData.m_transform.localRotation = Quaternion.identity;
		m_entityEngine.m_entities[m_entityId].visualData.m_transform.Rotate(new Vector3(0,0,1),rotPos);
		
		if(m_scene.m_stateMachine.getCurrentState() == m_scene.state_game && !m_isMooing)
		{
			// About a 0.5% chance per update. The tag ties the sound to this cow, so the check
			// below can tell when it has ended.
			if(Random.value>0.995f)
			{
				m_isMooing = true;
				
				Main.m_soundEngine.playSound(AudioStorage.get(HSound.SFX_COW_MOO_01),1f,false,"moo_"+m_entityId);
			}
		}
		if(m_isMooing)
		{
			if(!Main.m_soundEngine.isSoundPlayingWithTag("moo_"+m_entityId))
			{
				m_isMooing = false;
			}
		}
		
		if(!m_isBoosting)
		{
			if(!m_entityEngine.isMeshAnimPlaying(m_entityId))
			{
				m_entityEngine.playMeshAnimation(m_entityId,"idle");
			}
			if(distance < cowDistanceMin)
			{
				// The normal points from the rabbid to the cow. It is saved with the rabbid's
				// travel direction for the reflection in the boost branch.
				cNormal = (((Vector2)m_entityEngine.getEntityPosition(m_entityId) - m_scene.m_flyingRabbid.m_pos )).normalized;
				cSpeed = m_scene.m_flyingRabbid.m_speed.normalized;
				
				
				m_isBoosting = true;
				if(!m_wasHitBefore)
				{
					// During a hit-while-burning mission, a hit while not burning is not counted
					// and m_wasHitBefore stays false, so a later burning hit can still count.
					if( Missions.isCurrentMissionTypeHitWhileBurning() ) 
					{
						if(m_scene.m_flyingRabbid.m_burning)
						{
							m_scene.m_cowHitCounter += 1;
							m_wasHitBefore = true;
						}
					}
					else
					{
						m_scene.m_cowHitCounter += 1;
						m_wasHitBefore = true;
					}
				}
				// Counted on every kick, unlike the per-cow mission counter.
				AchievementManager.Instance.IncrementTrackingField(AchievementManager.TrackingField.HitCowCount, 1f,false);
				MissionDisplaySmall.refreshPanel = true;
				// The boost runs while the timer is 3, 2 and 1, giving three updates of push.
				m_boostTimer = 3;
				m_entityEngine.playMeshAnimation(m_entityId,"kick");
				m_entityEngine.m_entities[m_scene.m_flyingRabbid.m_bodyEntId].unityPhysicsData.m_rigidBody.velocity *= 0.5f;
				Main.m_soundEngine.playSound(AudioStorage.get(HSound.COW_KICK_01),1f,false);
				FxDataBank.Instance.PlayCowHitFx();
			}
			else if(distance < cowDistanceMax)
			{
				// d points from the cow to the rabbid, so -d adds 5 units of velocity toward the
				// cow each update.
				Vector3 attraction = -d.normalized*5;
				m_entityEngine.unityPhysicsAddForce(m_scene.m_flyingRabbid.m_bodyEntId, attraction,Vector3.zero, ForceMode.VelocityChange);
			}
				
		}
		else
		{
			if(m_boostTimer > 0)
			{
				// Example: a rabbid falling (0,-1) onto a cow below gives cNormal (0,-1).
				// Reflecting about (0,1) yields (0,1), a push straight up of 150 per update.
				Vector2 reflected = Vector3.Reflect(cSpeed,-cNormal).normalized;
				float boostMulti = 150;
				Vector3 kickForce = reflected * boostMulti;
				m_entityEngine.unityPhysicsAddForce(m_scene.m_flyingRabbid.m_bodyEntId, kickForce,Vector3.zero, ForceMode.VelocityChange);
			}
			else if(distance >cowDistanceMin*2)
			{
				m_isBoosting = false;
			}
			// Keeps counting below zero; only values above 0 are tested, and each kick sets it
			// back to 3.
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
