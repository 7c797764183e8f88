/// <summary>
/// What the player answered to the rate-this-game popup; NOTSHOWN until it has been asked. The game
/// stops asking at DONE or NEVER; the host stores NEVER from its Rate button and RATED from its
/// Never button, so RATED is DONE.
/// </summary>
public enum RateItPopupStatus
{
	NOTSHOWN,
	DONE,
	NEVER,
	LATER,
	RATED = DONE,
}
