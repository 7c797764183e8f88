/*
 * Holds inspector-assigned references to effect and object prefabs, a character material, physics
 * materials, font property text assets with their materials, and UI sheet materials, and exposes
 * each through a read-only property. The static Instance getter creates the single copy lazily by
 * loading a prefab named "ResourcesDataBank" from a Resources folder, instantiating it and caching
 * its component, so every value comes from what was assigned on that prefab. Awake disables the
 * component as soon as it exists, but callers can still read assets through Instance.
 */
using UnityEngine;


public class ResourcesDataBank : MonoBehaviour
{
	/// <summary>
	/// Every serialized field starts as null and keeps that value unless it is assigned on the
	/// prefab, so the matching property returns null for any slot left empty in the inspector.
	/// </summary>
	[SerializeField]
	protected GameObject m_fxFlightPathPrefab = null;
	[SerializeField]
	protected GameObject m_fxFuelPickupPrefab = null;
	[SerializeField]
	protected GameObject m_fxCoinPickupPrefab = null;
	[SerializeField]
	protected GameObject m_fxVortexPrefab = null;
	[SerializeField]
	protected GameObject m_fxStarExplosionPrefab = null;
	[SerializeField]
	protected GameObject m_fxMineExplosionPrefab = null;
	[SerializeField]
	protected GameObject m_fxFirePrefab = null;
	[SerializeField]
	protected GameObject m_fxBigDustPrefab = null;
	[SerializeField]
	protected GameObject m_fxRabbidTrailPrefab = null;
	[SerializeField]
	protected GameObject m_fxRabbidPlanetHitPrefab = null;
	[SerializeField]
	protected GameObject m_prefab_flyingRabbid = null;
	[SerializeField]
	protected GameObject m_prefab_hitterRabbid = null;
	[SerializeField]
	protected GameObject m_prefab_missioncompleteRabbid = null;
	[SerializeField]
	protected GameObject m_prefab_ufo = null;
	[SerializeField]
	protected GameObject m_prefab_cow = null;
	[SerializeField]
	protected GameObject m_prefab_mine = null;
	[SerializeField]
	protected GameObject m_prefab_jetpack = null;
	[SerializeField]
	protected GameObject m_prefab_cannon = null;
	[SerializeField]
	protected GameObject m_prefab_sausage = null;
	[SerializeField]
	protected GameObject m_prefab_triangle = null;
	[SerializeField]
	protected GameObject m_prefab_toiletPaper = null;
	[SerializeField]
	protected GameObject m_prefab_toilet = null;
	/// <summary>
	/// Shared material for characters; changing a property on the returned Material changes the
	/// asset for every renderer that uses it.
	/// </summary>
	[SerializeField]
	protected Material m_characterMat = null;
	/// <summary>
	/// PhysicMaterial is Unity's 3D collider material; these three are read through the PhysMat_
	/// properties and assigned to colliders elsewhere.
	/// </summary>
	[SerializeField]
	protected PhysicMaterial m_physMat_default = null;
	[SerializeField]
	protected PhysicMaterial m_physMat_planet = null;
	[SerializeField]
	protected PhysicMaterial m_physMat_customPlanet = null;
	
	[SerializeField]
	protected GameObject m_chronoPrefab = null;
	[SerializeField]
	protected GameObject m_pathPrefab = null;

	// Fonts
	[SerializeField]
	protected TextAsset m_koreanFontProperties = null;
	[SerializeField]
	protected TextAsset m_russianFontProperties = null;
	[SerializeField]
	protected TextAsset m_rabbidsGoHomeFontProperties = null;
	[SerializeField]
	protected TextAsset m_notificationFontProperties = null;
	[SerializeField]
	protected TextAsset m_billyFontProperties = null;
	[SerializeField]
	protected TextAsset m_japaneseFontProperties = null;
	[SerializeField]
	protected TextAsset m_chineseFontProperties = null;
	[SerializeField]
	protected Material m_koreanFontMaterial = null;
	[SerializeField]
	protected Material m_russianFontMaterial = null;
	[SerializeField]
	protected Material m_rabbidsGoHomeFontMaterial = null;
	[SerializeField]
	protected Material m_notificationFontMaterial = null;
	[SerializeField]
	protected Material m_billyFontMaterial = null;
	[SerializeField]
	protected Material m_japaneseFontMaterial = null;
	[SerializeField]
	protected Material m_chineseFontMaterial = null;

