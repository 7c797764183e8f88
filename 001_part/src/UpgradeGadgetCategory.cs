/// <summary>
/// Upgrade categories with implicit values 0 to 3, so an unset field reads ALL.
/// </summary>
public enum UpgradeGadgetCategory
{
	ALL,
	FUEL,
	ROCKET,
	ARM,
}
