/// <summary>
/// Callback type for a gamer-tag button click, with no arguments and no result.
/// </summary>
public delegate void delegate_GamerTagBtnClick();
