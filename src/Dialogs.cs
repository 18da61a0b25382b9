/*
 * Builds bare dialog trees: a root with a Message text, one child per button, and a DialogOK for
 * setting the message. Every button destroys its own dialog when clicked. DialogConfirmBuy adds to
 * this a Yes action that fires an event carrying the chosen info. DialogMan hands these out and
 * keeps a single reused waiting dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogMan {
    static DialogMan ins;
    GameObject waiting;
    public static DialogMan Ins { get { return ins ?? (ins = new DialogMan()); } }

    public void ShowWaiting(bool show, float seconds) {
        if (waiting == null) {
            // Built without buttons, so only ShowWaiting(false, ...) can hide it.
            waiting = CreateDialog("Waiting");
            waiting.GetComponent<DialogOK>().SetText("Please wait...");
        }
        waiting.SetActive(show);
    }

    /// <summary>
    /// The confirm dialog carries both DialogOK and DialogConfirmBuy on the same root.
    /// </summary>
    public DialogConfirmBuy CreateDialogConfirmBuy() { return CreateDialog("DialogConfirmBuy", "Yes", "No").AddComponent<DialogConfirmBuy>(); }
    public DialogOK CreateOKDialog() { return CreateDialog("DialogOK", "OK").GetComponent<DialogOK>(); }
    public void CreateDialogZMC() { CreateOKDialog().SetText("Install the ZMC app to get 600 gold!"); }

    static GameObject CreateDialog(string name, params string[] buttonNames) {
        // Dialogs are new root objects, so StoreScreen.Find sees them before the scene.
        var dialog = new GameObject(name);
        var message = new GameObject("Message");
        message.transform.SetParent(dialog.transform);
        message.AddComponent<Text>();
        foreach (string buttonName in buttonNames) {
            var button = new GameObject(buttonName);
            button.transform.SetParent(dialog.transform);
            button.AddComponent<Button>().onClick.AddListener(() => Object.Destroy(dialog));
        }
        // Every dialog gets a DialogOK, so SetText works on any of them.
        dialog.AddComponent<DialogOK>();
        return dialog;
    }
}

public class DialogOK : MonoBehaviour {
    public void SetText(string text) { Utils.FindDeepChild(transform, "Message").GetComponent<Text>().text = text; }
}

public class DialogConfirmBuy : MonoBehaviour {
    public void SetInfo(ItemInfo itemInfo) {
        // An item's gold price comes from priceGold, while a boost's comes from goldPrice.
        SetInfo(itemInfo.name, itemInfo.amount, itemInfo.priceGold, Constants.ZCEvent.UI_Click_Yes_BuyItem, itemInfo);
    }

    public void SetInfo(Constants.BoostItem boostItem) {
        BoostItemInfo boostInfo = Configurator.Ins.GetBoostItemInfo(boostItem);
        SetInfo(boostInfo.name, boostInfo.amount, boostInfo.goldPrice, Constants.ZCEvent.UI_Click_Yes_BuyBoost, boostInfo);
    }

    void SetInfo(object name, int amount, int price, Constants.ZCEvent yesEvent, object info) {
        // For example, name Grenade, amount 3 and price 50 give "Buy Grenade x 3 for 50 gold?";
        // enum names print as text.
        GetComponent<DialogOK>().SetText(string.Format("Buy {0} x {1} for {2} gold?", name, amount, price));
        // This listener is added after the destroy listener, so Yes destroys the dialog first and
        // then fires the event. Each SetInfo call adds one more listener, so calling it twice
        // fires the event twice.
        Utils.FindDeepChild(transform, "Yes").GetComponent<Button>().onClick.AddListener(() => {
            EventManager.fire(yesEvent.ToString(), info);
        });
    }
}
