/// <summary>
/// What a mission asks for. Params of GameDataBank's mission configuration: param 0 is the count
/// (coins, hits, seconds), param 1 names the object hit (COW, UFO, DUCK) or the planet to land on.
/// </summary>
public enum MissionType
{
	CollectCoins,
	HitObjects,
	HitObjectsWhileBurning,
	LandOnPlanet,
	TimedFly
}
