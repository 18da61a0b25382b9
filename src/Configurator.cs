/*
 * Holds the game's tunables: in-app packs, items, boosts, glow range and free-gold reward. They
 * are read once from the "config" resource into a lazily created singleton. Other classes reach it
 * only through Ins and its getters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class SecureValue {
    public long value;
    /// <summary>
    /// Converts the stored long to T; a value outside T's range, such as 3,000,000,000 read as int,
    /// throws OverflowException.
    /// </summary>
    public T GetSecureValue<T>() { return (T)Convert.ChangeType(value, typeof(T)); }
    public T GetUnsecureValue<T>() { return GetSecureValue<T>(); }
}

[Serializable]
public class InAppConfig {
    public string storeAbstractID;
    public SecureValue amount;
    public float dollar;
    public int bonus;
}

[Serializable]
public class ItemInfo {
    public Constants.Item name;
    public int amount;
    public int priceGold;
    public int bonus;
}

[Serializable]
public class BoostItemInfo {
    public Constants.BoostItem name;
    public int goldPrice;
    public int amount;
}

public class Configurator {
    static Configurator ins;
    public List<InAppConfig> gold;
    public List<InAppConfig> cash;
    public List<ItemInfo> items;
    public List<BoostItemInfo> boosts;
    public float minGlow;
    public float maxGlow;
    public int freeGoldReward;

    public static Configurator Ins {
        // Parsed on first access and cached; a missing "config" resource leaves Load returning
        // null, and reading .text then throws.
        get { return ins ?? (ins = JsonUtility.FromJson<Configurator>(ResourceLoader.Ins.Load<TextAsset>("config").text)); }
    }

    public List<InAppConfig> GetListInappGold() { return gold; }
    public List<InAppConfig> GetListInappCash() { return cash; }
    public List<ItemInfo> GetItemList() { return items; }
    public List<BoostItemInfo> GetListBoostItemInfo() { return boosts; }
    /// <summary>
    /// Returns null for a boost with no config entry.
    /// </summary>
    public BoostItemInfo GetBoostItemInfo(Constants.BoostItem name) { return boosts.Find(boost => boost.name == name); }
    /// <summary>
    /// Gold entries are searched before cash, so a duplicated ID resolves to the gold pack; no
    /// match at all throws InvalidOperationException.
    /// </summary>
    public InAppConfig GetProductCfg(string globalName) { return gold.Concat(cash).First(config => config.storeAbstractID == globalName); }
    public float GetMinGlowValue() { return minGlow; }
    public float GetMaxGlowValue() { return maxGlow; }
    public int GetFreeGoldReward() { return freeGoldReward; }
}
