/*
 * Small helpers for finding children by name, formatting numbers, checking installed apps and
 * network state, naming sprites, loading resources, and running an action one frame later.
 */
using System;
using System.Collections;
using UnityEngine;

public static class Utils {
    /// <summary>
    /// Depth-first: a match deep under the first child wins over a later sibling. The parent itself
    /// and each node's active state are never checked.
    /// </summary>
    public static Transform FindDeepChild(Transform parent, string name) {
        for (int i = 0; i < parent.childCount; i++) {
            Transform child = parent.GetChild(i);
            Transform found = child.gameObject.name == name ? child : FindDeepChild(child, name);
            if (found != null) {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// For example, 1234567 becomes "1,234,567" and 0 becomes "0"; the separator follows the
    /// current culture.
    /// </summary>
    public static string ToCommaSeperate(long value) { return value.ToString("#,0"); }
    public static bool CheckForBundleID(string bundleId) { return InstalledApps.Contains(bundleId); }
    public static bool IsInternetReachable() { return Application.internetReachability != NetworkReachability.NotReachable; }
}

public static class Mapping {
    /// <summary>
    /// For example, Item.Grenade maps to "grenade".
    /// </summary>
    public static string GetItemSpriteName(Constants.Item item) { return item.ToString().ToLower(); }
}

public class ResourceLoader {
    static ResourceLoader ins;
    public static ResourceLoader Ins { get { return ins ?? (ins = new ResourceLoader()); } }

    public T Load<T>(string path, bool keepLoaded = false) where T : UnityEngine.Object { return Resources.Load<T>(path); }
}

public class Invoker : MonoBehaviour {
    static Invoker ins;

    public static void invokeLaterFrame(Action action) {
        // The host object is created on first use and shared by every later call.
        if (ins == null) {
            ins = new GameObject("~Invoker").AddComponent<Invoker>();
        }
        ins.StartCoroutine(InvokeLater(action));
    }

    static IEnumerator InvokeLater(Action action) {
        // Waits one frame so the action runs after the current frame's work.
        yield return null;
        action();
    }
}
