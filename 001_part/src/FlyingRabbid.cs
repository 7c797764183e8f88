using UnityEngine;

/// <summary>
/// The rabbid the player flies: a physics body hit by the batter, pulled by the planets within
/// their gravity reach, pushed along its flight by the jetpack while boosting with fuel left, and
/// stopped by the planet surfaces, which its physics body does not collide with, so contact is
/// worked out here from the distance to each planet's centre.
/// </summary>
public class FlyingRabbid : IEntityLogic
{
	private const float BODY_RADIUS = 18f;
	private const float BLACK_HOLE_PULL = 600f;

	public int m_bodyEntId;
	public Rigidbody m_rigidbody;
	public GameObject Jetpack;

	public Vector2 m_pos;
	public Vector2 m_speed;
	public float m_fuel;
	/// <summary>-1 frozen to 1 burning; suns heat the rabbid, frozen planets cool it.</summary>
	public float m_temperature;
	public bool m_burning;
	public bool m_hasBeenLaunched;
	public bool m_isOnGround;
	/// <summary>Spin given when the rabbid flies off without boosting.</summary>
	public float m_minAngularVel;

	/// <summary>Seconds spent on the surface of m_groundPlanet since it last touched down.</summary>
	public float m_groundTime;
	public Planet m_groundPlanet;
	public bool m_isBoosting;
	/// <summary>The jetpack's flame: its own "FX" child, or the upgraded one of a jetpack boost.</summary>
	public GameObject m_jetpackFx;

	private GameScene m_scene;
	private FEntityEngine m_entityEngine;
	private GameObject m_fireFx;
	private Vector2 m_launchDirection;
	private float m_launchTime;
	private float m_batForce;

	public FlyingRabbid(Vector2 pos)
	{
		m_scene = Main.m_gameScene;
		m_entityEngine = m_scene.m_gameEntityEngine;
		m_pos = pos;
		m_bodyEntId = m_entityEngine.addEntity(EntityType.FlyerRabbid, pos);
		if (m_bodyEntId >= 0)
		{
			m_entityEngine.initEntityLogic(m_bodyEntId, this);
			m_entityEngine.createEntityGameObject(m_bodyEntId, null, 1f, "FlyingRabbid", false);
			GameObject mesh = m_entityEngine.addChildGameObject(m_bodyEntId, ResourcesDataBank.Instance.Prefab_flyingRabbid, Vector3.zero, "RabbidMesh");
			Jetpack = RabbidItems.addRocketPackToGameObject(mesh.transform, 2.67f);
			m_jetpackFx = Jetpack.transform.FindChild("FX").gameObject;
			ToolBox.setParticleSystemsActiveWithChildren(m_jetpackFx, false);
			RabbidItems.addHatToGameObject(mesh.transform, 2.6f);
			m_entityEngine.addMeshAnimationController(m_bodyEntId, mesh);
			m_entityEngine.playMeshAnimation(m_bodyEntId, "flight");

			m_entityEngine.addEntityUnityPhysicsBody(m_bodyEntId, true, false, false, 1f);
			m_entityEngine.unityPhysicsAddBoxCollider(m_bodyEntId, new Vector3(18f, 35f, 18f) * 0.5f, m_scene.physMat_default);
			m_rigidbody = m_entityEngine.m_entities[m_bodyEntId].unityPhysicsData.m_rigidBody;
			m_rigidbody.position = pos;
			// Held on the start planet until the batter hits it.
			m_rigidbody.isKinematic = true;

			m_entityEngine.addChildGameObject(m_bodyEntId, m_scene.fxRabbidTrailPrefab, Vector3.zero, "Trail");
			m_fireFx = m_entityEngine.addChildGameObject(m_bodyEntId, ResourcesDataBank.Instance.FxFirePrefab, Vector3.zero, "Fire");
			ToolBox.setParticleSystemsActiveWithChildren(m_fireFx, false);
		}

		m_fuel = Options.getPlayerFuel();
		m_minAngularVel = GameDataBank.Instance.RabbitReleasePhaseConfiguration.FlyingRabbitMaxRotationSpeed * Options.getPlayerBatSpin();
		m_isOnGround = true;
	}

