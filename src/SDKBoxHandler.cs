/*
 * Turns every configured gold and cash pack into an Sdkbox product list, built once when the
 * singleton is first used. It forwards purchases by product name to Sdkbox.IAP.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class SDKBoxHandler {
    static SDKBoxHandler ins;
    List<Sdkbox.Product> products = new List<Sdkbox.Product>();
    public static SDKBoxHandler Ins { get { return ins ?? (ins = new SDKBoxHandler()); } }

    SDKBoxHandler() {
        // Gold packs come first, then cash; name, id and title are all the pack's storeAbstractID.
        foreach (InAppConfig config in Configurator.Ins.GetListInappGold().Concat(Configurator.Ins.GetListInappCash())) {
            products.Add(new Sdkbox.Product {
                name = config.storeAbstractID,
                id = config.storeAbstractID,
                title = config.storeAbstractID,
                description = Utils.ToCommaSeperate(config.amount.GetUnsecureValue<long>()) + (config.storeAbstractID.Contains("cash") ? " dollars" : " gold"),
                price = "$" + config.dollar,
                priceValue = config.dollar,
                currencyCode = "USD",
                type = Sdkbox.ProductType.CONSUMABLE
            });
        }
    }

    /// <summary>
    /// Returns null when no product has that name.
    /// </summary>
    public Sdkbox.Product FindProduct(string name) { return products.Find(product => product.name == name); }
    public void Buy(string name, Action<bool, string> onResult) { Sdkbox.IAP.purchase(name, onResult); }
}
