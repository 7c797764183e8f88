/// <summary>
/// Callback type for a button click, with no arguments and no result.
/// </summary>
public delegate void delegate_MetroXboxLiveBtnClick();
