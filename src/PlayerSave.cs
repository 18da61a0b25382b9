/*
 * Keeps the player's currencies, boosts, items and flags in one lazily loaded singleton. It is
 * read from playersave.json under the persistent data path, or created fresh when that file is
 * absent. Changes stay in memory until Save writes the whole object back as JSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PlayerSave {
    [Serializable]
    public class PlayerItem {
        public Constants.ItemID itemID;
        public int amount;
    }

    static PlayerSave ins;
    /// <summary>
    /// rank starts at 1 only for a fresh save; a loaded file keeps its own value.
    /// </summary>
    public int gold, dollar, rank = 1;
    public bool infiniteBullet, noReload, x2Dollar, x2Exp;
    public List<PlayerItem> items = new List<PlayerItem>();
    public bool needToCheckForInstallZMC = true;
    public bool installedZMCEver;
    public int iapPurchaseCount;

    static string SavePath { get { return Path.Combine(Application.persistentDataPath, "playersave.json"); } }

    public static PlayerSave Ins {
        get {
            if (ins == null) {
                // Loaded once per process; any later file changes are not seen.
                ins = File.Exists(SavePath) ? JsonUtility.FromJson<PlayerSave>(File.ReadAllText(SavePath)) : new PlayerSave();
                // Seeds Grenade through BoostFireRate with amount 0 so those items always exist.
                // Coupon IDs are not seeded, so GetPlayerItem can return null for them.
                for (var id = Constants.ItemID.Grenade; id <= Constants.ItemID.BoostFireRate; id++) {
                    ins.AddItem(id, 0);
                }
            }
            return ins;
        }
    }

    public void Save() {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(SavePath, JsonUtility.ToJson(this));
    }

    public PlayerItem GetPlayerItem(Constants.ItemID itemID) { return items.Find(item => item.itemID == itemID); }

    /// <summary>
    /// Creates the entry on first use; negative amounts subtract with no lower bound.
    /// </summary>
    public void AddItem(Constants.ItemID itemID, int amount) {
        PlayerItem item = GetPlayerItem(itemID);
        if (item == null) {
            item = new PlayerItem { itemID = itemID };
            items.Add(item);
        }
        item.amount += amount;
    }

    public int GetGold() { return gold; }
    public int GetDollar() { return dollar; }
    public int GetRank() { return rank; }
    /// <summary>
    /// Inclusive: with gold 100, a price of 100 is affordable.
    /// </summary>
    public bool AffordableGold(int price) { return gold >= price; }
    public void SubGold(int amount) { gold -= amount; }
    /// <summary>
    /// Narrowed to int; in C#'s default unchecked context, amounts beyond int's range wrap around.
    /// </summary>
    public void AddGold(long amount) { gold += (int)amount; }
    public void AddDollar(int amount) { dollar += amount; }
    public bool IsInfiniteBullet() { return infiniteBullet; }
    public void SetInfiniteBullet(bool owned) { infiniteBullet = owned; }
    public bool IsNoReload() { return noReload; }
    public void SetNoReload(bool owned) { noReload = owned; }
    public bool IsX2Dollar() { return x2Dollar; }
    public void SetX2Dollar(bool owned) { x2Dollar = owned; }
    public bool IsX2Exp() { return x2Exp; }
    public void SetX2Exp(bool owned) { x2Exp = owned; }
    public bool GetIsNeedToCheckForInstallZMC() { return needToCheckForInstallZMC; }
    public void SetNeedToCheckForInstallZMC(bool need) { needToCheckForInstallZMC = need; }
    public bool GetInstalledZMCEver() { return installedZMCEver; }
    public void SetInstalledZMCEver(bool installed) { installedZMCEver = installed; }
}

public class MissionHandler {
    static MissionHandler ins;
    public static MissionHandler Ins { get { return ins ?? (ins = new MissionHandler()); } }

    /// <summary>
    /// Counted in memory only; it is persisted with the next Save.
    /// </summary>
    public void OnCompleteIAPPurchase() { PlayerSave.Ins.iapPurchaseCount++; }
}
