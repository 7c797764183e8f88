using System.Collections.Generic;

/// <summary>
/// The worlds of the star map, built from GameDataBank's mission configuration on each read, so
/// the names follow the current language. The configured name is a StringID label.
/// </summary>
public static class SolarSystems
{
	public static SolarSystem[] systems
	{
		get
		{
			List<GameDataBank.SolarSystemConfigurationClass> configs = GameDataBank.Instance.MissionsConfiguration.SolarSystems;
			SolarSystem[] result = new SolarSystem[configs.Count];
			for (int i = 0; i < configs.Count; i++)
			{
				result[i] = new SolarSystem(Strings.get(configs[i].SolarSystemName), configs[i].NeededStarsAmountToUnlock, configs[i].Missions.Count);
			}
			return result;
		}
	}
}
