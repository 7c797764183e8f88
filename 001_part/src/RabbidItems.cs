using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the rabbids wear: the bat and the rocket pack of the upgrade levels, and the selected hat.
/// The levels 1..max give ITEM_COUNT looks, one after the other; the loaded prefabs are copied onto
/// every rabbid that shows them.
/// </summary>
public static class RabbidItems
{
	public const int ITEM_COUNT = 10;
	private const string PREFAB_FOLDER = "RabbidItems/";

	public static GameObject upgradeScreenRabbitPrefab;
	private static GameObject s_batPrefab;
	private static GameObject s_rocketPackPrefab;
	// Null while no hat is worn.
	private static GameObject s_hatPrefab;

	/// <summary>
	/// The look (0..ITEM_COUNT-1) of the bat level. Capped, the level first goes through the
	/// selected solar system's maximum, as it plays there (see Options.getPlayerPower).
	/// </summary>
	public static int getBatItemLevel(bool capped)
	{
		int level = Options.stat_powerLevel;
		if (capped)
		{
			level = Mathf.Min(level, cappingSystem().MaxBatLevel);
		}
		return getItemLevel(level, GameDataBank.Instance.BatConfiguration.BatMaxLevel);
	}

	public static int getRocketItemLevel(bool capped)
	{
		int level = Options.stat_rocketLevel;
		if (capped)
		{
			level = Mathf.Min(level, cappingSystem().MaxJetpackLevel);
		}
		return getItemLevel(level, GameDataBank.Instance.JetpackConfiguration.JetPackMaxLevel);
	}

	// The star map's teaser entry past the last system caps as the last system.
	private static GameDataBank.SolarSystemConfigurationClass cappingSystem()
	{
		List<GameDataBank.SolarSystemConfigurationClass> systems = GameDataBank.Instance.MissionsConfiguration.SolarSystems;
		return systems[Mathf.Min(Main.selectedSolarSystem, systems.Count - 1)];
	}

	// With 50 levels: 1-5 give look 0, 6-10 look 1, ... 46-50 look 9.
	private static int getItemLevel(int level, float maxLevel)
	{
		return Mathf.Clamp((int)((level - 1) * ITEM_COUNT / maxLevel), 0, ITEM_COUNT - 1);
	}

	public static void loadBatPrefab(int itemLevel)
	{
		s_batPrefab = Resources.Load(PREFAB_FOLDER + "bat_" + itemLevel) as GameObject;
	}

	public static void loadRocketPackPrefab(int itemLevel)
	{
		s_rocketPackPrefab = Resources.Load(PREFAB_FOLDER + "rocket_" + itemLevel) as GameObject;
	}

	public static void loadHatPrefab(GearId hat)
	{
		s_hatPrefab = hat == GearId.BLING_NO_HAT ? null : Resources.Load(PREFAB_FOLDER + hat) as GameObject;
	}

	public static void loadUpgradeScreenRabbit()
	{
		upgradeScreenRabbitPrefab = Resources.Load(PREFAB_FOLDER + "upgradeScreenRabbit") as GameObject;
	}

	public static GameObject addBatToGameObject(Transform parent, float scale)
	{
		return addItem(s_batPrefab, parent, scale);
	}

	public static GameObject addRocketPackToGameObject(Transform parent, float scale)
	{
		return addItem(s_rocketPackPrefab, parent, scale);
	}

	/// <summary>Null when no hat is worn.</summary>
	public static GameObject addHatToGameObject(Transform parent, float scale)
	{
		return s_hatPrefab == null ? null : addItem(s_hatPrefab, parent, scale);
	}

	private static GameObject addItem(GameObject prefab, Transform parent, float scale)
	{
		GameObject item = (GameObject)Object.Instantiate(prefab);
		item.transform.parent = parent;
		item.transform.localPosition = Vector3.zero;
		item.transform.localRotation = Quaternion.identity;
		item.transform.localScale = Vector3.one * scale;
		return item;
	}

	// The selections are kept in PlayerPrefs and saved at once, as the shop changes them.
	public static GearId getPlayerSelectedHat()
	{
		return (GearId)PlayerPrefs.GetInt("selectedHat", (int)GearId.BLING_NO_HAT);
	}

	public static void setPlayerSelectedHat(GearId id)
	{
		setSelection("selectedHat", id);
	}

	public static void setPlayerSelectedBat(GearId id)
	{
		setSelection("selectedBat", id);
	}

	public static void setPlayerSelectedRocket(GearId id)
	{
		setSelection("selectedRocket", id);
	}

	private static void setSelection(string key, GearId id)
	{
		PlayerPrefs.SetInt(key, (int)id);
		PlayerPrefs.Save();
	}
}
