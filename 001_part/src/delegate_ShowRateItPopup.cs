/// <summary>
/// Callback type that takes one bool saying whether to show the popup.
/// </summary>
public delegate void delegate_ShowRateItPopup(bool needToShow);
