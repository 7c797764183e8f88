/// <summary>
/// Callback type that takes no arguments and answers with a bool.
/// </summary>
public delegate bool delegate_IsInternetConnected();
