/// <summary>
/// A coin pack of the store's listing, as the host app fills GearShop.myIAP with them.
/// </summary>
public class IAPProduct
{
	/// <summary>The store's product key, given back to Main.Call_Delegate_buyIAPProduct.</summary>
	public string key;
	public string IapId;
	/// <summary>The price as the store writes it, currency included.</summary>
	public string FormatedPrize;
	public float Price;
}
