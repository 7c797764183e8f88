/// <summary>
/// Coin packs bought with real money. The store is the host's: buy hands the pack's key to it and
/// remembers the pack, and the host calls creditUser once the purchase went through.
/// </summary>
public class InAppPurchasesManager
{
	private static InAppPurchasesManager s_instance;

	// Coins in each pack, by the store's product key; pack n is named by GEAR_COINPACK_n.
	private static readonly string[] PACK_KEYS = { "COINPACK_1", "COINPACK_2", "COINPACK_3", "COINPACK_4", "COINPACK_5", "COINPACK_6" };
	private static readonly int[] PACK_COINS = { 100, 250, 600, 1500, 4000, 10000 };

	private IAPProduct m_pendingProduct;

	public static InAppPurchasesManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new InAppPurchasesManager();
			}
			return s_instance;
		}
	}

	/// <summary>0 for a key that is no coin pack.</summary>
	public static int getPackCoins(string key)
	{
		int pack = System.Array.IndexOf(PACK_KEYS, key);
		return pack >= 0 ? PACK_COINS[pack] : 0;
	}

	public void buy(IAPProduct product)
	{
		m_pendingProduct = product;
		Main.Call_Delegate_buyIAPProduct(product.key);
	}

	/// <summary>Credits the pack being bought, once; saved at once since real money paid for it.</summary>
	public void creditUser()
	{
		if (m_pendingProduct == null)
		{
			return;
		}
		Options.AddCoins(getPackCoins(m_pendingProduct.key), false, true);
		Options.save();
		FlurryWin8.packID = m_pendingProduct.key;
		m_pendingProduct = null;
	}
}