	public void init()
	{
	}

	/// <summary>
	/// The bat's force, with the extra bat boost, pushes the rabbid along the direction for the
	/// acceleration time of the release phase.
	/// </summary>
	public void launch(Vector2 direction)
	{
		m_launchDirection = direction.normalized;
		int batForce = (int)(Options.getPlayerPower() * (1f + Options.getExtraBatBoost()));
		ItemManager.Instance.applyItemEffect(ConsumableItemEffectType.BatPower, ref batForce);
		m_batForce = batForce;
		m_launchTime = 0f;
		m_rigidbody.isKinematic = false;
		m_hasBeenLaunched = true;
		m_isOnGround = false;
		m_groundTime = 0f;
	}

	public void setVisibility(bool visible)
	{
		m_entityEngine.setEntityVisualScale(m_bodyEntId, visible ? 1f : 0f);
	}

	public void update()
	{
		m_pos = m_rigidbody.position;
		m_speed = m_rigidbody.velocity;
		if (!m_hasBeenLaunched || m_rigidbody.isKinematic)
		{
			return;
		}

		// A space cannon holds the rabbid with a hinge joint until it fires.
		if (m_rigidbody.GetComponent<HingeJoint>() != null)
		{
			m_rigidbody.velocity = Vector3.zero;
			return;
		}

		GameDataBank.RabbitReleasePhaseConfigurationClass release = GameDataBank.Instance.RabbitReleasePhaseConfiguration;
		Vector2 velocityChange = Vector2.zero;
		if (m_launchTime < release.FlyingRabbitAccelerationDuration)
		{
			velocityChange += m_launchDirection * m_batForce / m_rigidbody.mass * Main.LOGIC_TICK;
		}
		m_launchTime += Main.LOGIC_TICK;

		bool safeGravity = Missions.getMissionConfiguration(Main.selectedMission).MissionOptions.Contains(GameDataBank.MissionOptions.SafeGravity);
		float targetTemperature = 0f;
		float nearestDistance = float.MaxValue;
		Planet.nearestPlanet = -1;
		for (int i = 0; i < m_scene.m_planets.Count; i++)
		{
			Planet planet = m_scene.m_planets[i];
			Vector2 toCentre = planet.m_pos - m_pos;
			float distance = Mathf.Max(toCentre.magnitude, planet.m_planetRadius);
			if (distance - planet.m_planetRadius < nearestDistance)
			{
				nearestDistance = distance - planet.m_planetRadius;
				Planet.nearestPlanet = i;
			}
			if (distance < planet.m_gravityReach)
			{
				// Full pull at the surface, falling with the square of the distance.
				float gravity = planet.m_gravity * (planet.m_planetRadius / distance) * (planet.m_planetRadius / distance);
				velocityChange += toCentre.normalized * gravity * (safeGravity ? 0.5f : 1f) * Main.LOGIC_TICK;
				if (planet.m_isSun) targetTemperature = 1f;
				if (planet.m_isFrozen) targetTemperature = -1f;
			}
		}
		// 0.5 a second towards the temperature of the place.
		m_temperature += Mathf.Clamp(targetTemperature - m_temperature, -0.5f * Main.LOGIC_TICK, 0.5f * Main.LOGIC_TICK);
		m_burning = m_temperature > 0.5f;
		ToolBox.setParticleSystemsActiveWithChildren(m_fireFx, m_burning);

		if (m_scene.IsBlackHoleEffectActive())
		{
			Planet goal = m_scene.m_planets[m_scene.m_planets.Count - 1];
			velocityChange += (goal.m_pos - m_pos).normalized * BLACK_HOLE_PULL * Main.LOGIC_TICK;
		}
		if (m_isBoosting)
		{
			GameDataBank.JetpackConfigurationClass jetpack = GameDataBank.Instance.JetpackConfiguration;
			float level = Mathf.Min(Options.getPlayerRocketLevel(), GameDataBank.Instance.MissionsConfiguration.SolarSystems[Main.selectedSolarSystem].MaxJetpackLevel);
			int force = (int)(jetpack.JetPackForceMin + (jetpack.JetPackForceMax - jetpack.JetPackForceMin) * level / jetpack.JetPackMaxLevel);
			ItemManager.Instance.applyItemEffect(ConsumableItemEffectType.JetpackPower, ref force);
			// Along the flight, or straight up from the ground when standing still.
			Vector2 heading = m_speed.sqrMagnitude > 100f ? m_speed.normalized : (m_groundPlanet != null ? (m_pos - m_groundPlanet.m_pos).normalized : Vector2.up);
			velocityChange += heading * force / m_rigidbody.mass * Main.LOGIC_TICK;
			m_rigidbody.rotation = Quaternion.Euler(0f, 0f, ToolBox.getAngleFromVector2(heading) * Mathf.Rad2Deg - 90f);
			m_rigidbody.angularVelocity = Vector3.zero;
		}
		else if (Mathf.Abs(m_rigidbody.angularVelocity.z) < m_minAngularVel)
		{
			float spin = m_rigidbody.angularVelocity.z + GameDataBank.Instance.FlyingRabbitConfiguration.AngularVelocityChangeSpeed * Main.LOGIC_TICK;
			m_rigidbody.angularVelocity = new Vector3(0f, 0f, spin);
		}
		m_entityEngine.unityPhysicsAddForce(m_bodyEntId, velocityChange, Vector3.zero, ForceMode.VelocityChange);

		checkSurfaces();
	}

