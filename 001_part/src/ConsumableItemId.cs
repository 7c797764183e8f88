/// <summary>
/// In-game boosts. The names are the store entry names of the price list and build the
/// IGS_ITEM_&lt;id&gt; sprite and string names.
/// </summary>
public enum ConsumableItemId
{
	UNDEFINED,
	BOOST_BAT1,
	BOOST_BAT2,
	BOOST_ROCKET1,
	BOOST_ROCKET2,
	BOOST_COIN_VALUE1,
	BOOST_COIN_VALUE2,
	BIG_FUEL_ORBS,
	INFLATED_DUCK,
	COIN_MAGNET,
	BLACK_HOLE,
}
