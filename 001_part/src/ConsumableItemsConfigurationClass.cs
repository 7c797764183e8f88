/*
 * Holds consumable-item settings in a form Unity's serializer can restore: a list of per-item
 * configs plus one special-item config carrying a single float. Each class reads and writes its
 * fields through the shared SerializedStateReader and SerializedStateWriter instances, in a fixed
 * field order. Callers then fetch an item's config by id from the restored list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SpecialItemConf : UnityEngine.IUnitySerializable
{
	public SpecialItemConf(){}
	public SpecialItemConf(UIntPtr dummy){}

	[UnityEngine.SerializeField] protected float m_inflatedDuckForce;
	/// <summary>
	/// Read-only to callers; it changes only through Unity_Deserialize.
	/// </summary>
	public float InflatedDuckForce{get{ return m_inflatedDuckForce;}}

		        public virtual void Unity_Serialize()
        {
            UnityEngine.Serialization.SerializedStateWriter.Instance.WriteSingle(this.m_inflatedDuckForce);
        }

        public virtual void Unity_Deserialize()
        {
            this.m_inflatedDuckForce = UnityEngine.Serialization.SerializedStateReader.Instance.ReadSingle();
        }

        public virtual void Unity_RemapPPtrs()
        {
        }


}


[Serializable]
public class ConsumableItemsConfigurationClass : UnityEngine.IUnitySerializable
{
	public ConsumableItemsConfigurationClass(){}
	public ConsumableItemsConfigurationClass(UIntPtr dummy){}

	
	[UnityEngine.SerializeField] protected SpecialItemConf m_specialConf;
	[UnityEngine.SerializeField] protected List<ConsumableItemConf> m_consumableItems = new List<ConsumableItemConf>();
	public List<ConsumableItemConf> ConsumableItems
	{
		get{ return m_consumableItems;}
	}

	public SpecialItemConf SpecialConf
	{
		get{ return m_specialConf;}
	}

	
	/// <summary>
	/// Linear scan that returns the first entry whose ItemID matches, so on duplicate ids later
	/// entries are never reached; a miss logs an error and returns null.
	/// </summary>
	public ConsumableItemConf GetConsumableItemConf(ConsumableItemId p_consumableItemId)
	{
		foreach(ConsumableItemConf consumableItemConf in m_consumableItems)
		{
			if (consumableItemConf.ItemID == p_consumableItemId)
			{
				return consumableItemConf;
			}
		}
		FDebug.LogError("Item not found: " + p_consumableItemId);
		return null;

	}
			public virtual void Unity_Deserialize()
        {
            // The stream starts with an element count; the list is rebuilt from scratch with it,
            // so an empty stream section (count 0) yields an empty list.
            int capacity = UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32();
            this.m_consumableItems = new List<ConsumableItemConf>(capacity);
            for (int index = 0; index < capacity; ++index)
            {
                ConsumableItemConf consumableItemConf = new ConsumableItemConf();
                consumableItemConf.Unity_Deserialize();
                this.m_consumableItems.Add(consumableItemConf);
            }
						
			// Read after every list item, so the stream must hold the count, the items, then the
			// special entry's float, in that order.
			this.m_specialConf = new SpecialItemConf();
            m_specialConf.Unity_Deserialize();

        }
}
