/// <summary>
/// Callback type with no arguments and no result, named for posting.
/// </summary>
public delegate void delegate_PostOnFaceBook();
