/// <summary>
/// Callback type with no arguments and no result, named for achievement resizing.
/// </summary>
public delegate void delegate_ResizeAchivement(); 