	// UI Sheets
	[SerializeField]
	protected Material m_menuSheetMaterial = null;
	[SerializeField]
	protected Material m_menuSheet3Material = null;
	[SerializeField]
	protected Material m_shopSheetMaterial = null;
	[SerializeField]
	protected Material m_inGameShopSheetMaterial = null;
	[SerializeField]
	protected Material m_solarSystemSheetMaterial = null;
	[SerializeField]
	protected Material m_solarSystemUnlockSheetMaterial = null;
	[SerializeField]
	protected Material m_titleScreenSheetMaterial = null;
	[SerializeField]
	protected Material m_missionCompleteSheetMaterial = null;
	[SerializeField]
	protected Material m_talvatixSheetMaterial = null;
	[SerializeField]
	protected Material m_menuBackgroundSheetMaterial = null;
	[SerializeField]
	protected Material m_spriteSheetMaterial = null;
	[SerializeField]
	protected Material m_uiBackgroundSheetMaterial = null;
	[SerializeField]
	protected Material m_gradientMaterial = null;
	[SerializeField]
	protected Material m_gradientBackgroundMaterial = null;

	[SerializeField]
	protected Material m_tutorialMaterial = null;

	#region Properties

	/// <summary>
	/// Getter-only properties return the stored reference itself, so callers receive the same
	/// prefab or material object, not a copy.
	/// </summary>
	public GameObject FxFlightPathPrefab { get { return m_fxFlightPathPrefab; } }
	public GameObject FxFuelPickupPrefab { get { return m_fxFuelPickupPrefab; } }
	public GameObject FxCoinPickupPrefab { get { return m_fxCoinPickupPrefab; } }
	public GameObject FxVortexPrefab { get { return m_fxVortexPrefab; } }
	/// <summary>
	/// This getter's name begins with a lowercase letter, unlike its neighbours, and callers must
	/// spell it exactly that way.
	/// </summary>
	public GameObject fxStarExplosionPrefab { get { return m_fxStarExplosionPrefab; } }
	public GameObject FxMineExplosionPrefab { get { return m_fxMineExplosionPrefab; } }
	public GameObject FxFirePrefab { get { return m_fxFirePrefab; } }
	public GameObject FxBigDustPrefab { get { return m_fxBigDustPrefab; } }
	public GameObject FxRabbidTrailPrefab { get { return m_fxRabbidTrailPrefab; } }
	public GameObject FxRabbidPlanetHitPrefab { get { return m_fxRabbidPlanetHitPrefab; } }

	public GameObject Prefab_flyingRabbid { get { return m_prefab_flyingRabbid; } }
	public GameObject Prefab_hitterRabbid { get { return m_prefab_hitterRabbid; } }
	public GameObject Prefab_missioncompleteRabbid { get { return m_prefab_missioncompleteRabbid; } }
	public GameObject Prefab_ufo { get { return m_prefab_ufo; } }
	public GameObject Prefab_cow { get { return m_prefab_cow; } }
	public GameObject Prefab_mine { get { return m_prefab_mine; } }
	public GameObject Prefab_jetpack{ get { return m_prefab_jetpack; } }
	public GameObject Prefab_cannon{ get { return m_prefab_cannon; } }
	public GameObject Prefab_sausage{ get { return m_prefab_sausage; } }
	public GameObject Prefab_triangle{ get { return m_prefab_triangle; } }
	public GameObject Prefab_toiletPaper { get { return m_prefab_toiletPaper; } }
	public GameObject Prefab_toilet { get { return m_prefab_toilet; } }

	public Material CharacterMat { get { return m_characterMat; } }
	public PhysicMaterial PhysMat_default{ get { return m_physMat_default; } }
	public PhysicMaterial PhysMat_planet { get { return m_physMat_planet; } }
	public PhysicMaterial PhysMat_customPlanet { get { return m_physMat_customPlanet; } }

	public GameObject ChronoPrefab { get { return m_chronoPrefab; } }
	public GameObject PathPrefab { get { return m_pathPrefab; } }

