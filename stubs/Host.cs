// Stand-in for the Unity engine, written from what the game's scripts call: the frame loop, scenes,
// input, time and the console. Host is the door through which the example and the tests do Unity's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
    public static class Host
    {
        public static float FrameStep = 1f / 60f;
        static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        public static string SceneName { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static List<string> Log { get; } = new List<string>();
        public static List<Exception> Errors { get; } = new List<Exception>();

        public static void RegisterScene(string name, Action build) => Scenes[name] = build;
        internal static bool HasScene(string name) => Scenes.ContainsKey(name);

        public static void LoadScene(string name)
        {
            // This stub also switches the thread culture to invariant on every load, which Unity's
            // scene loading does not do.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            World.Unload();
            SceneName = name;
            World.building = true;
            try { Scenes[name](); }
            finally { World.building = false; }
            foreach (var g in World.Objects().ToList()) World.Activated(g);
        }

        public static void Reset()
        {
            World.Unload(true);
            Input.Clear();
            Time.timeScale = 1f;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            QuitRequested = false;
            Log.Clear();
            Errors.Clear();
            SceneName = null;
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n && !QuitRequested; i++) Frame();
        }

        public static void Frame() => World.Frame();

        public static void MakePrefab(GameObject root)
        {
            root.isAsset = true;
            foreach (Transform child in root.transform.children) MakePrefab(child.gameObject);
        }

        public static void Press(KeyCode key) => Input.pressOnce.Add(key);
        public static void Hold(KeyCode key, bool held) { if (held) Input.held.Add(key); else Input.held.Remove(key); }
        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;
        public static Vector3 MousePosition { get => Input.mousePosition; set => Input.mousePosition = value; }
        public static void PressMouse(int button) => Press(KeyCode.Mouse0 + button);

        /// The serialized (inspector) form of a UnityEvent listener: copied and remapped by Instantiate.
        public static void Wire(UnityEventBase e, Object target, string method) => e.persistent.Add(new PersistentCall { target = target, method = method });

        public static GameObject Find(string name) => World.Objects().FirstOrDefault(g => g.name == name);
        public static IEnumerable<T> All<T>() where T : Component =>
            World.Objects().SelectMany(g => g.components).OfType<T>().Where(c => !c.destroyed).ToList();

        public static void Click(string name) => Click(Find(name));
        /// UI events (click, typing, a slider value, the pointer) reach only objects active in the hierarchy, as in Unity.
        public static void Click(GameObject target)
        {
            if (!target.activeInHierarchy) return;
            target.GetComponent<Button>()?.onClick.Invoke();
            var toggle = target.GetComponent<Toggle>();
            if (toggle != null) toggle.isOn = !toggle.isOn;
            target.GetComponent<EventTrigger>()?.Execute(EventTriggerType.PointerClick);
        }

        public static void PointerEnter(GameObject target) { if (target.activeInHierarchy) target.GetComponent<EventTrigger>()?.Execute(EventTriggerType.PointerEnter); }
        public static void PointerExit(GameObject target) { if (target.activeInHierarchy) target.GetComponent<EventTrigger>()?.Execute(EventTriggerType.PointerExit); }

        public static void Type(GameObject field, string text)
        {
            if (!field.activeInHierarchy) return;
            var input = field.GetComponent<InputField>();
            input.text = text;
            input.onEndEdit.Invoke(text);
        }

        public static void SetSlider(GameObject slider, float value) { if (slider.activeInHierarchy) slider.GetComponent<Slider>().value = value; }

        internal static void Print(string line)
        {
            Log.Add(line);
            Console.WriteLine(line);
        }
    }

    /// Finds message methods (Awake, Update, OnTriggerEnter2D...) by name, once per type, and calls them as Unity does.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> Cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (Cache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return Cache[(type, name)] = m;
        }

        internal static void Send(MonoBehaviour target, string name, object arg = null)
        {
            var m = Find(target.GetType(), name);
            if (m == null) return;
            Guard(() => m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }));
        }

        /// A physics or mouse message to every behaviour of an object.
        internal static void Send(GameObject target, string name, object arg)
        {
            foreach (var c in target.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && target.activeInHierarchy) Send(mb, name, arg);
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Host.Errors.Add(e);
                Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace?.Split('\n').FirstOrDefault());
            }
        }
    }

    /// The scene's objects, lifecycle and frame loop.
    internal static class World
    {
        internal static bool building;
        static int nextId;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, List<GameObject>> byTag = new Dictionary<string, List<GameObject>>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static string sceneToLoad;

        internal static IEnumerable<GameObject> Objects() => objects.Where(g => !g.isAsset && !g.destroyed);
        internal static IEnumerable<GameObject> Tagged(string tag) =>
            byTag.TryGetValue(tag, out var list) ? list.Where(g => !g.isAsset && !g.destroyed) : Enumerable.Empty<GameObject>();
        internal static IEnumerable<T> Live<T>() where T : Component =>
            components.OfType<T>().Where(c => !c.destroyed && !c.gameObject.isAsset && c.gameObject.activeInHierarchy);

        internal static void Add(GameObject g)
        {
            g.id = nextId++;
            objects.Add(g);
            Retag(g, null, g.tag);
        }

        internal static void Retag(GameObject g, string from, string to)
        {
            if (from != null && byTag.TryGetValue(from, out var old)) old.Remove(g);
            if (!byTag.TryGetValue(to, out var list)) byTag[to] = list = new List<GameObject>();
            int i = list.Count;
            while (i > 0 && list[i - 1].id > g.id) i--;
            list.Insert(i, g);
        }

        internal static void Added(Component c, bool wake = true)
        {
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (wake) Activated(c.gameObject);
            }
        }

        /// Awake, as Unity gives it, to every behaviour that is now active and has not had it.
        internal static void Activated(GameObject root)
        {
            if (building || root.isAsset || !root.activeInHierarchy) return;
            foreach (var c in root.components.ToArray())
                if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed)
                {
                    mb.awoken = true;
                    Messages.Send(mb, "Awake");
                }
            foreach (var child in root.transform.children.ToArray()) Activated(child.gameObject);
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        internal static void RequestScene(string name)
        {
            if (Host.HasScene(name)) sceneToLoad = name;
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
        }

        internal static void Unload(bool everything = false)
        {
            foreach (var g in objects.ToList())
                if (everything || !g.transform.root.gameObject.keep) Remove(g);
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
            toDestroy.Clear();
            sceneToLoad = null;
            Physics2D.Clear();
        }

        static void Remove(GameObject g)
        {
            if (g.destroyed) return;
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            foreach (var child in g.transform.children.ToArray()) Remove(child.gameObject);
            if (g.transform.parentT != null && !g.transform.parentT.destroyed) g.transform.parentT.children.Remove(g.transform);
            if (byTag.TryGetValue(g.tag, out var list)) list.Remove(g);
            g.transform.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more = false;
            Messages.Guard(() => more = co.routine.MoveNext());
            if (!more) { coroutines.Remove(co); return; }
            co.waitFor = co.routine.Current;
            if (!coroutines.Contains(co)) coroutines.Add(co);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                // Here every yield except WaitForEndOfFrame resumes after the next Update pass,
                // whatever value was yielded. Unity honours each yield instruction, such as
                // WaitForSeconds or a nested coroutine.
                if (endOfFrame == co.waitFor is WaitForEndOfFrame) Step(co);
            }
        }

        static bool Alive(MonoBehaviour b) => !b.destroyed && !b.gameObject.isAsset && b.gameObject.activeInHierarchy;

        internal static void Frame()
        {
            Input.BeginFrame();
            // Each frame here advances a fixed 1/60 s times timeScale. Unity measures real frame
            // time.
            Time.deltaTime = Host.FrameStep * Time.timeScale;
            StartPending();
            Physics2D.MouseOver();   // as Unity's input events (OnMouseXXX): before Update, for this frame's mouse
            foreach (var b in behaviours.Where(b => b.started).ToList()) if (Alive(b)) Messages.Send(b, "Update");
            ResumeCoroutines(false);
            foreach (var b in behaviours.Where(b => b.started).ToList()) if (Alive(b)) Messages.Send(b, "LateUpdate");
            StartPending();   // as in Unity, what Update instantiated starts before it meets the physics step
            Physics.Step(Time.deltaTime);
            Physics2D.Step(Time.deltaTime);
            ResumeCoroutines(true);
            foreach (var obj in toDestroy.ToList())
            {
                if (obj is GameObject g) Remove(g);
                else if (obj is Component c && !c.destroyed) { c.destroyed = true; c.gameObject.components.Remove(c); }
            }
            toDestroy.Clear();
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            components.RemoveAll(c => c.destroyed);
            if (sceneToLoad != null) Host.LoadScene(sceneToLoad);
        }

        static void StartPending()
        {
            for (var pending = Starters(); pending.Count > 0; pending = Starters())
                foreach (var b in pending)
                    if (!b.started && Alive(b)) { b.started = true; Messages.Send(b, "Start"); }
        }

        static List<MonoBehaviour> Starters() => behaviours.Where(b => !b.started && b.awoken && Alive(b)).ToList();
    }
}

