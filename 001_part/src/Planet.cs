using UnityEngine;

/// <summary>
/// A planet: a sphere of the planet prefab scaled to its radius, pulling the flying rabbid while it
/// is within the gravity reach (FlyingRabbid reads the fields), with coins around its surface. A sun
/// heats the rabbid in its reach and a frozen planet cools it. The planet a mission names (its
/// mission tag) gets an object indicator.
/// </summary>
public class Planet : IEntityLogic
{
	/// <summary>Index in GameScene.m_planets of the planet nearest to the rabbid, -1 if none.</summary>
	public static int nearestPlanet = -1;

	public int m_entityId;
	public string m_missionTag;
	public Vector2 m_pos;
	public float m_planetRadius;
	public float m_gravity;
	public float m_gravityReach;
	public bool m_isSun;
	public bool m_isFrozen;
	public Collider m_planetCollider;
	/// <summary>Band of the gravity reach, in percent from the surface, where gas tanks belong.</summary>
	public Vector2 m_gasTanksMinMax;
	/// <summary>0 near the rabbid up to 3 far away; coins on far planets stay still.</summary>
	public int m_curLodLevel;

	private FEntityEngine m_entityEngine;
	private Transform m_sphere;
	private float m_spinSpeed;
	private float m_lodDistance;

	public Planet(string name, string textureName, Vector2 pos, string missionTag, FEntityEngine entityEngine, int gravity, int gravityReach, int radius, bool isSun, bool isFrozen, int coinCount, int coinHeight, int spinSpeed, Vector2 gasTanksMinMax, int lodDistance)
	{
		m_missionTag = missionTag;
		m_pos = pos;
		m_entityEngine = entityEngine;
		m_gravity = gravity;
		m_gravityReach = gravityReach;
		m_planetRadius = radius;
		m_isSun = isSun;
		m_isFrozen = isFrozen;
		m_spinSpeed = spinSpeed;
		m_gasTanksMinMax = gasTanksMinMax;
		m_lodDistance = lodDistance;

		m_entityId = m_entityEngine.addEntity(EntityType.GenericGameItem, pos);
		if (m_entityId >= 0)
		{
			m_entityEngine.initEntityLogic(m_entityId, this);
			m_entityEngine.createEntityGameObject(m_entityId, null, 1f, name);
			GameObject sphere = m_entityEngine.addChildGameObject(m_entityId, Resources.Load("InGame/Prefabs/planet") as GameObject, Vector3.zero, "PlanetSphere");
			m_sphere = sphere.transform;
			// The prefab's sphere has a diameter of 1.
			m_sphere.localScale = Vector3.one * radius * 2f;
			m_planetCollider = sphere.GetComponent<Collider>();
			if (textureName != string.Empty)
			{
				Material material = new Material(sphere.renderer.sharedMaterial);
				material.mainTexture = Resources.Load(textureName) as Texture2D;
				sphere.renderer.material = material;
			}

			for (int i = 0; i < coinCount; i++)
			{
				float angle = i * 360f / coinCount * Mathf.Deg2Rad;
				new Coin(new Vector2(Mathf.Sin(angle), Mathf.Cos(angle)) * (radius + coinHeight), this);
			}

			if (missionTag != string.Empty && Missions.getMissionIdThatHasStringInParam(missionTag, 1) >= 0)
			{
				Missions.AddObjectIndicator(m_entityId, radius / 50f);
			}
		}
	}

	public void init()
	{
	}

	public void update()
	{
		m_sphere.Rotate(new Vector3(0f, 1f, 0f), m_spinSpeed);
		if (m_lodDistance > 0)
		{
			m_curLodLevel = Mathf.Min(3, (int)(Vector2.Distance(Main.m_gameScene.m_flyingRabbid.m_pos, m_pos) / m_lodDistance));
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
