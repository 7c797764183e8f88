using System.Collections.Generic;

/// <summary>
/// The in-game boosts of GameDataBank's consumable configuration: bought with coins for the run,
/// and the effects of the active ones on the values they change.
/// </summary>
public class ItemManager
{
	private static ItemManager s_instance;

	/// <summary>Every configured boost, in configuration order, and whether it is active.</summary>
	public Dictionary<ConsumableItemId, bool> ConsumableItemActive = new Dictionary<ConsumableItemId, bool>();

	public static ItemManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new ItemManager();
			}
			return s_instance;
		}
	}

	private ItemManager()
	{
		foreach (ConsumableItemConf conf in GameDataBank.Instance.ConsumableItemsConfiguration.ConsumableItems)
		{
			ConsumableItemActive[conf.ItemID] = false;
		}
	}

	public bool isActive(ConsumableItemId id)
	{
		bool active;
		return ConsumableItemActive.TryGetValue(id, out active) && active;
	}

	public bool IsEffectActive(ConsumableItemEffectType type)
	{
		foreach (KeyValuePair<ConsumableItemId, bool> item in ConsumableItemActive)
		{
			if (item.Value && getEffect(item.Key, type) != null)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Buys the boost for the run. Refused (false) for a boost already active, one whose effect is
	/// already running, or one that costs more coins than the player has.
	/// </summary>
	public bool Activate(ConsumableItemId id)
	{
		if (!ConsumableItemActive.ContainsKey(id) || ConsumableItemActive[id])
		{
			return false;
		}
		ConsumableItemConf conf = GameDataBank.Instance.ConsumableItemsConfiguration.GetConsumableItemConf(id);
		foreach (ConsumableItemEffect effect in conf.Effects)
		{
			if (IsEffectActive(effect.Type))
			{
				return false;
			}
		}
		if (!GearShop.spendCoins(conf.Prize, id.ToString()))
		{
			return false;
		}
		ConsumableItemActive[id] = true;
		Options.tracking_shop_boughtBoostCount++;
		Options.save();
		AchievementManager.Instance.IncrementBoostTracking(id);
		return true;
	}

	/// <summary>Ends every boost; called when a run is over.</summary>
	public void DeactivateAll()
	{
		foreach (ConsumableItemId id in new List<ConsumableItemId>(ConsumableItemActive.Keys))
		{
			ConsumableItemActive[id] = false;
		}
	}

	/// <summary>Applies the active boosts' effects of that type to the value.</summary>
	public void applyItemEffect(ConsumableItemEffectType type, ref int value)
	{
		foreach (KeyValuePair<ConsumableItemId, bool> item in ConsumableItemActive)
		{
			ConsumableItemEffect effect = item.Value ? getEffect(item.Key, type) : null;
			if (effect != null)
			{
				value = effect.Operand == Operand.Add ? value + (int)effect.Value : (int)(value * effect.Value);
			}
		}
	}

	private ConsumableItemEffect getEffect(ConsumableItemId id, ConsumableItemEffectType type)
	{
		foreach (ConsumableItemEffect effect in GameDataBank.Instance.ConsumableItemsConfiguration.GetConsumableItemConf(id).Effects)
		{
			if (effect.Type == type)
			{
				return effect;
			}
		}
		return null;
	}
}
