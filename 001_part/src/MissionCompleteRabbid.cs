using UnityEngine;

/// <summary>
/// The rabbid celebrating on the summary screen, seen by the mission-complete camera: it comes in,
/// then plays the celebration of its star count.
/// </summary>
public class MissionCompleteRabbid
{
	private FEntityEngine m_entityEngine;
	private int m_entityId;
	private int m_stars;

	public MissionCompleteRabbid(Vector3 position, int stars)
	{
		m_stars = stars;
		m_entityEngine = new FEntityEngine(1, Main.m_missionCompleteCam, 0);
		m_entityId = m_entityEngine.addEntity(EntityType.FlyerRabbid, position);
		m_entityEngine.createEntityGameObject(m_entityId, null, 1f, "MissionCompleteRabbid");
		GameObject mesh = m_entityEngine.addChildGameObject(m_entityId, ResourcesDataBank.Instance.Prefab_missioncompleteRabbid, Vector3.zero, "RabbidMesh");
		mesh.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		m_entityEngine.addMeshAnimationController(m_entityId, mesh);
	}

	public void playAnimation()
	{
		m_entityEngine.playMeshAnimation(m_entityId, "win" + m_stars, "entrance");
	}

	public void destroy()
	{
		m_entityEngine.destroy();
	}
}
