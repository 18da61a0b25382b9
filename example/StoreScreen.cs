using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Unity's part: builds the store screen as the scene does, sets the inspector's fields, takes clicks and reads the screen.
public static class StoreScreen {
    public const int FramesPerStep = 60;

    static GameObject Child(Transform parent, string name) {
        var child = new GameObject(name);
        child.transform.SetParent(parent);
        return child;
    }

    static CText Label(Transform parent, string name) {
        var label = Child(parent, name);
        label.AddComponent<Text>();
        return label.AddComponent<CText>();
    }

    static Transform Packs(Transform panel, string container, string pack, int count) {
        var packs = Child(panel, container).transform;
        for (int i = 1; i <= count; i++) {
            var item = Child(packs, pack + i).transform;
            Child(item, "Icon").AddComponent<Image>();
            Label(item, "Amount");
            Label(item, "Price");
            Label(Child(item, "BonusBg").transform, "Bonus");
            item.gameObject.AddComponent<Button>();
        }
        return panel;
    }

    static Toggle Tab(Transform tabs, string name, ToggleGroup group) {
        var tab = Child(tabs, name).AddComponent<Toggle>();
        tab.group = group;
        return tab;
    }

    static Button TopButton(Transform topMenu, string name) { return Child(topMenu, name).AddComponent<Button>(); }

    public static void Build() {
        var scene = new GameObject("Scene");
        scene.SetActive(false);

        var storeObject = Child(scene.transform, "Store");
        var store = storeObject.AddComponent<StoreScene>();
        var tabs = Child(storeObject.transform, "Tabs").transform;
        var group = tabs.gameObject.AddComponent<ToggleGroup>();
        store.tabBoost = Tab(tabs, "TabBoost", group);
        store.tabItem = Tab(tabs, "TabItem", group);
        store.tabCash = Tab(tabs, "TabCash", group);
        store.tabGold = Tab(tabs, "TabGold", group);
        store.tabBoost.isOn = true;

        store.boostTop = Child(storeObject.transform, "BoostTop").transform;
        store.playerBoostContainer = Child(store.boostTop, "PlayerBoostContainer").transform;
        for (int i = 1; i <= 6; i++) {
            var playerBoost = Child(store.playerBoostContainer, "PlayerBoost" + i).transform;
            Label(playerBoost, "Amount");
            if (i <= 4) {
                Child(playerBoost, "IconInf").AddComponent<Image>();
            }
        }
        store.boostContent = Child(storeObject.transform, "BoostContent").transform;
        store.boostContainer = Child(store.boostContent, "BoostContainer").transform;
        for (int i = 0; i < 6; i++) {
            var boost = Child(store.boostContainer, "Boost" + (i + 1));
            Label(boost.transform, "Price");
            Label(boost.transform, "Amount");
            boost.AddComponent<StoreBoost>();
            int index = i;
            boost.AddComponent<Button>().onClick.AddListener(() => store.OnClickBoostBuy(index));
        }

        store.item = Packs(Child(storeObject.transform, "Item").transform, "ItemContainer", "Item", 2);
        Label(store.item, "GrenadeAmount");
        Label(store.item, "MedKitAmount");
        store.cash = Packs(Child(storeObject.transform, "Cash").transform, "CashContainer", "Cash", 6);
        store.gold = Packs(Child(storeObject.transform, "Gold").transform, "GoldContainer", "Gold", 5);
        store.item.gameObject.SetActive(false);
        store.cash.gameObject.SetActive(false);
        store.gold.gameObject.SetActive(false);

        var topMenuObject = Child(scene.transform, "TopMenu");
        var topMenu = topMenuObject.AddComponent<TopMenu>();
        topMenu.txtDollar = Label(topMenuObject.transform, "TxtDollar");
        topMenu.txtGold = Label(topMenuObject.transform, "TxtGold");
        topMenu.txtDollar.SetText("0");
        topMenu.txtGold.SetText("0");
        topMenu.txtRank = Label(topMenuObject.transform, "TxtRank");
        topMenu.btnBack = TopButton(topMenuObject.transform, "BtnBack");
        topMenu.btnSetting = TopButton(topMenuObject.transform, "BtnSetting");
        topMenu.btnFreeGold = TopButton(topMenuObject.transform, "BtnFreeGold");
        topMenu.btnRank = TopButton(topMenuObject.transform, "BtnRank");
        topMenu.btnPlusDollar = TopButton(topMenuObject.transform, "BtnPlusDollar");
        topMenu.btnPlusGold = TopButton(topMenuObject.transform, "BtnPlusGold");

        var tesla = Child(scene.transform, "Tesla").AddComponent<TeslaInShop>();
        tesla.glowColor = new Color(0.4f, 0.8f, 1f);
        tesla.noGlowColor = new Color(0f, 0f, 0f);
        tesla.containGlow = Child(tesla.transform, "Glow").transform;
        tesla.materialTesla = new Material();

        var controller = Child(scene.transform, "Controller");
        controller.AddComponent<Controller>().storeScene = store;
        controller.AddComponent<TapjoyHandler>();

        scene.SetActive(true);
    }

    public static GameObject Find(string name) {
        foreach (var root in Engine.roots.Reverse()) {
            var found = root.name == name ? root.transform : Utils.FindDeepChild(root.transform, name);
            if (found != null && found.gameObject.activeInHierarchy) {
                return found.gameObject;
            }
        }
        return null;
    }

    public static bool Click(string name) {
        var button = Find(name)?.GetComponent<Button>();
        if (button == null) {
            return false;
        }
        if (button.interactable) {
            button.onClick.Invoke();
        }
        return true;
    }

    public static bool Tab(string name) {
        var tab = Find(name)?.GetComponent<Toggle>();
        if (tab == null) {
            return false;
        }
        tab.isOn = true;
        return true;
    }

    public static string Show(bool withScene = true) {
        var lines = new List<string>();
        foreach (var root in Engine.roots.Where(root => withScene || root.name != "Scene")) {
            Describe(root.transform, "", lines);
        }
        return string.Join("\n", lines);
    }

    static void Describe(Transform node, string path, List<string> lines) {
        if (!node.gameObject.activeSelf) {
            return;
        }
        path += node.gameObject.name;
        var text = node.GetComponent<Text>();
        if (text != null) {
            lines.Add(path + ": " + text.text + (text.color.Equals(Color.red) ? " (red)" : ""));
        }
        var image = node.GetComponent<Image>();
        if (image != null) {
            lines.Add(path + ": [" + (image.sprite == null ? "image" : image.sprite.name) + "]");
        }
        var button = node.GetComponent<Button>();
        if (button != null && !button.interactable) {
            lines.Add(path + ": not interactable");
        }
        var tesla = node.GetComponent<TeslaInShop>();
        if (tesla != null) {
            lines.Add(path + ": glow " + tesla.materialTesla.GetFloat("_GlowStrength").ToString("F2") + ", " + tesla.materialTesla.GetColor("_GlowColor"));
        }
        for (int i = 0; i < node.childCount; i++) {
            Describe(node.GetChild(i), path + "/", lines);
        }
    }
}
