/*
 * Holds the game's tuning data as serialized fields on a single MonoBehaviour and hands them out
 * through a lazily created singleton. The Instance getter instantiates a prefab from Resources on
 * first use, and the new object's Awake then sorts the camera configurations by MaxDiagonal. Each
 * top-level getter returns one nested configuration object. The mission data nests further: solar
 * systems hold missions, which hold parameters, time objectives and options. Two nested classes
 * hold logic: PrizesConfigurationClass overwrites refill prices from the store data in
 * Main.s_prizesInformations, and MissionCompleteBonusConfigurationClass looks up a per-round bonus
 * that is clamped to its last entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameDataBank : MonoBehaviour {

	#region Variables
	/// <summary>
	/// Cached singleton reference. It is assigned only inside the Instance getter, not in Awake, so
	/// a GameDataBank already placed in a scene is not picked up here and the getter still
	/// instantiates the prefab.
	/// </summary>
	private static GameDataBank s_instance = null;

	/// <summary>
	/// Field initializers in the nested classes are only defaults. Unity replaces them with the
	/// values serialized on the GameDataBank prefab, so tuning changes belong in that prefab.
	/// </summary>
	[SerializeField]
	protected RabbitReleasePhaseConfigurationClass m_rabbitReleasePhaseConfiguration;

	[SerializeField]
	protected FlyingRabbitConfigurationClass m_flyingRabbitConfiguration;

	[SerializeField]
	protected JetpackConfigurationClass m_jetpackConfiguration;

	[SerializeField]
	protected BatConfigurationClass m_batConfiguration;
	
	[SerializeField]
	protected PrizesConfigurationClass m_prizesConfiguration;

	[SerializeField]
	protected DeviceConfigurationClass m_devicesConfiguration;

	[SerializeField]
	protected MissionConfigurationClass m_missionsConfiguration;

	[SerializeField]
	protected ConsumableItemsConfigurationClass m_consumableItemsConfiguration;

	[SerializeField]
	protected MissionCompleteConfigurationClass m_missionCompleteConfiguration;

	[SerializeField]
	protected MissionCompleteBonusConfigurationClass m_missionCompleteBonusConfiguration;
	#endregion
	
	#region Getters/Setters
	/// <summary>
	/// On first access this loads the prefab named GameDataBank from a Resources folder,
	/// instantiates a copy and caches its GameDataBank component. Later calls return the cached
	/// component, so the prefab must exist under that name and carry this component.
	/// </summary>
	public static GameDataBank Instance
	{
		get
		{
			if (s_instance == null) 
			{
				// When the prefab is active, Instantiate runs Awake on the copy before returning,
				// so the camera list is already sorted when the getter hands out the instance.
				GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("GameDataBank") as GameObject);
				s_instance = go.GetComponent<GameDataBank>();
			}
			
			return s_instance;
		}
	}
	
	/// <summary>
	/// These getters return the configuration objects themselves, not copies, so a change a caller
	/// makes to a returned object or list is seen by every other user of the bank.
	/// </summary>
	public RabbitReleasePhaseConfigurationClass RabbitReleasePhaseConfiguration
	{
		get
		{
			return m_rabbitReleasePhaseConfiguration;
		}
	}
	
	public FlyingRabbitConfigurationClass FlyingRabbitConfiguration
	{
		get
		{
			return m_flyingRabbitConfiguration;
		}
	}
	
	public JetpackConfigurationClass JetpackConfiguration
	{
		get
		{
			return m_jetpackConfiguration;
		}
	}
	
	public BatConfigurationClass BatConfiguration
	{
		get
		{
			return m_batConfiguration;
		}
	}
	
	public PrizesConfigurationClass PrizesConfiguration
	{
		get
		{
			return m_prizesConfiguration;
		}
	}
	
	public DeviceConfigurationClass DevicesConfiguration
	{
		get
		{
			return m_devicesConfiguration;
		}
	}
	
	public MissionConfigurationClass MissionsConfiguration
	{
		get
		{
			return m_missionsConfiguration;
		}
	}
	
	public ConsumableItemsConfigurationClass ConsumableItemsConfiguration
	{
		get
		{
			return m_consumableItemsConfiguration;
		}
	}
	
	public MissionCompleteConfigurationClass MissionCompleteConfiguration
	{
		get
		{
			return m_missionCompleteConfiguration;
		}
	}
	
	public MissionCompleteBonusConfigurationClass MissionCompleteBonusConfiguration
	{
		get
		{
			return m_missionCompleteBonusConfiguration;
		}
	}
	#endregion

	#region Contraption methods
	void Awake()
	{
		// Sorts the camera configurations in ascending MaxDiagonal order, so diagonals 10, 5, 7
		// become 5, 7, 10 and list position follows diagonal size. List.Sort is not stable, so
		// entries with equal MaxDiagonal may swap. The sort runs once per instance, so entries
		// added later at runtime are not reordered.
		m_devicesConfiguration.CameraConfigurations.Sort(delegate(CameraConfigurationClass p_camConf1, CameraConfigurationClass p_camConf2){return p_camConf1.MaxDiagonal.CompareTo(p_camConf2.MaxDiagonal);});
	}
	#endregion
	
	#region Nested class
	/// <summary>
	/// Plain serializable data holder. Like most nested classes here, it exposes its fields only
	/// through read-only getters, so its values change only through serialized data.
	/// </summary>
	[System.Serializable]
	public class RabbitReleasePhaseConfigurationClass
	{
		#region Variables
		[SerializeField]
		protected float m_flyingRabbitForwardAlignmentDuration = 0.3f;

		[SerializeField]
		protected float m_flyingRabbitBeginRotationDelay = 0.3f;

		[SerializeField]
		protected float m_flyingRabbitMaxRotationSpeedDelay = 1.0f;

		[SerializeField]
		protected float m_flyingRabbitMaxRotationSpeed = 4.0f;

		[SerializeField]
		protected float m_flyingRabbitAccelerationDuration = 0.3f;
		#endregion
		
		#region Getters/Setters
		public float FlyingRabbitForwardAlignmentDuration
		{
			get
			{
				return m_flyingRabbitForwardAlignmentDuration;
			}
		}
		
		public float FlyingRabbitBeginRotationDelay
		{
			get
			{
				return m_flyingRabbitBeginRotationDelay;
			}
		}
		
		public float FlyingRabbitMaxRotationSpeedDelay
		{
			get
			{
				return m_flyingRabbitMaxRotationSpeedDelay;
			}
		}
		
		public float FlyingRabbitMaxRotationSpeed
		{
			get
			{
				return m_flyingRabbitMaxRotationSpeed;
			}
		}
		
		public float FlyingRabbitAccelerationDuration
		{
			get
			{
				return m_flyingRabbitAccelerationDuration;
			}
		}
		#endregion
	}

	[System.Serializable]
	public class FlyingRabbitConfigurationClass
	{
		#region Variables
		[SerializeField]
		protected float m_angularVelocityChangeSpeed = 1f;
		
		[SerializeField]
		protected float m_neededGroundTimeToLand = 1f;
		
		[SerializeField]
		protected float m_neededGroundTimeToLoose = 1.1f;
		#endregion
		
		#region Getters/Setters
		public float AngularVelocityChangeSpeed
		{
			get
			{
				return m_angularVelocityChangeSpeed;
			}
		}
		
		public float NeededGroundTimeToLand
		{
			get
			{
				return m_neededGroundTimeToLand;
			}
		}
		
		public float NeededGroundTimeToLoose
		{
			get
			{
				return m_neededGroundTimeToLoose;
			}
		}
		#endregion
	}

	/// <summary>
	/// Jetpack force bounds and a level cap. SolarSystemConfigurationClass carries its own
	/// MaxJetpackLevel with the same default of 50.
	/// </summary>
	[System.Serializable]
	public class JetpackConfigurationClass
	{
		#region Variables
		[SerializeField]
		protected float m_jetPackAngularVelocityModifier = 0f;
		
		[SerializeField]
		protected float m_jetPackForceMin = 260.0f;
		
		[SerializeField]
		protected float m_jetPackForceMax = 624.0f;
		
		[SerializeField]
		protected int m_jetPackMaxLevel = 50;
		
		[SerializeField]
		protected float m_jetPackMaxAngleReactivityBonus = 1.0f;
		#endregion
		
		#region Getters/Setters
		public float JetPackAngularVelocityModifier
		{
			get
			{
				return m_jetPackAngularVelocityModifier;
			}
		}
		
		public float JetPackForceMin
		{
			get
			{
				return m_jetPackForceMin;
			}
		}
		
		public float JetPackForceMax
		{
			get
			{
				return m_jetPackForceMax;
			}
		}
		
		public int JetPackMaxLevel
		{
			get
			{
				return m_jetPackMaxLevel;
			}
		}
		
		public float JetPackMaxAngleReactivityBonus
		{
			get
			{
				return m_jetPackMaxAngleReactivityBonus;
			}
		}
		#endregion
	}

	[System.Serializable]
	public class BatConfigurationClass
	{
		#region Variables
		[SerializeField]
		protected float m_batForceMin = 1451.0f;
		
		[SerializeField]
		protected float m_batForceMax = 2695.0f;
		
		[SerializeField]
		protected int m_batMaxLevel = 50;
		#endregion
		
		#region Getters/Setters
		public float BatForceMin
		{
			get
			{
				return m_batForceMin;
			}
		}
		
		public float BatForceMax
		{
			get
			{
				return m_batForceMax;
			}
		}
		
		public float BatMaxLevel
		{
			get
			{
				return m_batMaxLevel;
			}
		}
		#endregion
	}

	[System.Serializable]
	public class PrizesConfigurationClass
	{
		#region Variables
		/// <summary>
		/// Refill prices indexed by refill level. OnPrizesInformationsUpdated writes indices 0 to 4
		/// in place, so the serialized list needs at least five entries or those writes throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		[SerializeField]
		protected List<int> m_refillFuelPrizes = new List<int>();
		#endregion
		
		#region Getters/Setters
		public List<int> RefillFuelPrizes
		{
			get
			{
				return m_refillFuelPrizes;
			}
		}
		#endregion
		
		#region Contraption Methods
		/// <summary>
		/// Walks the secondary_store array under store and, for each item named REFILL_0 through
		/// REFILL_4, stores its price amount as an int at the matching index. For example, an item
		/// named REFILL_2 with amount 30 sets index 2 to 30. Other names are ignored, and a
		/// repeated name keeps the last amount read.
		/// </summary>
		public void OnPrizesInformationsUpdated()
		{
			// With no store data loaded, the method returns without touching the list, so the
			// serialized prices stay in place.
			if(Main.s_prizesInformations != null)
			{
				var itemsInformations = Main.s_prizesInformations["store"]["secondary_store"];
				
				// There is no count bound here; iteration ends only at the first element whose
				// name node is null.
				for(int i = 0; itemsInformations[i]["name"] != null; i++)
				{
					if(itemsInformations[i]["name"].Value == "REFILL_0")
					{
						m_refillFuelPrizes[0] = itemsInformations[i]["price"]["amount"].AsInt;
					}
					else if(itemsInformations[i]["name"].Value == "REFILL_1")
					{
						m_refillFuelPrizes[1] = itemsInformations[i]["price"]["amount"].AsInt;
					}
					else if(itemsInformations[i]["name"].Value == "REFILL_2")
					{
						m_refillFuelPrizes[2] = itemsInformations[i]["price"]["amount"].AsInt;
					}
					else if(itemsInformations[i]["name"].Value == "REFILL_3")
					{
						m_refillFuelPrizes[3] = itemsInformations[i]["price"]["amount"].AsInt;
					}
					else if(itemsInformations[i]["name"].Value == "REFILL_4")
					{
						m_refillFuelPrizes[4] = itemsInformations[i]["price"]["amount"].AsInt;
					}
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Camera settings for one MaxDiagonal value. DeviceConfigurationClass keeps a list of these,
	/// which Awake orders by MaxDiagonal.
	/// </summary>
	[System.Serializable]
	public class CameraConfigurationClass
	{
		#region Variables
		[SerializeField]
		protected float m_maxDiagonal;
		
		[SerializeField]
		protected float m_initialZoomDistance = 400.0f;
		
		[SerializeField]
		protected float m_minZoomDistance = 1000f;
		
		[SerializeField]
		protected float m_maxZoomDistance = 2500f;
		
		[SerializeField]
		protected float m_cameraPositioningRabbitSpeedFactor = 4f;
		
		[SerializeField]
		protected float m_cameraPositioningPlanetGravityFactor = 100f;
		
		[SerializeField]
		protected float m_cameraInterpolationSpeed = 2f;
		#endregion
		
		#region Getters/Setters
		public float MaxDiagonal
		{
			get
			{
				return m_maxDiagonal;
			}
		}
		
		public float InitialZoomDistance
		{
			get
			{
				return m_initialZoomDistance;
			}
		}
		
		public float MinZoomDistance
		{
			get
			{
				return m_minZoomDistance;
			}
		}
		
		public float MaxZoomDistance
		{
			get
			{
				return m_maxZoomDistance;
			}
		}
		
		public float CameraPositioningRabbitSpeedFactor
		{
			get
			{
				return m_cameraPositioningRabbitSpeedFactor;
			}
		}
		
		public float CameraPositioningPlanetGravityFactor
		{
			get
			{
				return m_cameraPositioningPlanetGravityFactor;
			}
		}
		
		public float CameraInterpolationSpeed
		{
			get
			{
				return m_cameraInterpolationSpeed;
			}
		}
		#endregion
	}
	
	[System.Serializable]
	public class DeviceConfigurationClass
	{
		#region Variables
		[SerializeField]
		protected List<CameraConfigurationClass> m_cameraConfigurations = new List<CameraConfigurationClass>();
		#endregion
		
		#region Getters/Setters
		public List<CameraConfigurationClass> CameraConfigurations
		{
			get
			{
				return m_cameraConfigurations;
			}
		}
		#endregion
	}
	
	[System.Serializable]
	public class MissionParamConfigurationClass
	{
		#region Variables
		[SerializeField]
		protected string m_missionParam;
		#endregion
		
		#region Getters/Setters
		public string MissionParam
		{
			get
			{
				return m_missionParam;
			}
		}
		#endregion
	}
	
	[System.Serializable]
	public class MissionTimeConfigurationClass
	{
		#region Variables
		[SerializeField]
		protected int m_timeObjective;
		#endregion
		
		#region Getters/Setters
		public int TimeObjective
		{
			get
			{
				return m_timeObjective;
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Serialized enum lists store the underlying integers: NoJetPack is 0, InfiniteFuel 1,
	/// SafeGravity 3, NoRandomCoins 4 and NoFuelOrbs 5, with 2 unassigned. Renumbering or
	/// reordering these members would change what already-serialized mission options mean.
	/// </summary>
	public enum MissionOptions
	{
		NoJetPack,
		InfiniteFuel,
		SafeGravity = 3,
		NoRandomCoins,
		NoFuelOrbs
	}
	
	/// <summary>
	/// One mission entry: its type, parameter strings, time objectives, option flags and a
	/// description key. The lists start empty and the key starts as an empty string until
	/// serialized data fills them.
	/// </summary>
	[System.Serializable]
	public class MissionParamTypeTimeConfigurationClass
	{
		#region Variables
		[SerializeField]
		protected MissionType m_missionType;
		
		[SerializeField]
		protected List<MissionParamConfigurationClass> m_missionParams = new List<MissionParamConfigurationClass>();
		
		[SerializeField]
		protected List<MissionTimeConfigurationClass> m_timeObjectives = new List<MissionTimeConfigurationClass>();

		[SerializeField]
		protected List<MissionOptions> m_missionOptions = new List<MissionOptions>();

		[SerializeField]
		protected string m_descriptionKey = string.Empty;
		#endregion
		
		#region Getters/Setters
		public MissionType MissionType
		{
			get
			{
				return m_missionType;
			}
		}
		
		public List<MissionParamConfigurationClass> MissionParams
		{
			get
			{
				return m_missionParams;
			}
		}
		
		public List<MissionTimeConfigurationClass> TimeObjectives
		{
			get
			{
				return m_timeObjectives;
			}
		}
		
		public List<MissionOptions> MissionOptions
		{
			get
			{
				return m_missionOptions;
			}
		}
		
		public string DescriptionKey
		{
			get
			{
				return m_descriptionKey;
			}
		}
		#endregion
	}
	
	/// <summary>
	/// A group of missions with its star threshold for unlocking, its own star rewards and its bat
	/// and jetpack level caps. Its reward fields share defaults with
	/// MissionCompleteConfigurationClass but are separate values, so editing one does not change
	/// the other.
	/// </summary>
	[System.Serializable]
	public class SolarSystemConfigurationClass
	{
		#region Variables
		[SerializeField]
		protected string m_solarSystemName;
		
		[SerializeField]
		protected int m_neededStarsAmountToUnlock;
		
		[SerializeField]
		protected List<MissionParamTypeTimeConfigurationClass> m_missions = new List<MissionParamTypeTimeConfigurationClass>();

		[SerializeField]
		protected int m_maxBatLevel = 50;

		[SerializeField]
		protected int m_maxJetpackLevel = 50;

		[SerializeField]
		protected int m_reward1Star = 5;

		[SerializeField]
		protected int m_reward2Star = 10;

		[SerializeField]
		protected int m_reward3Star = 15;
		#endregion

		#region Getters/Setters
		public int Reward1Star
		{
			get
			{
				return m_reward1Star;
			}
		}

		public int Reward2Star
		{
			get
			{
				return m_reward2Star;
			}
		}

		public int Reward3Star
		{
			get
			{
				return m_reward3Star;
			}
		}

		public string SolarSystemName
		{
			get
			{
				return m_solarSystemName;
			}
		}
		
		public int NeededStarsAmountToUnlock
		{
			get
			{
				return m_neededStarsAmountToUnlock;
			}
		}
		
		public List<MissionParamTypeTimeConfigurationClass> Missions
		{
			get
			{
				return m_missions;
			}
		}

		public int MaxBatLevel
		{
			get
			{
				return m_maxBatLevel;
			}
		}

		public int MaxJetpackLevel
		{
			get
			{
				return m_maxJetpackLevel;
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Root of the mission data: each entry in SolarSystems holds that system's missions.
	/// </summary>
	[System.Serializable]
	public class MissionConfigurationClass
	{
		#region Variables
		[SerializeField]
		protected List<SolarSystemConfigurationClass> m_solarSystems = new List<SolarSystemConfigurationClass>();
		#endregion
		
		#region Getters/Setters
		public List<SolarSystemConfigurationClass> SolarSystems
		{
			get
			{
				return m_solarSystems;
			}
		}
		#endregion
	}
	
	[System.Serializable]
	public class MissionCompleteConfigurationClass
	{
		#region Variables
		[SerializeField]
		protected int m_reward1Star = 5;
		
		[SerializeField]
		protected int m_reward2Star = 10;
		
		[SerializeField]
		protected int m_reward3Star = 15;
		#endregion
		
		#region Getters/Setters
		public int Reward1Star
		{
			get
			{
				return m_reward1Star;
			}
		}
		
		public int Reward2Star
		{
			get
			{
				return m_reward2Star;
			}
		}
		
		public int Reward3Star
		{
			get
			{
				return m_reward3Star;
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Bonus values per round. There is no getter for the list itself, only getBonus.
	/// </summary>
	[System.Serializable]
	public class MissionCompleteBonusConfigurationClass
	{
		#region Variables
		[SerializeField]
		protected List<int> m_bonus = new List<int>();
		#endregion
		
		#region Contraption
		/// <summary>
		/// Returns the bonus for a round and reuses the last entry for any round past the end. With
		/// bonuses 10, 20, 30, round 1 gives 20 and round 5 gives 30. The list needs at least one
		/// entry and round must not be negative, since either case indexes out of range and throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public int getBonus(int round)
		{
			if(round < m_bonus.Count)
			{
				return m_bonus[round];
			}
			
			return m_bonus[m_bonus.Count - 1];
		}
		#endregion
	}
	#endregion
}
