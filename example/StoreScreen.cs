/*
 * Builds the store screen's object tree under an inactive Scene root and fills each component
 * field, either by reflection or directly. It then activates the root, so every behaviour wakes
 * with its references already in place. Press and Show are the console's way in. Press finds an
 * active node by name, searching the newest roots first, and clicks or switches it. Show walks
 * every root and prints one line per text, image, disabled button or glow value. Build must run
 * once before either.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Unity's part: builds the store screen as the scene does, sets the inspector's fields, takes clicks and reads the screen.
public static class StoreScreen {
    /// <summary>
    /// At the engine's fixed frame time of 1/30 s, 60 frames give tweens and one-frame-later
    /// callbacks two seconds to finish before the screen is printed.
    /// </summary>
    public const int FramesPerStep = 60;

    static Transform Child(Transform parent, string name) {
        var child = new GameObject(name).transform;
        child.SetParent(parent);
        return child;
    }

    static T Add<T>(Transform parent, string name) where T : Component, new() {
        return Child(parent, name).gameObject.AddComponent<T>();
    }

    /// <summary>
    /// CText.SetText writes into the Text on the same object, so every label needs both components.
    /// </summary>
    static CText Label(Transform parent, string name) {
        return Add<Text>(parent, name).gameObject.AddComponent<CText>();
    }

    /// <summary>
    /// For example, Panel(store, "Cash", 6) builds Cash/CashContainer/Cash1..Cash6, each with Icon,
    /// Amount, Price and BonusBg/Bonus plus a Button, and returns Cash hidden.
    /// </summary>
    static Transform Panel(Transform store, string name, int packs) {
        var panel = Child(store, name);
        var container = Child(panel, name + "Container");
        for (int i = 1; i <= packs; i++) {
            var pack = Child(container, name + i);
            Add<Image>(pack, "Icon");
            Label(pack, "Amount");
            Label(pack, "Price");
            Label(Child(pack, "BonusBg"), "Bonus");
            pack.gameObject.AddComponent<Button>();
        }
        panel.gameObject.SetActive(false);
        return panel;
    }

    public static void Build() {
        var scene = new GameObject("Scene").transform;
        scene.gameObject.SetActive(false);
        var store = Add<StoreScene>(scene, "Store");
        var group = Add<ToggleGroup>(store.transform, "Tabs");
        foreach (string tab in new[] { "Boost", "Item", "Cash", "Gold" }) {
            var toggle = Add<Toggle>(group.transform, "Tab" + tab);
            toggle.group = group;
            // Sets the public fields tabBoost, tabItem, tabCash and tabGold; a missing field makes
            // GetField return null and this line throws.
            typeof(StoreScene).GetField("tab" + tab).SetValue(store, toggle);
        }
        // The Boost tab starts on, so the group's other toggles are switched off.
        store.tabBoost.isOn = true;
        store.boostTop = Child(store.transform, "BoostTop");
        store.playerBoostContainer = Child(store.boostTop, "PlayerBoostContainer");
        store.boostContent = Child(store.transform, "BoostContent");
        store.boostContainer = Child(store.boostContent, "BoostContainer");
        for (int i = 0; i < 6; i++) {
            var playerBoost = Child(store.playerBoostContainer, "PlayerBoost" + (i + 1));
            Label(playerBoost, "Amount");
            // Only the first four player-boost slots get an infinite-use icon.
            if (i < 4) {
                Add<Image>(playerBoost, "IconInf");
            }
            var boost = Child(store.boostContainer, "Boost" + (i + 1)).gameObject;
            Label(boost.transform, "Price");
            Label(boost.transform, "Amount");
            boost.AddComponent<StoreBoost>();
            // The for variable is shared by all iterations, so without this copy every listener
            // would see i == 6.
            int index = i;
            boost.AddComponent<Button>().onClick.AddListener(() => store.OnClickBoostBuy(index));
        }
        store.item = Panel(store.transform, "Item", 2);
        Label(store.item, "GrenadeAmount");
        Label(store.item, "MedKitAmount");
        store.cash = Panel(store.transform, "Cash", 6);
        store.gold = Panel(store.transform, "Gold", 5);

        var topMenu = Add<TopMenu>(scene, "TopMenu");
        // Each public field declared on TopMenu gets a child named after it with the first letter
        // raised, for example txtDollar becomes "TxtDollar". Button fields get a Button and all
        // others a label, so a field of any other type makes SetValue throw.
        foreach (var field in typeof(TopMenu).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
            string name = char.ToUpper(field.Name[0]) + field.Name.Substring(1);
            field.SetValue(topMenu, field.FieldType == typeof(Button) ? Add<Button>(topMenu.transform, name) : Label(topMenu.transform, name));
        }
        topMenu.txtDollar.SetText("0");
        topMenu.txtGold.SetText("0");

        var tesla = Add<TeslaInShop>(scene, "Tesla");
        tesla.glowColor = new Color(0.4f, 0.8f, 1f);
        tesla.containGlow = Child(tesla.transform, "Glow");
        // Show reads _GlowStrength from this material, which starts with no properties, so it must
        // be set before the first Show or GetFloat throws.
        tesla.materialTesla = new Material();

        var controller = Child(scene, "Controller").gameObject;
        // Assigned before activation so Controller.Awake already has the store when it registers
        // its events.
        controller.AddComponent<Controller>().storeScene = store;
        controller.AddComponent<TapjoyHandler>();
        scene.gameObject.SetActive(true);
    }

    /// <summary>
    /// Roots are checked newest first, so a dialog created later wins over a same-named node in the
    /// scene. Only the first depth-first match in each root counts; if it is inactive, the search
    /// moves on to the next root.
    /// </summary>
    public static GameObject Find(string name) {
        foreach (var root in Engine.roots.Reverse()) {
            var found = root.name == name ? root.transform : Utils.FindDeepChild(root.transform, name);
            if (found != null && found.gameObject.activeInHierarchy) {
                return found.gameObject;
            }
        }
        return null;
    }

    public static bool Press(string name) {
        var found = Find(name);
        var button = found?.GetComponent<Button>();
        var tab = found?.GetComponent<Toggle>();
        // A node that has both a Button and a Toggle gets both actions; a non-interactable button
        // is skipped but still counts as found.
        if (button != null && button.interactable) {
            button.onClick.Invoke();
        }
        if (tab != null) {
            tab.isOn = true;
        }
        // Clicking a dialog's button destroys the dialog during Invoke. UnityEngine.Object's ==
        // would then call it null and report an unknown name, so the raw reference is checked
        // instead.
        return (object)found != null;
    }

    public static string Show() {
        return string.Concat(Engine.roots.Select(root => Describe(root.transform, "")));
    }

    static string Describe(Transform node, string path) {
        // Skips an inactive node together with its whole subtree, which is why checking activeSelf
        // is enough.
        if (!node.gameObject.activeSelf) {
            return "";
        }
        // Paths are slash-joined from the root, for example
        // "Scene/Store/BoostContent/BoostContainer/Boost1/Price: 1,500".
        path += node.gameObject.name;
        var text = node.GetComponent<Text>();
        var button = node.GetComponent<Button>();
        var tesla = node.GetComponent<TeslaInShop>();
        string shown = (text != null ? path + ": " + text.text + (text.color.Equals(Color.red) ? " (red)\n" : "\n") : "")
            + (node.GetComponent<Image>() != null ? path + ": [shown]\n" : "")
            + (button != null && !button.interactable ? path + ": not interactable\n" : "")
            + (tesla != null ? path + ": glow " + tesla.materialTesla.GetFloat("_GlowStrength").ToString("F2") + "\n" : "");
        for (int i = 0; i < node.childCount; i++) {
            shown += Describe(node.GetChild(i), path + "/");
        }
        return shown;
    }
}