	public TextAsset KoreanFontProperties { get { return m_koreanFontProperties; } }
	public TextAsset RussianFontProperties { get { return m_russianFontProperties; } }
	public TextAsset RabbidsGoHomeFontProperties { get { return m_rabbidsGoHomeFontProperties; } }
	public TextAsset NotificationFontProperties { get { return m_notificationFontProperties; } }
	public TextAsset BillyFontProperties { get { return m_billyFontProperties; } }
	public TextAsset JapaneseFontProperties { get { return m_japaneseFontProperties; } }
	public TextAsset ChineseFontProperties { get { return m_chineseFontProperties; } }

	public Material KoreanFontMaterial { get { return m_koreanFontMaterial; } }
	public Material RussianFontMaterial { get { return m_russianFontMaterial; } }
	public Material RabbidsGoHomeFontMaterial { get { return m_rabbidsGoHomeFontMaterial; } }
	public Material NotificationFontMaterial { get { return m_notificationFontMaterial; } }
	public Material BillyFontMaterial { get { return m_billyFontMaterial; } }
	public Material JapaneseFontMaterial { get { return m_japaneseFontMaterial; } }
	public Material ChineseFontMaterial { get { return m_chineseFontMaterial; }}

	public Material MenuSheetMaterial { get { return m_menuSheetMaterial; } }
	public Material MenuSheet3Material { get { return m_menuSheet3Material; } }
	public Material ShopSheetMaterial { get { return m_shopSheetMaterial; } }
	public Material InGameShopSheetMaterial { get { return m_inGameShopSheetMaterial; } }
	public Material SolarSystemSheetMaterial { get { return m_solarSystemSheetMaterial; } }
	public Material SolarSystemUnlockSheetMaterial { get { return m_solarSystemUnlockSheetMaterial; } }
	public Material TitleScreenSheetMaterial { get { return m_titleScreenSheetMaterial; } }
	public Material MissionCompleteSheetMaterial { get { return m_missionCompleteSheetMaterial; } }
	public Material TalvatixSheetMaterial { get { return m_talvatixSheetMaterial; } }
	public Material MenuBackgroundSheetMaterial { get { return m_menuBackgroundSheetMaterial; } }
	public Material SpriteSheetMaterial { get { return m_spriteSheetMaterial; } }
	public Material UiBackgroundSheetMaterial { get { return m_uiBackgroundSheetMaterial; } }
	public Material GradientMaterial { get { return m_gradientMaterial; } }
	public Material GradientBackgroundMaterial { get { return m_gradientBackgroundMaterial; } }

	public Material TutorialMaterial { get { return m_tutorialMaterial; } }

	#endregion

	#region Singleton

	/// <summary>
	/// Static cache of the component on the instantiated copy; it is filled only by the Instance
	/// getter, never by Awake.
	/// </summary>
	private static ResourcesDataBank s_instance = null;

	public static ResourcesDataBank Instance
	{
		get
		{
			// Unity's overloaded == also treats a destroyed object as null, so if the instantiated
			// copy is destroyed (for example when its scene is unloaded, since nothing here keeps
			// it alive across loads), the next access loads and instantiates a fresh copy.
			if (s_instance == null)
			{
				// Resources.Load returns an Object, cast to GameObject and passed to Instantiate,
				// whose Object result is cast again before GetComponent. If no prefab of that name
				// exists, Instantiate receives null and throws; if the prefab lacks this
				// component, GetComponent returns null and the field stays null, so each later
				// access instantiates yet another copy.
				s_instance = (Instantiate(Resources.Load("ResourcesDataBank") as GameObject) as GameObject).GetComponent<ResourcesDataBank>();
			}

			return s_instance;
		}
	}

	#endregion

	/// <summary>
	/// Runs during Instantiate, before the getter caches the component. A ResourcesDataBank placed
	/// directly in a scene also runs this, but it never becomes s_instance, so Instance still loads
	/// its own copy.
	/// </summary>
	void Awake()
	{
		// Turning the component off only stops Unity's per-frame callbacks; fields and properties
		// stay readable, so the asset lookups keep working.
		enabled = false;
	}

}
