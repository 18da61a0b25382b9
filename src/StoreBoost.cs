/*
 * Fills a boost slot's Price and Amount labels from config, for example goldPrice 1500 and amount
 * 3 give "1,500" and "x 3".
 */
using UnityEngine;

public class StoreBoost : MonoBehaviour {
    public void SetBoost(Constants.BoostItem name) {
        BoostItemInfo boostInfo = Configurator.Ins.GetBoostItemInfo(name);
        Utils.FindDeepChild(transform, "Price").GetComponent<CText>().SetText(Utils.ToCommaSeperate(boostInfo.goldPrice));
        Utils.FindDeepChild(transform, "Amount").GetComponent<CText>().SetText("x " + boostInfo.amount);
    }
}
