/// <summary>
/// Stars still reachable on the chrono; it only moves forward.
/// </summary>
public enum ChronoState
{
	ThreeStars,
	TwoStars,
	OneStar
}
