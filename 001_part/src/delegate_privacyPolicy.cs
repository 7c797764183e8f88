/// <summary>
/// Callback type that takes one bool show flag and returns nothing.
/// </summary>
public delegate void delegate_privacyPolicy(bool show); 
