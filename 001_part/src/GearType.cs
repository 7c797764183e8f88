/// <summary>
/// Kind of a shop item; the value is the index of the shop category that sells it (the order of
/// StringID.SHOP_CATEGORY_UPGRADES, _HELMETS, _COINS).
/// </summary>
public enum GearType
{
	UPGRADE,
	HAT,
	COINS,
}
