/// <summary>
/// Describes a gear entry with name, icon, id, type and quantity (default 1), plus a price given
/// either as a float, leaving formatedPrize empty, or preformatted, leaving prize zero.
/// </summary>
public struct GearItem
{
    public GearItem(string name, float prize, SpriteFrame icon, GearId id, GearType type, int quantity = 1)
	{
		this.name = name;
		this.prize = prize;
		this.formatedPrize = string.Empty;
		this.icon = icon;
		this.id = id;
		this.type = type;
		this.quantity = quantity;
	}
	
		    public GearItem(string name, string formatedPrize, SpriteFrame icon, GearId id, GearType type, int quantity = 1)
	{
		this.name = name;
		this.prize = 0;
		this.formatedPrize = formatedPrize;
		this.icon = icon;
		this.id = id;
		this.type = type;
		this.quantity = quantity;
	}
	
	public string name;
	public string formatedPrize;
	public float prize;
	public SpriteFrame icon;
	public GearId id;
	public GearType type;
	public int quantity;
}
