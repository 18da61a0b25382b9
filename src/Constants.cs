/// <summary>
/// Enum sets used as keys: boost kinds, event names via ToString, saved item IDs, and the items
/// sold in the store.
/// </summary>
public class Constants {
    public enum BoostItem { InfiniteBullet, NoReload, X2Dollar, X2Exp, Damage, FireRate }
    public enum ZCEvent { UI_Click_Yes_BuyBoost, UI_Click_Yes_BuyItem, UI_Click_TopMenuBack, OnPressSetting, UI_ToStoreScene, RewardVideoAvailable }
    public enum ItemID { Grenade, Medkit, BoostDamage, BoostFireRate, CouponMoney10, CouponMoney20, CouponMoney30 }
    public enum Item { Grenade, Medkit }
}
