/// <summary>
/// The player's standing: whether the title screen's flying rabbid may fly, and the boost effects
/// running for the player.
/// </summary>
public class PlayerProfile
{
	private static PlayerProfile s_instance;

	/// <summary>The title screen's flying rabbid gets its launch push and sparks.</summary>
	public bool FlyingRabbittyUnlock = true;

	public static PlayerProfile Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new PlayerProfile();
			}
			return s_instance;
		}
	}

	public bool isConsumableItemActive(ConsumableItemEffectType type)
	{
		return ItemManager.Instance.IsEffectActive(type);
	}
}