namespace UnityEngine
{
    public enum KeyCode
    {
        /// <summary>
        /// Only these keys exist in this stub, and their numeric values differ from Unity's
        /// KeyCode. Mouse1 still follows Mouse0, so Mouse0 + button works.
        /// </summary>
        A, D, E, F, G, I, M, O, Q, R, V, X, Z, Space, Escape, LeftArrow, RightArrow, Alpha1, Alpha2, Alpha4,
        Keypad2, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, Mouse0, Mouse1
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressOnce = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        internal static void BeginFrame()
        {
            before = now;
            now = new HashSet<KeyCode>(held);
            now.UnionWith(pressOnce);
            pressOnce.Clear();
        }

        internal static void Clear()
        {
            held.Clear(); pressOnce.Clear(); axes.Clear(); now.Clear(); before.Clear();
            mousePosition = Vector3.zero;
        }

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKey(KeyCode key) => now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !now.Contains(key) && before.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        /// <summary>
        /// An axis name that was never set gives 0 here. Unity throws for an axis not defined in
        /// the input settings. The set value is also returned unsmoothed.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) => StandIn.Host.Print(message?.ToString());
        public static void LogError(object message) => StandIn.Host.Print("Error: " + message);
        /// <summary>
        /// These draw nothing here. Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed here at 1920 by 1080. Unity reports the real window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Application
    {
        /// <summary>
        /// Here Quit only sets a flag, which Host.Frames checks before each frame. Unity closes the
        /// player.
        /// </summary>
        public static void Quit() => StandIn.Host.QuitRequested = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => StandIn.World.RequestScene(sceneName);
    }
}

namespace UnityEngine.Rendering
{
    /// The scripts name this namespace in a using line only.
    internal static class RenderingNamespace { }
}
