/// <summary>
/// Pairs a single-character product reference with a purchase quantity.
/// </summary>
public struct ConsumeItem
{
	public char productRefrenceID;
	public int quantity;

	public ConsumeItem(char refrenceId, int _quantity)
	{
		quantity = _quantity;
		productRefrenceID = refrenceId;
	}
}
