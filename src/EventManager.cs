using System;
using System.Collections.Generic;

public static class EventManager {
    static Dictionary<string, List<Action<object>>> listeners = new Dictionary<string, List<Action<object>>>();

    public static void registerIfNotRegister(string eventName, Action<object> listener) {
        if (!listeners.ContainsKey(eventName)) {
            listeners[eventName] = new List<Action<object>>();
        }
        if (!listeners[eventName].Contains(listener)) {
            listeners[eventName].Add(listener);
        }
    }

    public static void removeListener(string eventName, Action<object> listener) {
        if (listeners.ContainsKey(eventName)) {
            listeners[eventName].Remove(listener);
        }
    }

    public static void fire(string eventName, object data = null) {
        if (listeners.ContainsKey(eventName)) {
            foreach (var listener in listeners[eventName].ToArray()) {
                listener(data);
            }
        }
    }
}
