/// <summary>
/// One world of the star map, as read from GameDataBank's mission configuration.
/// </summary>
public class SolarSystem
{
	public string name;
	public int neededStarCount;
	public int missionCount;

	public SolarSystem(string name, int neededStarCount, int missionCount)
	{
		this.name = name;
		this.neededStarCount = neededStarCount;
		this.missionCount = missionCount;
	}
}
