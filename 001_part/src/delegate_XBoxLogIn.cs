/// <summary>
/// Callback type with no arguments and no result, named for login.
/// </summary>
public delegate void delegate_XBoxLogIn();
