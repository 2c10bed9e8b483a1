// Stand-in for the Unity engine's player loop, and the host side that a real engine would hold:
// the build list of scenes, prefabs, input, running frames and resetting to new (class Engine).
// Also Time, Input, Debug, Application, PlayerPrefs (kept in a file) and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> assets = new List<GameObject>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int depth, activeScene = -1;
        static int? pendingScene;
        static bool building, buildingAsset;

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double next;
            public float rate;
        }

        // Set by Application.Quit: Run stops.
        public static bool HasQuit { get; internal set; }

        // ---- host side ----
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        // An asset outside every scene, never awake, that Instantiate clones.
        public static GameObject Prefab(string path, Action<GameObject> build)
        {
            buildingAsset = true;
            try
            {
                var go = new GameObject(path.Split('/').Last());
                build(go);
                return prefabs[path] = go;
            }
            finally { buildingAsset = false; }
        }

        public static void Press(KeyCode key) { held.Add(key); down.Add(key); }
        public static void Release(KeyCode key) => held.Remove(key);

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0 && !HasQuit; i--)
                Frame();
        }

        // Everything new again, but PlayerPrefs, which are read back from their file.
        public static void Reset()
        {
            foreach (var o in objects.Concat(assets))
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear(); assets.Clear(); prefabs.Clear(); destroyQueue.Clear();
            coroutines.Clear(); invokes.Clear(); scenes.Clear(); held.Clear(); down.Clear();
            activeScene = -1; pendingScene = null; HasQuit = false;
            Time.now = 0; Time.frameCount = 0;
            Input.mousePosition = Vector3.zero;
            PlayerPrefs.Reload();
            SceneManager.Clear();
        }

        // ---- the frame ----
        static void Frame()
        {
            Time.frameCount++;
            Time.now += Time.deltaTime;
            SyncAll();
            depth++;
            try
            {
                foreach (var b in Behaviours())
                    if (b.isOn && !b.started) { b.started = true; Send(b, "Start"); }
                // FixedUpdate and the 2D physics step run exactly once per frame here, while Unity
                // runs them zero or more times per frame depending on the elapsed time.
                Message("FixedUpdate");
                foreach (var body in Components<Rigidbody2D>().ToList())
                    body.Step(Time.fixedDeltaTime);
                Message("Update");
                foreach (var co in coroutines.ToList())
                    if (coroutines.Contains(co) && co.resumeFrame <= Time.frameCount && Time.now >= co.resumeTime - 1e-6)
                        Step(co);
                foreach (var inv in invokes.ToList())
                {
                    if (!invokes.Contains(inv) || Time.now < inv.next - 1e-6) continue;
                    if (inv.rate > 0) inv.next += inv.rate; else invokes.Remove(inv);
                    Send(inv.owner, inv.method);
                }
                Message("LateUpdate");
                while (destroyQueue.Count > 0)
                {
                    var queue = destroyQueue.ToList();
                    destroyQueue.Clear();
                    queue.ForEach(DestroyNow);
                }
            }
            finally { depth--; }
            down.Clear();
            if (pendingScene is int scene)
            {
                pendingScene = null;
                LoadNow(scene);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList());

        static void Message(string name)
        {
            foreach (var b in Behaviours())
                if (b.isOn) Send(b, name);
        }

        internal static IEnumerable<T> Components<T>() =>
            objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());

        // A script's own instance method of that name, private ones too, as Unity finds messages.
        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (!methods.TryGetValue((type, name, args), out var m))
            {
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
                methods[(type, name, args)] = m;
            }
            return m;
        }

        // Calls a message; what a script throws is logged and the frame goes on.
        internal static void Send(MonoBehaviour b, string name, object arg = null)
        {
            var m = (arg == null ? null : Method(b.GetType(), name, 1)) ?? Method(b.GetType(), name, 0);
            if (m != null) Call(() => m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null));
        }

        internal static void Call(Action action)
        {
            depth++;
            try { action(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
            finally { depth--; }
        }

        internal static void Step(Coroutine co)
        {
            bool more = false;
            Call(() => more = co.routine.MoveNext());
            if (!more) { coroutines.Remove(co); return; }
            co.resumeFrame = Time.frameCount + 1;
            // Only WaitForSeconds delays a coroutine here. Any other yielded value, including
            // WaitForEndOfFrame or a nested coroutine, resumes it next frame, while Unity resumes
            // WaitForEndOfFrame at the end of the same frame and waits for a yielded coroutine to
            // finish.
            co.resumeTime = co.routine.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
        }

        // A library's own hidden object, which lives through scene loads.
        internal static T Hidden<T>(string name) where T : MonoBehaviour
        {
            var go = new GameObject(name) { keep = true };
            return go.AddComponent<T>();
        }

        // ---- lifecycle ----
        internal static void Register(GameObject go) => (buildingAsset ? assets : objects).Add(go);

        static IEnumerable<GameObject> Subtree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Subtree(c.gameObject)));

        // Brings each script's Awake/OnEnable/OnDisable up to date. What the host does outside a
        // frame, or a scene's build, waits for the next frame or the end of the build.
        internal static void Sync(GameObject go)
        {
            // Unity calls Awake and OnEnable inside AddComponent or Instantiate when the object is
            // active. Here, outside a frame, they wait for the next SyncAll.
            if (depth == 0 || building || assets.Contains(go.transform.root.gameObject)) return;
            foreach (var b in Subtree(go).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (b.destroyed) continue;
                bool active = b.gameObject.activeInHierarchy;
                if (active && !b.awoken) { b.awoken = true; Send(b, "Awake"); }
                if (!active) coroutines.RemoveAll(c => c.owner == b);
                bool on = active && b.enabled && b.awoken;
                if (on != b.isOn) { b.isOn = on; Send(b, on ? "OnEnable" : "OnDisable"); }
            }
        }

        // Before the host's own call into a script, as a frame would.
        internal static void Flush()
        {
            if (depth == 0 && !building) SyncAll();
        }

        internal static void SyncAll()
        {
            depth++;
            try { objects.Where(o => o.transform.parent == null).ToList().ForEach(Sync); }
            finally { depth--; }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            var all = o is GameObject go ? Subtree(go).ToList() : new List<GameObject>();
            var scripts = o is MonoBehaviour mb ? new List<MonoBehaviour> { mb } : all.SelectMany(x => x.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in scripts.Where(b => b.isOn)) { b.isOn = false; Send(b, "OnDisable"); }
            foreach (var b in scripts.Where(b => b.awoken)) Send(b, "OnDestroy");
            o.destroyed = true;
            if (o is Component c) c.gameObject.components.Remove(c);
            else ((GameObject)o).transform.Attach(null);
            foreach (var x in all)
            {
                x.destroyed = true;
                x.components.ForEach(k => k.destroyed = true);
                objects.Remove(x);
            }
            coroutines.RemoveAll(k => k.owner.destroyed);
            invokes.RemoveAll(k => k.owner.destroyed);
        }

        // Instantiate: copies the object, its children and its components' fields, then points
        // references into the original's hierarchy at the copy's.
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var root = Copy(original, parent, map);
            root.name = original.name + "(Clone)";
            // References are remapped in fields of every access level, serialized or not, while
            // Unity's Instantiate carries over only serialized fields.
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(c);
                        if (v is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
                        else if (v is IList list && list.Cast<object>().Any(e => e is Object x && map.ContainsKey(x)))
                        {
                            var copy = v is Array a ? (IList)a.Clone() : (IList)Activator.CreateInstance(v.GetType(), v);
                            for (int i = 0; i < copy.Count; i++)
                                if (copy[i] is Object e && map.TryGetValue(e, out var m)) copy[i] = m;
                            f.SetValue(c, copy);
                        }
                    }
            return root;
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            { tag = src.tag, layer = src.layer, activeSelf = src.activeSelf };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.Attach(parent);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components.Skip(1))
            {
                var copy = (Component)c.Copy();
                copy.gameObject = go;
                if (copy is MonoBehaviour b) b.awoken = b.isOn = b.started = false;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children.ToList())
                Copy(child.gameObject, go.transform, map);
            return go;
        }

        // ---- scenes ----
        internal static Scene Scene() => activeScene < 0 ? default
            : new Scene { name = scenes[activeScene].name, buildIndex = activeScene };

        internal static void LoadScene(int index, string label)
        {
            if (index < 0 || index >= scenes.Count)
                Debug.LogError($"Scene '{label}' couldn't be loaded because it has not been added to the build settings");
            else if (depth > 0) pendingScene = index;
            else LoadNow(index);
        }
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        // The old scene's objects go, DontDestroyOnLoad ones stay, the new scene is built, then sceneLoaded.
        static void LoadNow(int index)
        {
            foreach (var o in objects.Where(o => o.transform.parent == null && !o.keep).ToList())
                DestroyNow(o);
            activeScene = index;
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            SyncAll();
            SceneManager.Loaded(Scene());
        }
    }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        /// <summary>
        /// Every frame is exactly 0.02 s here, and so is the fixed step, while Unity's deltaTime is
        /// the measured time of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Only five key codes exist here, while Unity's KeyCode covers every key.
    /// </summary>
    public enum KeyCode { Return = 13, Space = 32, RightArrow = 275, Mouse0 = 323, Mouse1 = 324 }

    public static class Input
    {
        // Settable: the host moves the mouse.
        public static Vector3 mousePosition { get; set; }
        public static bool GetKey(KeyCode key) => Engine.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
        /// <summary>
        /// Draws nothing here, while Unity shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Application
    {
        public static void Quit() => Engine.HasQuit = true;
    }

    // Kept in PlayerPrefs.txt in the working folder, so a save outlives the run.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> prefs;
        static Dictionary<string, string> Prefs => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        static void Set(string key, string value)
        {
            Prefs[key] = value;
            File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t" + p.Value));
        }
        public static void SetInt(string key, int value) => Set(key, "i" + value);
        public static void SetString(string key, string value) => Set(key, "s" + value);
        public static int GetInt(string key, int defaultValue = 0) =>
            Prefs.TryGetValue(key, out var v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Prefs.TryGetValue(key, out var v) && v[0] == 's' ? v.Substring(1) : defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteAll()
        {
            Prefs.Clear();
            File.Delete(file);
        }
        internal static void Reload() => prefs = null;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => Engine.Scene();
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex, sceneBuildIndex.ToString());
        public static void LoadScene(string sceneName) => Engine.LoadScene(Engine.SceneIndex(sceneName), sceneName);
        /// <summary>
        /// Loads at once like LoadScene and returns nothing, while Unity's LoadSceneAsync returns
        /// an AsyncOperation and finishes loading over later frames.
        /// </summary>
        public static void LoadSceneAsync(string sceneName) => LoadScene(sceneName);

        internal static void Loaded(Scene scene)
        {
            foreach (var handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
                Engine.Call(() => ((Action<Scene, LoadSceneMode>)handler)(scene, LoadSceneMode.Single));
        }
        internal static void Clear() => sceneLoaded = null;
    }
}
