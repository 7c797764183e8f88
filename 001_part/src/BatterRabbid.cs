/*
 * Sets up a bat-holding rabbid mesh that cycles through random idle animations. It reacts once per
 * approach when the flying rabbid passes close while airborne, and it plays a swing with a sound
 * chosen from the equipped bat level. The constructor registers an entity, builds its scaled and
 * turned mesh, and hands itself to the entity engine as logic. update then drives everything from
 * the current clip name, the scream countdown and the m_canScream arm flag.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class BatterRabbid : IEntityLogic
{
	public FEntityEngine m_entityEngine;
	private int m_entityId;
	private GameObject m_mesh;
	/// <summary>
	/// Ticks left in a scream; 0 means no scream is running.
	/// </summary>
	private int m_screamTime;
	/// <summary>
	/// Arms the proximity reaction. It starts false, so the flying rabbid must first be seen
	/// airborne at 300 or more before any reaction can happen.
	/// </summary>
	private bool m_canScream;
	private int doSomeAnimTimer;
	
	public BatterRabbid(Vector2 pos)
	{
		m_entityEngine = Main.m_gameScene.m_gameEntityEngine;
		m_entityId = m_entityEngine.addEntity(EntityType.BatterRabbid, pos);
		// A negative id means no entity was created, and the mesh, animation and counters are then
		// skipped.
		if(m_entityId >= 0)
		{
			m_entityEngine.initEntityLogic(m_entityId,this);
			
			// create entity
			m_entityEngine.createEntityGameObject(m_entityId,null,1f,"BatterRabbid",true);
			
			m_mesh = m_entityEngine.addChildGameObject(m_entityId,Main.m_gameScene.prefab_hitterRabbid, Vector3.zero, "RabbidMesh");
			m_mesh.transform.localScale = new Vector3(0.3f,0.3f,0.3f);
			RabbidItems.addBatToGameObject(m_mesh.transform, 0.8f);
			m_entityEngine.addMeshAnimationController(m_entityId,m_mesh);
			// Turns the mesh half a turn about the vertical axis.
			m_mesh.transform.rotation = Quaternion.Euler(new Vector3(0,180,0));
			
			m_entityEngine.setEntityPhysicalScale(m_entityId, 1.4f);
			m_entityEngine.playMeshAnimation(m_entityId,"idle");
			
			m_screamTime = 0;
			m_canScream = false;
		}
	}
	
	public void init()
	{
	}

	public void update()
	{	
		string curAnim = m_entityEngine.getMeshAnimCurrentClip(m_entityId);	
		// While doSomeAnimTimer is positive, idle variation waits and the timer counts down by one
		// per update.
		if(doSomeAnimTimer<= 0) {
			if(!m_entityEngine.isMeshAnimPlaying(m_entityId))
			{	
				// Random.Range(0,100) yields 0 to 99, so 51..99 (49 of 100) replays idle. Any
				// other finished clip always goes back to idle first, so inspectBat and
				// practiceHit only ever follow an idle.
				if(Random.Range(0,100)>50 || !curAnim.Equals("idle")) {
					m_entityEngine.playMeshAnimation(m_entityId,"idle");
				} else {
					// Even split: 0..49 inspects the bat and 50..99 practices a swing.
					int r = Random.Range(0,100);
					if(r<50) {
						m_entityEngine.playMeshAnimation(m_entityId,"inspectBat");
					} else {
						m_entityEngine.playMeshAnimation(m_entityId,"practiceHit");
					}
				}
			}
		}else{
			doSomeAnimTimer--;
		}
		
		if(m_screamTime>0)
		{
			m_screamTime--;
			// Fires once, when the 30-tick countdown started by scream() reaches zero, and plays
			// the transition back to endIdle.
			if(m_screamTime ==0)
			{
				m_entityEngine.playMeshAnimation(m_entityId,"endIdle","scream-endIdle");
			}
		}
		
		// Reacts only while the flying rabbid is off the ground; on the ground m_canScream keeps
		// its value.
		if(!Main.m_gameScene.m_flyingRabbid.m_isOnGround)
		{
			if(m_entityEngine.getDistanceBetweenEntities(m_entityId,Main.m_gameScene.m_flyingRabbid.m_bodyEntId)<300)
			{
				// Needs the endIdle clip and an armed flag, and disarms after one scream or
				// speech. A single pass therefore triggers at most one reaction until the rabbid
				// leaves the 300 range.
				if(curAnim.Equals("endIdle") && m_canScream)
				{
					if(Random.Range(0,100)<50)
					{
						scream();
					}
					else
					{
						speak();
					}
					m_canScream = false;
				}
			}
			else
			{
				m_canScream = true;
			}
		}
	}
	
	public void scream()
	{
		m_entityEngine.playMeshAnimation(m_entityId,"scream","endIdle-scream");
		m_screamTime = 30;
	}
	
	public void speak()
	{
		m_entityEngine.playMeshAnimation(m_entityId,"endIdle","speech");
	}

	
	public void hit(bool left)
	{
		if(left)
		{
			m_entityEngine.playMeshAnimation(m_entityId,"endIdle","hitleft");
		}
		else
		{
			m_entityEngine.playMeshAnimation(m_entityId,"endIdle","hitright");
		}
		
		HSound sound;
		// Levels 0 and 3, and any level not listed, use the generic hit sound.
		switch(RabbidItems.getBatItemLevel(true))
		{
			case 0:
			default:
				sound = HSound.SFX_BATHIT_GENERIC_01;
				break;
			case 1:
				sound = HSound.SFX_BATHIT_TOILETPLUNGER_01;
				break;
			case 2:
				sound = HSound.SFX_BATHIT_GOLF_01;
				break;
			case 3:
				sound = HSound.SFX_BATHIT_GENERIC_01;
				break;
			case 4:
				sound = HSound.SFX_BATHIT_BAGUETTE_01;
				break;
			case 5:
				sound = HSound.SFX_BATHIT_PANNEAU_03;
				break;
			case 6:
				sound = HSound.SFX_BATHIT_FISH_03;
				break;
			case 7:
				sound = HSound.SFX_BATHIT_TENNIS_01;
				break;
			case 8:
				sound = HSound.SFX_BATHIT_SAUSAGE_01;
				break;
			case 9:
				sound = HSound.SFX_BATHIT_GUITAR_03;
				break;
		}
		Main.m_soundEngine.playSound(AudioStorage.get(sound),1f,false,20000,"HitSound",false);
		
	}
	
	public void destroy()
	{
		m_entityEngine.removeEntity(m_entityId);
	}
	
	public void handleTouch(TouchEventType eventType, bool touchStartedFromInside, int touchId)
	{
	}
}
