/// <summary>
/// What a boost changes while it is active.
/// </summary>
public enum ConsumableItemEffectType
{
	CoinValue,
	JetpackPower,
	MagnetRadius,
	BatPower,
	InflatedDuck,
	BlackHole,
}
