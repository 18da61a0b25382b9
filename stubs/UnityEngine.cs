// Stand-in for the Unity engine: the members that the game and the example call, with Unity's lifecycle.
// Engine.RunFrames is the stand-in's own call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;


#pragma warning disable 660, 661
namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;

        static bool Dead(Object target) { return (object)target == null || target.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>
        /// Destroys immediately and casts to GameObject, so passing a component throws. Unity
        /// defers destruction to the end of the frame and can remove a single component.
        /// </summary>
        public static void Destroy(Object target) {
            var gameObject = (GameObject)target;
            foreach (var child in gameObject.transform.children.ToArray()) {
                Destroy(child.gameObject);
            }
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => b.awoken)) {
                if (gameObject.activeInHierarchy) {
                    behaviour.Send("OnDisable");
                }
                behaviour.Send("OnDestroy");
            }
            gameObject.transform.SetParent(null);
            gameObject.components.ForEach(component => component.destroyed = true);
            gameObject.destroyed = true;
            Engine.objects.Remove(gameObject);
        }
    }

    public class GameObject : Object {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject(string name) {
            this.name = name;
            components.Add(transform = new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) {
            activeSelf = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Reparenting here wakes nothing, whereas Unity runs Awake when an object becomes active
        /// in the hierarchy this way.
        /// </summary>
        public void SetParent(Transform newParent) {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component {
        internal bool awoken, started;
        internal List<IEnumerator> coroutines = new List<IEnumerator>();

        internal object Send(string message) {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return method?.Invoke(this, null);
        }

        public void StartCoroutine(string methodName) { StartCoroutine((IEnumerator)Send(methodName)); }

        /// <summary>
        /// Every yield waits exactly one frame, whatever value is yielded, unlike Unity's timed
        /// yields.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) {
            if (routine.MoveNext()) {
                coroutines.Add(routine);
            }
        }
    }

    public static class Engine {
        internal static List<GameObject> objects = new List<GameObject>();
        public static GameObject[] roots { get { return objects.Where(o => o.transform.parent == null).ToArray(); } }

        internal static void Wake(GameObject gameObject) {
            if (!gameObject.activeInHierarchy) {
                return;
            }
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToArray()) {
                behaviour.awoken = true;
                behaviour.Send("Awake");
            }
            gameObject.transform.children.ToList().ForEach(child => Wake(child.gameObject));
        }

        public static void RunFrames(int count) {
            for (int frame = 0; frame < count; frame++) {
                var behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
                // Coroutines resume before Start and Update, while Unity resumes yield-null
                // coroutines after all Update calls.
                foreach (var behaviour in behaviours) {
                    behaviour.coroutines.RemoveAll(routine => !behaviour.destroyed && !routine.MoveNext());
                }
                foreach (var behaviour in behaviours.Where(b => !b.destroyed && !b.started)) {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
                foreach (var behaviour in behaviours.Where(b => !b.destroyed)) {
                    behaviour.Send("Update");
                }
            }
        }
    }

    public static class Time {
        /// <summary>
        /// Fixed at 1/30 s, whereas Unity measures the real length of the last frame.
        /// </summary>
        public static float deltaTime = 1f / 30;
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application {
        public static string persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "StoreScene");
        /// <summary>
        /// A settable field that says reachable; Unity's is a read-only property that reflects the
        /// device.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class Debug {
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public class Sprite : Object { }

    public class TextAsset : Object {
        public string text;
    }

    public static class Resources {
        public static T Load<T>(string path) where T : Object {
            // Reads .png or .json files from a Resources folder beside the program; a Sprite here
            // holds no image data.
            string file = new[] { ".png", ".json" }.Select(type => AppContext.BaseDirectory + "Resources/" + path + type).FirstOrDefault(File.Exists);
            if (file == null) {
                return null;
            }
            Object asset = typeof(T) == typeof(TextAsset) ? new TextAsset { text = File.ReadAllText(file) } : new Sprite();
            asset.name = Path.GetFileName(path);
            return (T)asset;
        }
    }

    public static class JsonUtility {
        /// <summary>
        /// Enums are read and written by name, whereas Unity's JsonUtility uses their integer
        /// values.
        /// </summary>
        static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public class WWW : IDisposable {
        Task<string> request;
        public WWW(string url) { request = new HttpClient().GetStringAsync(url); }
        public string text { get { return request.Result; } }
        public void Dispose() { }
    }

    /// <summary>
    /// Has no alpha channel, unlike Unity's Color.
    /// </summary>
    public struct Color {
        public float r, g, b;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }
        public static Color red { get { return new Color(1f, 0f, 0f); } }

        public static Color Lerp(Color from, Color to, float t) {
            t = Math.Clamp(t, 0f, 1f);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t);
        }
    }

    public class Material : Object {
        Dictionary<string, object> properties = new Dictionary<string, object>();
        public void SetFloat(string property, float value) { properties[property] = value; }
        public void SetColor(string property, Color value) { properties[property] = value; }
        public float GetFloat(string property) { return (float)properties[property]; }
        public Color GetColor(string property) { return (Color)properties[property]; }
    }

    public class UnityEvent<T> {
        List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T value) { listeners.ToList().ForEach(call => call(value)); }
    }

    public class UnityEvent : UnityEvent<object> {
        public void AddListener(Action call) { AddListener(value => call()); }
        public void Invoke() { Invoke(null); }
    }
}

namespace UnityEngine.UI {
    public class Text : MonoBehaviour {
        public string text = "";
        public Color color;
    }

    public class Image : MonoBehaviour {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }

    public class ToggleGroup : MonoBehaviour { }

    public class Toggle : MonoBehaviour {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public ToggleGroup group;
        bool on;

        public bool isOn {
            get { return on; }
            set {
                if (on != value) {
                    on = value;
                    var others = Engine.objects.SelectMany(o => o.components).OfType<Toggle>().Where(t => value && group != null && t.group == group && t != this);
                    others.ToList().ForEach(other => other.isOn = false);
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
