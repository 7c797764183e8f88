/*
 * Spawns and replays particle effects from prefabs set in the inspector, at the flying rabbid, at
 * a given point or under a given transform. The single instance is created on first access from a
 * Resources prefab. PlayFx keeps one cached ParticleSystem per prefab and replays it when idle;
 * while that one is still playing, an extra copy is spawned and destroyed after its duration. The
 * Get methods instead instantiate a fresh, uncached object on each call.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Serialization;


public class FxDataBank : MonoBehaviour
{
	[SerializeField] protected GameObject	m_batteHit;
	[SerializeField] protected GameObject	m_upgradedBatteHit;
	[SerializeField] protected GameObject	m_cowHit;
	[SerializeField] protected GameObject	m_ufoHit;
	[SerializeField] protected GameObject	m_duckHit;
	[SerializeField] protected GameObject	m_emptyJetPack;
	[SerializeField] protected GameObject	m_upgradedJetpack;
	[SerializeField] protected GameObject	m_playButtonFx;
	[SerializeField] protected GameObject	m_newItem;
	[SerializeField] protected GameObject	m_toothpaste;
	[SerializeField] protected GameObject	m_missionCompleteStars;
	[SerializeField] protected GameObject	m_rabbidStar1;
	[SerializeField] protected GameObject	m_rabbidStar2;
	[SerializeField] protected GameObject	m_rabbidStar3;
	[SerializeField] protected GameObject	m_blackHole;

	/// <summary>
	/// One reusable instance per prefab; an entry whose object was destroyed compares equal to null
	/// in Unity and is refilled on the next play.
	/// </summary>
	private Dictionary<GameObject, ParticleSystem> m_instantiatedParticles = new Dictionary<GameObject, ParticleSystem>();

	static private FxDataBank s_instance = null; 
	static public FxDataBank Instance
	{
		get
		{ 
			if (s_instance == null)
			{
				// s_instance is only ever set here, so the copy instantiated from the Resources
				// prefab named FxDataBank is the one returned, not any copy placed in a scene.
				s_instance = (Instantiate(Resources.Load("FxDataBank") as GameObject) as GameObject).GetComponent<FxDataBank>();
    		}
			return s_instance;
		}
	}

	public void OnApplicationStarted()
	{

	}

	private GameObject InstantiateFx(GameObject p_fxPrefab, Vector3 p_position)
	{
		// Flattens the spawn point onto the z = 0 plane, e.g. (4, 1, -10) spawns at (4, 1, 0).
		p_position.z = 0;
		return Instantiate(p_fxPrefab, p_position, Quaternion.identity) as GameObject;
	}

	private GameObject InstantiateFx(GameObject p_fxPrefab, Transform p_parent)
	{
		GameObject fx = InstantiateFx(p_fxPrefab, p_parent.position);
		Transform fxTfm = fx.transform;
		fxTfm.parent = p_parent;
		// Zeroing localPosition after parenting puts the effect on the parent's origin, so a
		// parent at (3, 2, 5) ends with the effect at (3, 2, 5) despite the z flattening.
		fxTfm.localPosition = Vector3.zero;
		return fx;
	}

	private GameObject PlayFx(GameObject p_fxPrefab, Vector3 p_position)
	{
		ParticleSystem part;
		bool containsPart = m_instantiatedParticles.ContainsKey(p_fxPrefab);
		// Reuse only when the cached system exists, is not destroyed and has finished, so an
		// effect still playing is not restarted midway.
		if (containsPart && m_instantiatedParticles[p_fxPrefab]!=null && !m_instantiatedParticles[p_fxPrefab].isPlaying)
		{
			part = m_instantiatedParticles[p_fxPrefab];
			part.transform.position = p_position;
		}
		else
		{
			GameObject fx = InstantiateFx(p_fxPrefab, p_position);
			part = fx.GetComponent<ParticleSystem>();
			if (containsPart)
			{
				// The cached object was destroyed, so the new copy takes its place in the cache.
				if (m_instantiatedParticles[p_fxPrefab]==null)
				{
					m_instantiatedParticles[p_fxPrefab] = part;					
				}
				else
				{
					// The cached copy is still playing, so this one is a throwaway removed once
					// its duration has elapsed.
					Destroy(part.gameObject, part.duration);
				}	
			}
			else
			{
				// First play of this prefab: the new copy becomes the cached one, and nothing in
				// this class destroys it.
				m_instantiatedParticles.Add(p_fxPrefab, part);
			}
			
		}
		part.Play();
		return part.gameObject;

	}

	private GameObject PlayFx(GameObject p_fxPrefab, Transform p_parent)
	{
		ParticleSystem part;
		bool containsPart = m_instantiatedParticles.ContainsKey(p_fxPrefab);
		if (containsPart && m_instantiatedParticles[p_fxPrefab]!=null && !m_instantiatedParticles[p_fxPrefab].isPlaying)
		{
			part = m_instantiatedParticles[p_fxPrefab];
			Transform partTfm = part.transform;
			// Reparenting moves the cached instance off whatever parent it had before, so only the
			// latest parent carries it.
			partTfm.parent = p_parent;
			partTfm.localPosition = Vector3.zero;
		}
		else
		{
			GameObject fx = InstantiateFx(p_fxPrefab, p_parent);
			part = fx.GetComponent<ParticleSystem>();
			if (containsPart)
			{
				if (m_instantiatedParticles[p_fxPrefab]==null)
				{
					m_instantiatedParticles[p_fxPrefab] = part;					
				}
				else
				{
					Destroy(part.gameObject, part.duration);
				}	
			}
			else
			{
				m_instantiatedParticles.Add(p_fxPrefab, part);
			}
			
		}
		part.Play();
		return part.gameObject;
	}

	public GameObject PlayBatteHitFx()
	{
		// Plays at the rabbid's current position without parenting, so the effect stays where the
		// hit happened instead of following the rabbid.
		return PlayFx(m_batteHit, Main.m_gameScene.m_flyingRabbid.m_pos);		
	}

	public GameObject PlayUpgradedBatteHitFx()
	{
		return PlayFx(m_upgradedBatteHit, Main.m_gameScene.m_flyingRabbid.m_pos);
		
	}

    public GameObject PlayEmptyJetpackFx()
	{
		return PlayFx(m_emptyJetPack, Main.m_gameScene.m_flyingRabbid.Jetpack.transform);		
	}

	/// <summary>With a jetpack boost the flame is the upgraded one (FlyingRabbid.useUpgradedJetpackFx).</summary>
	public GameObject PlayExtraJetpackFx()
	{
		return PlayBoostPackFx();
	}

	/// <summary>
	/// The rabbid's jetpack flame, lit as a boost starts and put out by FlyingRabbid as it ends; an
	/// empty jetpack only sputters (GameState).
	/// </summary>
	public GameObject PlayBoostPackFx()
	{
		FlyingRabbid rabbid = Main.m_gameScene.m_flyingRabbid;
		// Passes false when fuel is zero or less; unlike PlayFx, nothing is instantiated and the
		// rabbid's own flame object is returned.
		ToolBox.setParticleSystemsActiveWithChildren(rabbid.m_jetpackFx, rabbid.m_fuel > 0f);
		return rabbid.m_jetpackFx;
	}

	public GameObject PlayCowHitFx()
	{
		return PlayFx(m_cowHit, Main.m_gameScene.m_flyingRabbid.m_pos);
	}

	public GameObject PlayUfoHitFx(Transform p_ufoTfm)
	{
		return PlayFx(m_ufoHit, p_ufoTfm);
	}

	public GameObject PlayDuckHitFx()
	{
		return PlayFx(m_duckHit, Main.m_gameScene.m_flyingRabbid.m_pos);
	}

	public GameObject GetBlackHoleFx()
	{
		// A fresh, uncached instance at the origin on each call; nothing in this class destroys
		// it.
		return InstantiateFx(m_blackHole, Vector3.zero);
	}

	public GameObject PlayNewItemFx(Vector2 p_position)
	{
		// The Vector2 widens to a Vector3 with z = 0.
		return PlayFx(m_newItem, p_position);
	}

	public GameObject GetUpgradedJetpackFx(Transform p_parentJetpack)
	{	
		// Uncached: each call adds another instance under the jetpack.
		return InstantiateFx(m_upgradedJetpack, p_parentJetpack);
	}

	public GameObject GetPlayButtonFx(Vector3 p_buttonPosition)
	{
		return InstantiateFx(m_playButtonFx, p_buttonPosition);
	}

	public GameObject PlayToothpasteFx(Transform p_brushTfm)
	{
		return PlayFx(m_toothpaste, p_brushTfm);
	}

    public GameObject PlayMissionCompleteStarsFx()
    {
        return PlayFx(m_missionCompleteStars, Vector3.zero);
    }

    public GameObject PlayRabbidStarFx(int rabbidNumber, Vector3 pos)
    {
       GameObject starPrefab = null;

       // Only 1, 2 and 3 map to a star prefab; any other number logs an error and returns null
       // without playing anything.
       switch (rabbidNumber)
       {
           case 1:
           starPrefab = m_rabbidStar1;
            break;
           case 2:
           starPrefab = m_rabbidStar2;
            break;
           case 3:
           starPrefab = m_rabbidStar3;
            break;
           default:
            FDebug.LogError("Unable to find rabbidstar FX");
            return null;
       }
       return PlayFx(starPrefab,pos);
        
    }
        
	
}
