/*
 * Maps event names to listener lists; listeners take a single object argument. Fire passes its
 * data to every listener registered under that name at the moment it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class EventManager {
    static Dictionary<string, List<Action<object>>> listeners = new Dictionary<string, List<Action<object>>>();

    /// <summary>
    /// Creates an empty list on first use, so even removing from or firing an unknown name leaves
    /// an entry behind.
    /// </summary>
    static List<Action<object>> ListenersOf(string eventName) {
        if (!listeners.ContainsKey(eventName)) {
            listeners[eventName] = new List<Action<object>>();
        }
        return listeners[eventName];
    }

    public static void registerIfNotRegister(string eventName, Action<object> listener) {
        if (!ListenersOf(eventName).Contains(listener)) {
            ListenersOf(eventName).Add(listener);
        }
    }

    public static void removeListener(string eventName, Action<object> listener) { ListenersOf(eventName).Remove(listener); }
    /// <summary>
    /// Iterates over a copy, so listeners may register or remove during a fire. An exception stops
    /// the listeners after it.
    /// </summary>
    public static void fire(string eventName, object data = null) { ListenersOf(eventName).ToList().ForEach(listener => listener(data)); }
}
