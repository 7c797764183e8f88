/// <summary>
/// Kinds of popup UiNotifications shows.
/// </summary>
public enum PopupType
{
	Alert,
	ExitConfirmation,
	GearShopConfirmBuy,
	GreetingImage,
	InAppPurchaseProcessing,
	LevelUnlock,
	Question,
	TextWhileActionNotCompleted,
}
