/// <summary>
/// The player action a TextWhileActionNotCompleted popup waits for; None never completes.
/// </summary>
public enum PopupAction
{
	None,
	LaunchFlyingRabbit,
	Touch,
	RefillFuel,
	OpenShop,
	UpgradeBat,
	OpenInGameShop,
	BuyBoost,
}
