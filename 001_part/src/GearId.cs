/// <summary>
/// Gear the shop sells and the rabbid wears. The bat and the rocket pack are single items improved
/// by level; the hats are named by the strings "GEAR_" + id (GEAR_BLING_NO_HAT, GEAR_BLING_1..15).
/// </summary>
public enum GearId
{
	GEAR_BAT,
	GEAR_ROCKET,
	BLING_NO_HAT,
	BLING_1,
	BLING_2,
	BLING_3,
	BLING_4,
	BLING_5,
	BLING_6,
	BLING_7,
	BLING_8,
	BLING_9,
	BLING_10,
	BLING_11,
	BLING_12,
	BLING_13,
	BLING_14,
	BLING_15,
	GEAR_COINPACK,
}
