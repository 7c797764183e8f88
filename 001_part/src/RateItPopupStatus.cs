/// <summary>
/// What the player answered to the rate-this-game popup; NOTSHOWN until it has been asked.
/// </summary>
public enum RateItPopupStatus
{
	NOTSHOWN,
	DONE,
	NEVER,
	LATER,
	RATED,
}
