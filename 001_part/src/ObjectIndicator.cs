/*
 * Draws an on-screen marker for one game entity on the UI sprite engine, plus an arrow sprite that
 * points towards the target while it is off screen. CreateObjectIndicator instantiates the prefab,
 * whose Awake runs during instantiation when the prefab is active and sets the scene and sprites;
 * SetTarget then binds the entity, so it depends on Awake having run first. Each Update projects
 * the target through the game camera into the orthographic UI camera's space and pins it inside
 * border margins when it leaves the view. It then eases the marker's position, scale and alpha
 * towards values driven by a pulse, the pause state and the distance to m_flyingRabbit. OnDestroy
 * releases both sprites.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class ObjectIndicator : MonoBehaviour
{
	private FEntity m_targetEntity ;
	private Transform m_targetTransform ;
	private GameScene m_scene;
	private Camera m_mainCamera;
	private Camera m_2dGuiCamera;
	private Vector2 m_uiCameraPosition;
	private FlyingRabbid m_flyingRabbit;

	private int m_sprite = -1;
	private int m_outDirectionSprite = -1;

	/// <summary>
	/// Zero doubles as "not yet placed": Update snaps to the first target position instead of
	/// easing in from the origin.
	/// </summary>
	private Vector2 m_currentSpritePosition = new Vector2 (0, 0);
	private float m_currentSpritePulseScale = 1;
	private float m_currentSpriteDistanceScale = 1;	
	private float m_currentScale = 1;	
	private float m_currentSpriteAlpha = 1;	
		
	/// <summary>
	/// Margins in UI units kept between the view edge and a marker pinned off screen.
	/// </summary>
	[SerializeField]
	protected float m_topBorder = 70, m_bottomBorder = 70, m_leftBorder = 70, m_rightBorder = 70;
	
	[SerializeField]
	protected float m_spritePositionInterpolationSpeed = 10f;

	[SerializeField]
	protected float m_spriteScaleInterpolationSpeedOnScreen = 1f;

	[SerializeField]
	protected float m_spriteScaleInterpolationSpeedOffScreen = 10f;
	
	[SerializeField]
	protected int m_spritesOrder = 100;
	
	[SerializeField]
	protected float m_outOfScreenSpriteScale = 1;

	[SerializeField]
	protected float m_pausedGameSpriteScale = 0.5f;

	[SerializeField]
	protected float m_onScreenSpriteScale = 0.5f;

	[SerializeField]
	protected float m_spritePulseMinimumScale = 0.5f;

	[SerializeField]
	protected float m_spritePulseMaximumScale = 1.5f;

	[SerializeField]
	protected float m_pausedSpritePulseMinimumScale;

	[SerializeField]
	protected float m_pausedSpritePulseMaximumScale = 1;

	[SerializeField]
	protected float m_spritePulseSpeed = 10;
	
	[SerializeField]
	protected float m_spriteDistanceMinimumScale = 0.1f;

	[SerializeField]
	protected float m_spriteDistanceMaximumScale = 1f;

	/// <summary>
	/// Distance from m_flyingRabbit at which the distance scale reaches its minimum; beyond it the
	/// scale stays there.
	/// </summary>
	[SerializeField]
	protected float m_distanceForMinimalScale = 10000f;
	
	[SerializeField]
	protected float m_spriteDistanceMinimumAlpha = 0.5f;

	[SerializeField]
	protected float m_spriteDistanceMaximumAlpha = 1f;

	[SerializeField]
	protected float m_distanceForMinimalAlpha = 10000f;
	
	/// <summary>
	/// Rects authored for the 1136×640 reference screen; Awake rescales them once for the current
	/// screen.
	/// </summary>
	[SerializeField]
	private List<UiElementRect> m_uiRects = new List<UiElementRect>();
	
	[SerializeField]
	private List<UiElementRect> m_beforeLaunchUiRects = new List<UiElementRect>();
	
	[System.Serializable]
	private class UiElementRect
	{
		[SerializeField]
		protected UnityEngine.Rect m_rect ;

		public UnityEngine.Rect Rect
		{
			get{ return this.m_rect ;}
			set{ this.m_rect = value ;}
		}
	}
	private float m_referenceScreenWidth = 1136, m_referenceScreenHeight = 640; 

	private float m_objectiveSize;

	#region Properties

	public float ObjectiveSize 
	{
		get { return m_objectiveSize; }
	}

	#endregion
	
	#region static
	/// <summary>
	/// Each call instantiates a new prefab copy; destroying its GameObject frees the sprites
	/// through OnDestroy.
	/// </summary>
	public static ObjectIndicator CreateObjectIndicator (int p_entityId, float p_objectiveSize = 1)
    {
			GameObject _indicatorPrefab = Resources.Load("InGame/Prefabs/ObjectIndicator") as GameObject;  

		GameObject _indicatorInstance = Instantiate(_indicatorPrefab) as GameObject;

		ObjectIndicator _indicator = _indicatorInstance.GetComponent<ObjectIndicator>();

		_indicator.SetTarget(p_entityId, p_objectiveSize);

		return _indicator;
    }

	private void SetTarget (int p_entityId, float p_objectiveSize)
	{	
		// The id indexes straight into the scene's entity array, and m_scene must already have
		// been set by Awake.
		m_targetEntity = m_scene.m_gameEntityEngine.m_entities[p_entityId];

		if (m_targetEntity.hasVisualData && m_targetEntity.visualData.hasGameObject)
		{
			// Without a GameObject, GetTargetPosition falls back to the entity's own position.
			m_targetTransform = m_targetEntity.visualData.m_transform;
		}

		m_objectiveSize = p_objectiveSize;
	}
	#endregion
	
	#region MonoBehaviour callbacks

	void Awake()
	{
		m_scene = Main.m_gameScene;
		
		UpdateNeededVariables();

		// Both sprites start hidden at the origin with one shared draw order; Update makes them
		// visible.
		m_sprite = m_scene.m_uiSpriteEngine.addSprite(
				   new Vector2(0,0),
				   FrameData.get (SpriteFrame.OBJECTIVE_INDICATOR));

		m_outDirectionSprite = m_scene.m_uiSpriteEngine.addSprite(
				   new Vector2(0,0),
				   FrameData.get (SpriteFrame.OBJECTIVE_INDICATOR_ARROW));

		m_scene.m_uiSpriteEngine.setSpriteVisibility(m_outDirectionSprite, false, false);
		
		m_scene.m_uiSpriteEngine.setSpriteVisibility(m_sprite, false, false);
		
		m_scene.m_uiSpriteEngine.setSpriteOrder( m_sprite, m_spritesOrder );
		m_scene.m_uiSpriteEngine.setSpriteOrder( m_outDirectionSprite, m_spritesOrder );

		foreach (UiElementRect rect in m_uiRects)
		{
			// On a 2272×1280 screen, a rect at x 568, y 320 moves to 1136, 640, while width and
			// height scale by half the global size scale instead.
			rect.Rect = new UnityEngine.Rect(rect.Rect.x / m_referenceScreenWidth  * Screen.width, 
			                                 rect.Rect.y * Screen.height / m_referenceScreenHeight, 
			                                 rect.Rect.width * Main.m_globalSizeScale * 0.5f, 
			                                 rect.Rect.height * Main.m_globalSizeScale * 0.5f);
		}
		foreach (UiElementRect rect in m_beforeLaunchUiRects)
		{
			rect.Rect = new UnityEngine.Rect(rect.Rect.x / m_referenceScreenWidth  * Screen.width, 
			                                 rect.Rect.y * Screen.height / m_referenceScreenHeight, 
			                                 rect.Rect.width * Main.m_globalSizeScale * 0.5f, 
			                                 rect.Rect.height * Main.m_globalSizeScale * 0.5f);
		}
	}

	/// <summary>
	/// Any of these may still be missing when Awake runs, so Update calls this again every frame
	/// until all three are set.
	/// </summary>
	private void UpdateNeededVariables ()
	{
		if (m_scene != null) 
		{
			m_mainCamera = m_scene.m_gameCamera.Camera;
		}
		
		if (Main.m_uiCam != null) 
		{
			m_2dGuiCamera = Main.m_uiCam;
		}
		
		if (m_2dGuiCamera != null) 
		{
			m_uiCameraPosition = m_2dGuiCamera.transform.position;
		}

		if (m_scene != null) 
		{
			m_flyingRabbit = m_scene.m_flyingRabbid;
		}
	}

	public Vector3 GetTargetPosition ()
	{
		return m_targetTransform != null ? m_targetTransform.position : m_targetEntity.position ;
	}

	private bool HasToBeDisplayed () 
	{
		
		
		// The indicator appears only in the game, pause and intro states; in any other state
		// Update hides both sprites.
		IState currentState = m_scene.m_stateMachine.getCurrentState ();

		return currentState == m_scene.state_game || 
			currentState == m_scene.state_pause ||
			currentState == m_scene.state_intro;
	}

	void Update ()
	{
		if (m_mainCamera == null || m_2dGuiCamera == null || m_flyingRabbit == null) 
		{
			UpdateNeededVariables();
			return;
		}

		if (!HasToBeDisplayed ()) 
		{
			m_scene.m_uiSpriteEngine.setSpriteVisibility(m_outDirectionSprite, false, false);
			m_scene.m_uiSpriteEngine.setSpriteVisibility(m_sprite, false, false);
			return;
		}
		
		m_scene.m_uiSpriteEngine.setSpriteVisibility(m_sprite, true, false);
		
		// The target goes from world position to screen pixels through the game camera, then to UI
		// world units through the UI camera; the Vector2 drops the depth, so the UI camera
		// receives z 0.
		Vector2 _objectScreenPosition = m_mainCamera.WorldToScreenPoint(GetTargetPosition());

		Vector2 _objectUiPosition = m_2dGuiCamera.ScreenToWorldPoint(_objectScreenPosition);
		Vector2 _newUiPosition = _objectUiPosition;
		
		bool _isOutOfScreen = false;
		
		bool _gameIsPaused = m_scene.m_stateMachine.getCurrentState () == m_scene.state_pause;

		// The UI view spans ±aspect*orthographicSize in x and ±orthographicSize in y around the
		// camera. With the camera at x 0, size 320 and aspect 1.775, the edge is 568, so a target
		// at x 700 pins to 568 - 70 = 498. x and y are checked separately, so a target off a
		// corner is pinned on both axes.
		if (_objectUiPosition.x >= m_uiCameraPosition.x + m_2dGuiCamera.aspect * m_2dGuiCamera.orthographicSize) 
		{
			_newUiPosition.x = m_uiCameraPosition.x + m_2dGuiCamera.aspect * m_2dGuiCamera.orthographicSize - m_rightBorder;
			_isOutOfScreen = true;
		}
		else if (_objectUiPosition.x <= m_uiCameraPosition.x - m_2dGuiCamera.aspect * m_2dGuiCamera.orthographicSize) 
		{
			_newUiPosition.x = m_uiCameraPosition.x - m_2dGuiCamera.aspect * m_2dGuiCamera.orthographicSize + m_leftBorder;
			_isOutOfScreen = true;
		}
		if (_objectUiPosition.y >= m_uiCameraPosition.y + m_2dGuiCamera.orthographicSize) 
		{
			_newUiPosition.y = m_uiCameraPosition.y + m_2dGuiCamera.orthographicSize - m_topBorder;
			_isOutOfScreen = true;
		}
		else if (_objectUiPosition.y <= m_uiCameraPosition.y - m_2dGuiCamera.orthographicSize) 
		{
			_newUiPosition.y = m_uiCameraPosition.y - m_2dGuiCamera.orthographicSize + m_bottomBorder;
			_isOutOfScreen = true;
		}

		// Squared distance in x and y, compared later with a squared threshold so no square root
		// is taken.
		float _squareDistance = (new Vector2 (GetTargetPosition ().x, GetTargetPosition ().y) - m_flyingRabbit.m_pos).sqrMagnitude;
		
		// (sin+1)/2 maps the sine into 0..1, and real time keeps the pulse running while the game
		// is paused.
		m_currentSpritePulseScale = Mathf.Lerp (_gameIsPaused ? m_pausedSpritePulseMinimumScale : m_spritePulseMinimumScale, _gameIsPaused ? m_pausedSpritePulseMaximumScale: m_spritePulseMaximumScale, ((Mathf.Sin(Time.realtimeSinceStartup * m_spritePulseSpeed) + 1) / 2));
		// Falloff is quadratic in distance: at 5000 of 10000, 1 - 0.25 = 0.75 gives 0.1 + 0.9*0.75
		// = 0.775. While paused, distance does not shrink the marker.
		m_currentSpriteDistanceScale = _gameIsPaused ? 1 : Mathf.Lerp (m_spriteDistanceMinimumScale, m_spriteDistanceMaximumScale, 1f - Mathf.Min(_squareDistance, m_distanceForMinimalScale*m_distanceForMinimalScale) / (m_distanceForMinimalScale*m_distanceForMinimalScale));
		
		// Moves a fraction fixedDeltaTime*speed of the remaining gap each frame; with a 0.02 step
		// that is 0.2 off screen and 0.02 on screen.
		m_currentScale = Mathf.Lerp (m_currentScale, m_currentSpritePulseScale * (_gameIsPaused ? m_pausedGameSpriteScale : _isOutOfScreen ? m_outOfScreenSpriteScale : m_onScreenSpriteScale) * m_currentSpriteDistanceScale, Time.fixedDeltaTime * (_isOutOfScreen ?  m_spriteScaleInterpolationSpeedOffScreen : m_spriteScaleInterpolationSpeedOnScreen));
				
		m_scene.m_uiSpriteEngine.setSpriteScale(m_sprite, m_currentScale * Main.m_globalSizeScale * 0.5f);

		if (m_currentSpritePosition == new Vector2(0,0))
		{
			m_currentSpritePosition = _newUiPosition;
		}

		if (_isOutOfScreen) 
		{
			CheckCoordinates(ref _newUiPosition);
			
			// Unit vector from the pinned marker towards the real target.
			Vector2 _directionVector = (_objectUiPosition - _newUiPosition).normalized;

			m_currentSpritePosition = Vector2.Lerp (m_currentSpritePosition, _newUiPosition, Time.fixedDeltaTime * m_spritePositionInterpolationSpeed);

			// Vector2.Angle is unsigned (0..180), so its sign is flipped for targets to the right;
			// a direction of (1,0) gives -90.
			m_scene.m_uiSpriteEngine.setSpriteRotation(m_outDirectionSprite, new Vector3 (0, 0, ((_directionVector.x > 0) ? -1 : 1) * Vector2.Angle(Vector2.up, _directionVector)));

			// The arrow sits 60 scaled units from the marker's centre along that direction, so it
			// grows and shrinks with the marker.
			m_scene.m_uiSpriteEngine.setSpritePosition(m_outDirectionSprite, m_currentSpritePosition + _directionVector * 60 * m_currentScale * Main.m_globalSizeScale * 0.5f);

			m_scene.m_uiSpriteEngine.setSpriteScale(m_outDirectionSprite, m_currentScale * Main.m_globalSizeScale * 0.5f);
			
			m_scene.m_uiSpriteEngine.setSpriteVisibility(m_outDirectionSprite, true, false);

			// Same quadratic falloff as the scale, mapped into 0.5..1 with the default limits.
			m_currentSpriteAlpha = Mathf.Lerp (m_spriteDistanceMinimumAlpha, m_spriteDistanceMaximumAlpha, 1f - Mathf.Min(_squareDistance, m_distanceForMinimalAlpha*m_distanceForMinimalAlpha) / (m_distanceForMinimalAlpha*m_distanceForMinimalAlpha));
			
			m_scene.m_uiSpriteEngine.setSpriteAlpha(m_sprite, m_currentSpriteAlpha);
			m_scene.m_uiSpriteEngine.setSpriteAlpha(m_outDirectionSprite, m_currentSpriteAlpha);
		}
		else 
		{
			m_scene.m_uiSpriteEngine.setSpriteVisibility(m_outDirectionSprite, false, false);

			m_currentSpritePosition = Vector2.Lerp (m_currentSpritePosition, _newUiPosition, Time.fixedDeltaTime * m_spritePositionInterpolationSpeed);
			
			m_scene.m_uiSpriteEngine.setSpritePosition(m_sprite, m_currentSpritePosition);
			
			m_currentSpriteAlpha = 1;
			m_scene.m_uiSpriteEngine.setSpriteAlpha(m_sprite, m_currentSpriteAlpha);
		}

		// Both branches reach this line, and the off-screen branch depends on it to move the
		// marker itself.
		m_scene.m_uiSpriteEngine.setSpritePosition(m_sprite, m_currentSpritePosition);
	}

	/// <summary>
	/// Ids are reset to -1 so a repeated call removes nothing twice.
	/// </summary>
	void OnDestroy ()
	{
		if (m_sprite != -1)
		{
			m_scene.m_uiSpriteEngine.removeSprite(m_sprite);
		}
		if (m_outDirectionSprite != -1)
		{
			m_scene.m_uiSpriteEngine.removeSprite(m_outDirectionSprite);
		}

		m_sprite = -1;
		m_outDirectionSprite = -1;
	}

	#endregion
}
