/*
 * Holds the configuration of consumable items and their effects, filled in from
 * SerializedStateReader in a fixed order. Each ConsumableItemConf reads its id, a count, that many
 * ConsumableItemEffect records (type, operand, value), and then a stored price. Its Prize getter
 * replaces that stored price with one from the loaded store JSON whenever a matching entry exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using System.Xml.Serialization;
using SimpleJSON;
using System.Security.Cryptography;

[Serializable]
public class ConsumableItemEffect
{
    [SerializeField]
    protected ConsumableItemEffectType m_type;
    [SerializeField]
    protected Operand m_operand;
    [SerializeField]
    protected float m_value;

    public ConsumableItemEffectType Type
    {
        get { return m_type; }
    }

    public Operand Operand
    {
        get { return m_operand; }
    }

    public float Value
    {
        get { return m_value; }
    }

    public virtual void Unity_Deserialize()
    {
        // Reads two Int32 values and then a Single; changing this order shifts every later field
        // in the stream.
        m_type = (ConsumableItemEffectType)SerializedStateReader.Instance.ReadInt32();
        m_operand = (Operand)SerializedStateReader.Instance.ReadInt32();
        m_value = SerializedStateReader.Instance.ReadSingle();
    }
};

[Serializable]
public class ConsumableItemConf
{
    [SerializeField]
    protected ConsumableItemId m_itemId;
    [SerializeField]
    protected List<ConsumableItemEffect> m_effects = new List<ConsumableItemEffect>();
    [SerializeField]
    protected Int32 m_prize;
    
    public ConsumableItemId ItemID
    {
        get { return m_itemId; }
    }

    public List<ConsumableItemEffect> Effects
    {
        get { return m_effects; }
    }

    public Int32 Prize 
    { 
        get 
        { 
            return getPrize(); 
        }
    }

    /// <summary>
    /// Recomputed on each Prize access, and the result is written back into m_prize.
    /// </summary>
    private Int32 getPrize()
    {
        if (Main.s_prizesInformations != null)
        {
            JSONNode _tmp_json = Main.s_prizesInformations["store"]["secondary_store"];

            // Scans the store.secondary_store entries in index order until it reaches one without
            // a name. Each entry whose name equals ItemID's enum name overwrites m_prize, so the
            // last match wins, and the deserialized price is kept when nothing matches.
            for(int i = 0; _tmp_json[i]["name"] != null; i++)
            {
                if(_tmp_json[i]["name"].Value == ItemID.ToString())
                {
                    m_prize = _tmp_json[i]["price"]["amount"].AsInt;
                }
            }
        }

        return m_prize;
    }

    /// <summary>
    /// Reads the fields in their declared order, the effects after their count.
    /// </summary>
    public virtual void Unity_Deserialize()
    {
        m_itemId = (ConsumableItemId)SerializedStateReader.Instance.ReadInt32();
        int count = SerializedStateReader.Instance.ReadInt32();
        m_effects = new List<ConsumableItemEffect>(count);
        for (int index = 0; index < count; ++index)
        {
            ConsumableItemEffect effect = new ConsumableItemEffect();
            effect.Unity_Deserialize();
            m_effects.Add(effect);
        }
        m_prize = SerializedStateReader.Instance.ReadInt32();
    }
};
