/*
 * Runs the store screen: four toggles show their panels and rebuild the rows from Configurator
 * data and the player's save each time a tab is selected. Cash and gold rows buy real-money
 * products through SDKBoxHandler. The chosen product name travels through the
 * aboutToBuyProductName field to BuyProduct, and OnBuySuccess then credits the currency. Boost and
 * item rows only open a confirmation dialog. Those purchases are paid in gold by
 * OnClickYesToBuyBoost and OnClickYesToBuyItem, which handle events registered in Start and
 * removed in OnDestroy. After a completed purchase the TopMenu balances are redrawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreScene : MonoBehaviour {
    /// <summary>
    /// Shown and hidden together with boostContent whenever the boost tab toggles.
    /// </summary>
    public Transform boostTop;
    public Transform boostContent;
    public Transform item;
    public Transform cash;
    public Transform gold;
    public Transform boostContainer;
    /// <summary>
    /// InitPlayerOwnBoosts reads the children by position. Children 0 to 3 are InfiniteBullet,
    /// NoReload, X2Dollar and X2Exp, and children 4 and 5 show the Damage and FireRate counts, in
    /// the same order as LIST_BOOST.
    /// </summary>
    public Transform playerBoostContainer;
    public Toggle tabBoost;
    public Toggle tabItem;
    public Toggle tabCash;
    public Toggle tabGold;

    /// <summary>
    /// Set by a cash or gold buy button and read later by BuyProduct and its callback. It links the
    /// click to the purchase, which only starts after GameUtils.Ins.InitIAPBeforeAction runs its
    /// action.
    /// </summary>
    string aboutToBuyProductName;

    /// <summary>
    /// OnClickBoostBuy uses a boost's position in this list as its index, so reordering the list
    /// changes which boost each index opens.
    /// </summary>
    List<Constants.BoostItem> LIST_BOOST = new List<Constants.BoostItem>() {
        Constants.BoostItem.InfiniteBullet,
        Constants.BoostItem.NoReload,
        Constants.BoostItem.X2Dollar,
        Constants.BoostItem.X2Exp,
        Constants.BoostItem.Damage,
        Constants.BoostItem.FireRate
    };

    /// <summary>
    /// Marked Serializable so JsonUtility writes its public fields, and the field names become the
    /// JSON keys.
    /// </summary>
    [Serializable]
    public class SKUDetail {
        public string productId;
        public string type;
        public string price;
        public string price_amount_micros;
        public string price_currency_code;
        public string title;
        public string description;
    }

    /// <summary>
    /// InitBoosts runs once here for the first view. After that, each tab listener shows its panels
    /// and rebuilds their content when selected and hides them when deselected, so a tab always
    /// shows current data.
    /// </summary>
    void Start() {
        this.InitBoosts();
        this.tabBoost.onValueChanged.AddListener(delegate (bool bSelected) {
            if (bSelected) {
                this.boostTop.gameObject.SetActive(true);
                this.boostContent.gameObject.SetActive(true);
                this.InitBoosts();
            } else {
                this.boostTop.gameObject.SetActive(false);
                this.boostContent.gameObject.SetActive(false);
            }
        });
        this.tabItem.onValueChanged.AddListener(delegate (bool bSelected) {
            if (bSelected) {
                this.item.gameObject.SetActive(true);
                this.InitItems();
            } else {
                this.item.gameObject.SetActive(false);
            }
        });
        this.tabCash.onValueChanged.AddListener(delegate (bool bSelected) {
            if (bSelected) {
                this.cash.gameObject.SetActive(true);
                this.InitCash();
            } else {
                this.cash.gameObject.SetActive(false);
            }
        });
        this.tabGold.onValueChanged.AddListener(delegate (bool bSelected) {
            if (bSelected) {
                this.gold.gameObject.SetActive(true);
                this.InitGold();
            } else {
                this.gold.gameObject.SetActive(false);
            }
        });

        // Events :
        EventManager.registerIfNotRegister(Constants.ZCEvent.UI_Click_Yes_BuyBoost.ToString(), OnClickYesToBuyBoost);
        // Both handlers are removed again in OnDestroy.
        EventManager.registerIfNotRegister(Constants.ZCEvent.UI_Click_Yes_BuyItem.ToString(), OnClickYesToBuyItem);
    }

    /// <summary>
    /// Hides the waiting overlay opened for the purchase and shows the charge error dialog.
    /// </summary>
    void OnBuyFailed(string failedReason) {
        DialogMan.Ins.ShowWaiting(false, 10);
        GameUtils.Ins.ShowDialogChargeError(string.Empty);
    }

    void OnBuySuccess(string globalName) {

        DialogMan.Ins.ShowWaiting(false, 10);

        // The config is looked up by the same name that was bought. Only store IDs containing
        // "cash" or "gold" grant currency here, and "cash" is tested first, so an ID containing
        // both pays dollars.
        InAppConfig config = Configurator.Ins.GetProductCfg(globalName);
        if (config.storeAbstractID.Contains("cash") || config.storeAbstractID.Contains("gold")) {
            float bonus = 1f;
            // An active coupon raises the multiplier and is consumed: one unit leaves the
            // inventory and couponInUse is cleared, so the coupon applies to this purchase only.
            if (CouponScene.couponInUse != null) {
                bonus += GameUtils.Ins.GetCouponBonusAmount(CouponScene.couponInUse.itemID);
                PlayerSave.Ins.AddItem(CouponScene.couponInUse.itemID, -1);
                CouponScene.couponInUse = null;
            }
            // If the coupon bonus is 0.2 and the amount is 1000, bonus is 1.2 and 1200 is granted.
            // The cast to int drops any fraction.
            int amountToAdd = (int)(bonus * config.amount.GetSecureValue<long>());
            if (config.storeAbstractID.Contains("cash")) {
                PlayerSave.Ins.AddDollar(amountToAdd);
            } else {
                PlayerSave.Ins.AddGold(amountToAdd);
            }
            MissionHandler.Ins.OnCompleteIAPPurchase();
            Controller.Ins.SchedulePlayerSave();
        }
        TopMenu.Ins.UpdateView();
    }

    /// <summary>
    /// Packs a purchased product into a JSON record. price_amount_micros is priceValue times one
    /// million, as text, so a priceValue of 2 gives "2000000".
    /// </summary>
    public string ContructSKUForAndroid(Sdkbox.Product purchasedProduct) {
        SKUDetail sku = new SKUDetail();
        sku.description = purchasedProduct.description;
        sku.price = purchasedProduct.price;
        var payment = purchasedProduct.priceValue;
        sku.price_amount_micros = (payment * 1000000) + "";
        sku.price_currency_code = purchasedProduct.currencyCode;
        sku.productId = purchasedProduct.id;
        sku.title = purchasedProduct.title;
        sku.type = purchasedProduct.type.ToString();
        return JsonUtility.ToJson(sku);
    }

    /// <summary>
    /// Fills row i from gold config i, so the config list needs at least as many entries as
    /// GoldContainer has children, or the index lookup throws.
    /// </summary>
    void InitGold() {
        Transform container = Utils.FindDeepChild(gold, "GoldContainer");
        List<InAppConfig> goldConfigs = Configurator.Ins.GetListInappGold();
        for (int i = 0; i < container.childCount; i++) {
            InAppConfig goldConfig = goldConfigs[i];
            Utils.FindDeepChild(container.GetChild(i), "Amount")
                .GetComponent<CText>().SetText(Utils.ToCommaSeperate(goldConfig.amount.GetUnsecureValue<long>()));
            // The first four rows get icons gold_1 to gold_4, and the fifth row and any later rows
            // share gold_5.
            int indx = Math.Min(i + 1, 5);
            Utils.FindDeepChild(container.GetChild(i), "Icon")
                .GetComponent<Image>().sprite = ResourceLoader.Ins.Load<Sprite>("UI/XaiChung/" + "gold_" + indx);
            Utils.FindDeepChild(container.GetChild(i), "Price")
                .GetComponent<CText>().SetText("$" + goldConfig.dollar);
            CText textBonus = Utils.FindDeepChild(container.GetChild(i), "Bonus").GetComponent<CText>();
            // When there is no bonus, the badge's parent is hidden rather than the text itself.
            if (goldConfig.bonus > 0) {
                textBonus.gameObject.SetActive(true);
                textBonus.SetText("+" + goldConfig.bonus + "%");
            } else {
                textBonus.transform.parent.gameObject.SetActive(false);
            }
        }
        // Row i buys the product found as "gold" plus i+1, so the first row buys gold1.
        for (int i = 0; i < container.childCount; i++) {
            Button buttonBuy = container.GetChild(i).GetComponent<Button>();
            Sdkbox.Product product = SDKBoxHandler.Ins.FindProduct("gold" + (i + 1));
            // Old listeners are cleared because this runs each time the tab is selected; without
            // this, every visit would stack another purchase handler on the button.
            buttonBuy.onClick.RemoveAllListeners();
            buttonBuy.onClick.AddListener(() => {
                aboutToBuyProductName = product.name;
                // BuyProduct is the action run once InitIAPBeforeAction is done.
                GameUtils.Ins.InitIAPBeforeAction(BuyProduct);
            });
        }
    }

    /// <summary>
    /// Setting isOn fires the tab listener from Start, which shows that panel and builds it. The
    /// change is made a frame later through Invoker, and names other than the four listed do
    /// nothing.
    /// </summary>
    internal void ToStore(string storeName) {
        Invoker.invokeLaterFrame(() => {
            if (storeName == "gold") {
                tabGold.isOn = true;
            } else if (storeName == "cash") {
                tabCash.isOn = true;
            } else if (storeName == "boost") {
                tabBoost.isOn = true;
            } else if (storeName == "item") {
                tabItem.isOn = true;
            }
        });
    }

    void InitCash() {
        Transform container = Utils.FindDeepChild(cash, "CashContainer");

        List<InAppConfig> cashConfigs = Configurator.Ins.GetListInappCash();
        for (int i = 0; i < container.childCount; i++) {
            InAppConfig cashConfig = cashConfigs[i];
            Utils.FindDeepChild(container.GetChild(i), "Amount")
                .GetComponent<CText>().SetText(Utils.ToCommaSeperate(cashConfig.amount.GetUnsecureValue<long>()));
            Utils.FindDeepChild(container.GetChild(i), "Price")
                .GetComponent<CText>().SetText("$" + cashConfig.dollar);
            // Rows use icons tien-1 to tien-6, and rows past the sixth reuse tien-6. The first row
            // loads its icon from a different folder than the others.
            int indx = Math.Min(i + 1, 6);
            if (indx == 1) {
                Utils.FindDeepChild(container.GetChild(i), "Icon")
    .GetComponent<Image>().sprite = ResourceLoader.Ins.Load<Sprite>("UI/XaiChung" + "/" + "tien-" + indx);
            } else {
                Utils.FindDeepChild(container.GetChild(i), "Icon")
    .GetComponent<Image>().sprite = ResourceLoader.Ins.Load<Sprite>("UI/GiaoDienNap/" + "tien-" + indx);
            }
            CText textBonus = Utils.FindDeepChild(container.GetChild(i), "Bonus").GetComponent<CText>();
            if (cashConfig.bonus > 0) {
                textBonus.gameObject.SetActive(true);
                textBonus.SetText("+" + cashConfig.bonus + "%");
            } else {
                textBonus.transform.parent.gameObject.SetActive(false);
            }
        }
        // Row i is bound to product "cash" plus i+1. As in InitGold, old listeners are cleared
        // before the new one is added.
        for (int i = 0; i < container.childCount; i++) {
            Button buttonBuy = container.GetChild(i).GetComponent<Button>();
            Sdkbox.Product product = SDKBoxHandler.Ins.FindProduct("cash" + (i + 1));
            buttonBuy.onClick.RemoveAllListeners();
            buttonBuy.onClick.AddListener(() => {
                this.aboutToBuyProductName = product.id;
                GameUtils.Ins.InitIAPBeforeAction(this.BuyProduct);
            });
        }
    }

    /// <summary>
    /// The field is read when the purchase starts and again when the callback fires. Success goes
    /// to OnBuySuccess and failure to OnBuyFailed.
    /// </summary>
    void BuyProduct() {
        SDKBoxHandler.Ins.Buy(aboutToBuyProductName, (success, failedReason) => {
            if (success) {
                OnBuySuccess(aboutToBuyProductName);
            } else {
                OnBuyFailed(aboutToBuyProductName);
            }
        });
    }

    /// <summary>
    /// True if the player holds at least one CouponMoney10, CouponMoney20 or CouponMoney30; a
    /// coupon with no entry counts as zero.
    /// </summary>
    bool IsCouponMoneyAvailable() {
        int total = 0;
        PlayerSave.PlayerItem argItem = PlayerSave.Ins.GetPlayerItem(Constants.ItemID.CouponMoney10);
        if (argItem != null) {
            total += argItem.amount;
        }
        argItem = PlayerSave.Ins.GetPlayerItem(Constants.ItemID.CouponMoney20);
        if (argItem != null) {
            total += argItem.amount;
        }
        argItem = PlayerSave.Ins.GetPlayerItem(Constants.ItemID.CouponMoney30);
        if (argItem != null) {
            total += argItem.amount;
        }
        return total > 0;
    }

    void ShowDialogChooseCoupon() {
    }

    /// <summary>
    /// Shows the owned grenade and medkit counts, then fills ItemContainer child i from item config
    /// i. Clicking a row opens a DialogConfirmBuy for that ItemInfo.
    /// </summary>
    void InitItems() {
        Utils.FindDeepChild(item, "GrenadeAmount").GetComponent<CText>()
            .SetText("x " + PlayerSave.Ins.GetPlayerItem(Constants.ItemID.Grenade).amount);

        Utils.FindDeepChild(item, "MedKitAmount").GetComponent<CText>()
            .SetText("x " + PlayerSave.Ins.GetPlayerItem(Constants.ItemID.Medkit).amount);

        List<ItemInfo> itemInfos = Configurator.Ins.GetItemList();
        Transform itemContainer = Utils.FindDeepChild(item, "ItemContainer");
        for (int i = 0; i < itemInfos.Count; i++) {
            ItemInfo itemInfo = itemInfos[i];

            // The ItemInfo is passed in as actionPar and handed back to this callback, which casts
            // it back to ItemInfo.
            SetItemSelling(itemContainer.GetChild(i), itemInfo.name, itemInfo.amount, itemInfo.priceGold, itemInfo.bonus, itemInfo, (itemInfoCurrent) => {
                DialogConfirmBuy dialog = DialogMan.Ins.CreateDialogConfirmBuy();
                dialog.SetInfo(itemInfoCurrent as ItemInfo);
            });
        }
    }

    /// <summary>
    /// Fills one row's icon, amount, price and bonus badge. If the row has a Button, its single
    /// listener calls actionWhenClick with actionPar; a row without a Button is display only.
    /// </summary>
    void SetItemSelling(Transform trans, Constants.Item itemName, int amount, int price, int bonus, object actionPar, Action<object> actionWhenClick) {
        string spriteName = Mapping.GetItemSpriteName(itemName);
        Sprite sprite = ResourceLoader.Ins.Load<Sprite>("UI/XaiChung/" + spriteName, true);
        Utils.FindDeepChild(trans, "Icon").GetComponent<Image>().sprite = sprite;
        Utils.FindDeepChild(trans, "Amount").GetComponent<CText>().SetText("x " + amount);
        Utils.FindDeepChild(trans, "Price").GetComponent<CText>().SetText("" + price, true);
        if (bonus > 0) {
            Utils.FindDeepChild(trans, "Bonus").GetComponent<CText>().SetText("+" + bonus + "%", true);
        } else {
            Utils.FindDeepChild(trans, "Bonus").parent.gameObject.SetActive(false);
        }
        Button button = trans.GetComponent<Button>();
        if (button == null) {
            return;
        }
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => {
            actionWhenClick(actionPar);
        });
    }

    /// <summary>
    /// Refreshes the owned boosts first, then gives boostContainer child i the boost named in
    /// config entry i, so the config list must cover every child.
    /// </summary>
    void InitBoosts() {
        this.InitPlayerOwnBoosts();
        List<BoostItemInfo> boostInfos = Configurator.Ins.GetListBoostItemInfo();
        for (int i = 0; i < this.boostContainer.childCount; i++) {
            StoreBoost storeBoost = this.boostContainer.GetChild(i).GetComponent<StoreBoost>();
            storeBoost.SetBoost(boostInfos[i].name);
        }
    }

    void OnBuyBoostSuccess() {
        InitPlayerOwnBoosts();
        TopMenu.Ins.UpdateView();
    }

    /// <summary>
    /// For the four on/off boosts, an owned one shows the infinity icon and hides its count, while
    /// an unowned one shows a red "x 0". The last two rows show the stored counts.
    /// </summary>
    void InitPlayerOwnBoosts() {
        PlayerSave playerSave = PlayerSave.Ins;
        if (playerSave.IsInfiniteBullet()) {
            Utils.FindDeepChild(this.playerBoostContainer.GetChild(0), "Amount").gameObject.SetActive(false);
            Utils.FindDeepChild(this.playerBoostContainer.GetChild(0), "IconInf").gameObject.SetActive(true);
        } else {
            Utils.FindDeepChild(this.playerBoostContainer.GetChild(0), "IconInf").gameObject.SetActive(false);
            var txtAmount = Utils.FindDeepChild(this.playerBoostContainer.GetChild(0), "Amount").GetComponent<CText>();
            txtAmount.gameObject.SetActive(true);
            txtAmount.SetText("x " + "0");
            txtAmount.GetComponent<Text>().color = Color.red;
        }

        if (playerSave.IsNoReload()) {
            Utils.FindDeepChild(this.playerBoostContainer.GetChild(1), "Amount").gameObject.SetActive(false);
            Utils.FindDeepChild(this.playerBoostContainer.GetChild(1), "IconInf").gameObject.SetActive(true);
        } else {
            Utils.FindDeepChild(this.playerBoostContainer.GetChild(1), "IconInf").gameObject.SetActive(false);
            var txtAmount = Utils.FindDeepChild(this.playerBoostContainer.GetChild(1), "Amount").GetComponent<CText>();
            txtAmount.gameObject.SetActive(true);
            txtAmount.SetText("x " + "0");
            txtAmount.GetComponent<Text>().color = Color.red;
        }

        if (playerSave.IsX2Dollar()) {
            Utils.FindDeepChild(this.playerBoostContainer.GetChild(2), "Amount").gameObject.SetActive(false);
            Utils.FindDeepChild(this.playerBoostContainer.GetChild(2), "IconInf").gameObject.SetActive(true);
        } else {
            Utils.FindDeepChild(this.playerBoostContainer.GetChild(2), "IconInf").gameObject.SetActive(false);
            var txtAmount = Utils.FindDeepChild(this.playerBoostContainer.GetChild(2), "Amount").GetComponent<CText>();
            txtAmount.gameObject.SetActive(true);
            txtAmount.SetText("x " + "0");
            txtAmount.GetComponent<Text>().color = Color.red;
        }

        if (playerSave.IsX2Exp()) {
            Utils.FindDeepChild(this.playerBoostContainer.GetChild(3), "Amount").gameObject.SetActive(false);
            Utils.FindDeepChild(this.playerBoostContainer.GetChild(3), "IconInf").gameObject.SetActive(true);
        } else {
            Utils.FindDeepChild(this.playerBoostContainer.GetChild(3), "IconInf").gameObject.SetActive(false);
            var txtAmount = Utils.FindDeepChild(this.playerBoostContainer.GetChild(3), "Amount").GetComponent<CText>();
            txtAmount.gameObject.SetActive(true);
            txtAmount.SetText("x " + "0");
            txtAmount.GetComponent<Text>().color = Color.red;
        }

        var txtDamage = Utils.FindDeepChild(this.playerBoostContainer.GetChild(4), "Amount").GetComponent<CText>();
        txtDamage.SetText("x " + PlayerSave.Ins.GetPlayerItem(Constants.ItemID.BoostDamage).amount);
        var txtFireRate = Utils.FindDeepChild(this.playerBoostContainer.GetChild(5), "Amount").GetComponent<CText>();
        txtFireRate.SetText("x " + PlayerSave.Ins.GetPlayerItem(Constants.ItemID.BoostFireRate).amount);
    }

    /// <summary>
    /// Removes the handlers registered in Start, so the events no longer call into a destroyed
    /// object.
    /// </summary>
    void OnDestroy() {
        EventManager.removeListener(Constants.ZCEvent.UI_Click_Yes_BuyBoost.ToString(), OnClickYesToBuyBoost);
        EventManager.removeListener(Constants.ZCEvent.UI_Click_Yes_BuyItem.ToString(), OnClickYesToBuyItem);
    }

    /// <summary>
    /// Expects an ItemInfo as event data. Gold is checked and taken before the grenade or medkit
    /// count grows, then the save is written and both the item panel and the top bar are redrawn.
    /// </summary>
    void OnClickYesToBuyItem(object data) {
        ItemInfo itemInfo = data as ItemInfo;
        if (!PlayerSave.Ins.AffordableGold(itemInfo.priceGold)) {
            GameUtils.Ins.ShowDialogInsufficientMoney(false);
            return;
        }
        PlayerSave.Ins.SubGold(itemInfo.priceGold);

        if (itemInfo.name == Constants.Item.Grenade) {
            PlayerSave.Ins.GetPlayerItem(Constants.ItemID.Grenade).amount += itemInfo.amount;
        } else if (itemInfo.name == Constants.Item.Medkit) {
            PlayerSave.Ins.GetPlayerItem(Constants.ItemID.Medkit).amount += itemInfo.amount;
        }

        PlayerSave.Ins.Save();
        InitItems();
        TopMenu.Ins.UpdateView();
    }

    /// <summary>
    /// Gold is taken before the boost is granted. Damage and FireRate add to a count, while the
    /// other four are on or off, so buying one that is already owned refunds the same gold, shows a
    /// notice and returns before saving.
    /// </summary>
    void OnClickYesToBuyBoost(object data) {
        BoostItemInfo boostInfo = data as BoostItemInfo;
        if (!PlayerSave.Ins.AffordableGold(boostInfo.goldPrice)) {
            GameUtils.Ins.ShowDialogInsufficientMoney(false);
            return;
        }
        PlayerSave.Ins.SubGold(boostInfo.goldPrice);
        if (boostInfo.name == Constants.BoostItem.Damage) {
            PlayerSave.Ins.GetPlayerItem(Constants.ItemID.BoostDamage).amount += (boostInfo.amount);
        } else if (boostInfo.name == Constants.BoostItem.FireRate) {
            PlayerSave.Ins.GetPlayerItem(Constants.ItemID.BoostFireRate).amount += (boostInfo.amount);
        } else if (boostInfo.name == Constants.BoostItem.InfiniteBullet) {
            if (PlayerSave.Ins.IsInfiniteBullet()) {
                PlayerSave.Ins.AddGold(boostInfo.goldPrice);
                DialogOK dialog = DialogMan.Ins.CreateOKDialog();
                dialog.SetText("You already own this item");
                return;
            }
            PlayerSave.Ins.SetInfiniteBullet(true);
        } else if (boostInfo.name == Constants.BoostItem.NoReload) {
            if (PlayerSave.Ins.IsNoReload()) {
                PlayerSave.Ins.AddGold(boostInfo.goldPrice);
                DialogOK dialog = DialogMan.Ins.CreateOKDialog();
                dialog.SetText("You already own this item");
                return;
            }
            PlayerSave.Ins.SetNoReload(true);
        } else if (boostInfo.name == Constants.BoostItem.X2Dollar) {
            if (PlayerSave.Ins.IsX2Dollar()) {
                PlayerSave.Ins.AddGold(boostInfo.goldPrice);
                DialogOK dialog = DialogMan.Ins.CreateOKDialog();
                dialog.SetText("You already own this item");
                return;
            }
            PlayerSave.Ins.SetX2Dollar(true);
        } else if (boostInfo.name == Constants.BoostItem.X2Exp) {
            if (PlayerSave.Ins.IsX2Exp()) {
                PlayerSave.Ins.AddGold(boostInfo.goldPrice);
                DialogOK dialog = DialogMan.Ins.CreateOKDialog();
                dialog.SetText("You already own this item");
                return;
            }
            PlayerSave.Ins.SetX2Exp(true);
        }

        PlayerSave.Ins.Save();
        OnBuyBoostSuccess();
    }

    /// <summary>
    /// index is a position in LIST_BOOST and must be 0 to 5, or the lookup throws.
    /// </summary>
    public void OnClickBoostBuy(int index) {
        var dialog = DialogMan.Ins.CreateDialogConfirmBuy();
        dialog.SetInfo(LIST_BOOST[index]);
    }

    /// <summary>
    /// Clears any selected coupon when the store is disabled, so OnBuySuccess will not apply it
    /// after the store closes.
    /// </summary>
    void OnDisable() {
        CouponScene.couponInUse = null;
    }
}
