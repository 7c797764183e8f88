using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's perspective camera, looking along +z at the z 0 plane from CurrentZDistance (a
/// negative z). It follows the flying rabbid, leading it by its speed and pulling back with the
/// speed and the pull of the nearest planet, within the zoom range of the screen's camera settings.
/// </summary>
public class GameCamera
{
	/// <summary>Extra pull-back added to every camera distance.</summary>
	public static float Camera_Position_Z_Factor = 0f;

	public Camera Camera;
	public float CurrentZDistance;

	private GameScene m_scene;
	private GameDataBank.CameraConfigurationClass m_config;
	private Vector2 m_position;
	private float m_zoom;
	private float m_zoomBeforePause;

	public GameCamera(Camera camera, GameScene scene)
	{
		Camera = camera;
		m_scene = scene;

		// The settings for the smallest MaxDiagonal that still covers the screen's diagonal in
		// pixels; the list is sorted by MaxDiagonal when the data bank wakes.
		float diagonal = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);
		List<GameDataBank.CameraConfigurationClass> configs = GameDataBank.Instance.DevicesConfiguration.CameraConfigurations;
		m_config = configs[configs.Count - 1];
		for (int i = configs.Count - 1; i >= 0; i--)
		{
			if (configs[i].MaxDiagonal >= diagonal)
			{
				m_config = configs[i];
			}
		}
		Main.UpdateCameraFarClipPlane(m_config.MaxZoomDistance + Camera_Position_Z_Factor);
	}

	/// <summary>Jumps to the target at the initial zoom, as a mission starts.</summary>
	public void reset(Vector2 target)
	{
		m_position = target;
		m_zoom = m_config.InitialZoomDistance;
		m_zoomBeforePause = m_zoom;
		Camera.transform.rotation = Quaternion.identity;
		apply();
	}

	public void FollowFlyingRabbit()
	{
		FlyingRabbid rabbid = m_scene.m_flyingRabbid;
		Vector2 target = rabbid.m_pos;
		float zoom = m_config.InitialZoomDistance;
		if (rabbid.m_hasBeenLaunched)
		{
			target += rabbid.m_speed * m_config.CameraPositioningRabbitSpeedFactor * Main.LOGIC_TICK;
			zoom = m_config.MinZoomDistance + rabbid.m_speed.magnitude * m_config.CameraPositioningRabbitSpeedFactor * 0.25f;
			if (Planet.nearestPlanet >= 0)
			{
				Planet planet = m_scene.m_planets[Planet.nearestPlanet];
				zoom += planet.m_gravity * m_config.CameraPositioningPlanetGravityFactor / Mathf.Max(Vector2.Distance(rabbid.m_pos, planet.m_pos), planet.m_planetRadius);
			}
		}
		moveTowards(target, zoom);
	}

	/// <summary>The zoom of the game is kept over the pause and given back on resuming.</summary>
	public void OnGamePaused()
	{
		m_zoomBeforePause = m_zoom;
	}

	/// <summary>
	/// While paused the camera eases back to its widest zoom on the rabbid: PauseState asks for
	/// nothing else (zoomOut, no showLevel, smooth), so the flags are not read.
	/// </summary>
	public void GamePausedUpdate(bool zoomOut, bool showLevel, bool smooth)
	{
		moveTowards(m_scene.m_flyingRabbid.m_pos, m_config.MaxZoomDistance);
	}

	public void OnGameResumed()
	{
		m_zoom = m_zoomBeforePause;
		apply();
	}

	private void moveTowards(Vector2 target, float zoom)
	{
		zoom = Mathf.Clamp(zoom, m_config.InitialZoomDistance, m_config.MaxZoomDistance);
		float t = m_config.CameraInterpolationSpeed * Main.LOGIC_TICK;
		m_position = Vector2.Lerp(m_position, target, t);
		m_zoom = Mathf.Lerp(m_zoom, zoom, t);
		apply();
	}

	private void apply()
	{
		CurrentZDistance = -(m_zoom + Camera_Position_Z_Factor);
		Camera.transform.position = new Vector3(m_position.x, m_position.y, CurrentZDistance);
	}
}
