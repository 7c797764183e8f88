/// <summary>
/// Callback type that takes one product string and returns nothing.
/// </summary>
public delegate void delegate_buyIAPProduct(string item);