	/// <summary>
	/// On touching a planet the rabbid is put back on its surface, loses the speed into it and
	/// slides with friction; the time on the ground adds up until it flies off again.
	/// </summary>
	private void checkSurfaces()
	{
		bool touching = false;
		foreach (Planet planet in m_scene.m_planets)
		{
			Vector2 fromCentre = m_pos - planet.m_pos;
			float contactDistance = planet.m_planetRadius + BODY_RADIUS;
			if (fromCentre.sqrMagnitude < contactDistance * contactDistance)
			{
				Vector2 normal = fromCentre.normalized;
				Vector2 velocity = m_rigidbody.velocity;
				float intoSurface = Vector2.Dot(velocity, normal);
				if (intoSurface < 0f)
				{
					if (intoSurface < -300f && !m_isOnGround)
					{
						m_scene.splatScreen();
					}
					velocity -= normal * intoSurface;
				}
				velocity *= 0.9f;
				m_rigidbody.velocity = velocity;
				// A hair inside, so that resting there is still touching at the next tick.
				m_rigidbody.position = planet.m_pos + normal * (contactDistance - 0.5f);
				m_pos = m_rigidbody.position;
				if (planet != m_groundPlanet)
				{
					m_groundTime = 0f;
				}
				m_groundPlanet = planet;
				touching = true;
			}
		}
		m_isOnGround = touching;
		m_groundTime = touching ? m_groundTime + Main.LOGIC_TICK : 0f;
	}

	/// <summary>Jetpack flames while boosting; the upgraded jetpack effect replaces the plain one.</summary>
	public void setBoosting(bool boosting)
	{
		if (boosting != m_isBoosting)
		{
			ToolBox.setParticleSystemsActiveWithChildren(m_jetpackFx, boosting);
			m_entityEngine.playMeshAnimation(m_bodyEntId, boosting ? "boost" : "flight");
		}
		m_isBoosting = boosting;
	}

	public void useUpgradedJetpackFx()
	{
		ToolBox.setParticleSystemsActiveWithChildren(m_jetpackFx, false);
		m_jetpackFx = FxDataBank.Instance.GetUpgradedJetpackFx(Jetpack.transform);
		ToolBox.setParticleSystemsActiveWithChildren(m_jetpackFx, m_isBoosting);
	}

	public void destroy()
	{
		m_entityEngine.removeEntity(m_bodyEntId);
	}

	public void handleTouch(TouchEventType eventType, bool touchStartedFromInside, int touchId)
	{
	}
}
