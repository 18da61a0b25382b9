/*
 * Shared store helpers: error and money dialogs, coupon bonus rates, a wrapper that shows the
 * waiting dialog, and the free-gold video result. The chosen coupon lives in a static field.
 */
using System;

public class CouponScene {
    public static PlayerSave.PlayerItem couponInUse;
}

public class GameUtils {
    static GameUtils ins;
    public static GameUtils Ins { get { return ins ?? (ins = new GameUtils()); } }

    /// <summary>
    /// The reason is appended with no separator.
    /// </summary>
    public void ShowDialogChargeError(string reason) { DialogMan.Ins.CreateOKDialog().SetText("The purchase was not charged." + reason); }
    public void ShowDialogInsufficientMoney(bool isDollar) { DialogMan.Ins.CreateOKDialog().SetText(isDollar ? "Not enough dollars" : "Not enough gold"); }

    /// <summary>
    /// Maps coupon IDs to a bonus fraction: CouponMoney20 gives 0.2, and any other ID gives 0.
    /// </summary>
    public float GetCouponBonusAmount(Constants.ItemID couponID) {
        switch (couponID) {
            case Constants.ItemID.CouponMoney10: return 0.1f;
            case Constants.ItemID.CouponMoney20: return 0.2f;
            case Constants.ItemID.CouponMoney30: return 0.3f;
            default: return 0f;
        }
    }

    /// <summary>
    /// Runs the action at once; the waiting dialog stays up until something calls
    /// ShowWaiting(false, ...).
    /// </summary>
    public void InitIAPBeforeAction(Action action) {
        DialogMan.Ins.ShowWaiting(true, 10);
        action();
    }

    public void HandleTapjoyCallBack(string error) {
        // A non-null error only shows a dialog and grants nothing; null grants the configured free
        // gold, saves, and refreshes the top menu.
        if (error != null) {
            DialogMan.Ins.CreateOKDialog().SetText(error);
            return;
        }
        PlayerSave.Ins.AddGold(Configurator.Ins.GetFreeGoldReward());
        PlayerSave.Ins.Save();
        TopMenu.Ins.UpdateView();
    }
}
