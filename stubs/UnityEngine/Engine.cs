// Stand-in for the Unity player loop: it builds scenes through the start's scene builder, wakes
// scripts, runs frames (FixedUpdate, Update, coroutines, invokes, animations), touches, triggers,
// destroys objects and loads levels. It knows nothing of any game.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Where printed events go; the start prints them with the game time.</summary>
        public static Action<string, string> Output = (kind, text) => Console.WriteLine(kind + ": " + text);
        /// <summary>Builds the named scene's objects; the start registers it.</summary>
        public static Action<string> SceneBuilder;
        /// <summary>The scenes in build order, for loadedLevel and LoadLevel(index).</summary>
        public static string[] BuildOrder = new string[0];
        public static bool QuitRequested { get; private set; }
        /// <summary>True while the start builds a scene (values set then are not news to print).</summary>
        public static bool Building => building;
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static bool building;
        static string levelToLoad;
        static float fixedClock;
        static GameObject mouseDownOn, mouseOver;

        class InvokeEntry { public MonoBehaviour owner; public string method; public float time, repeat; }

        internal static void Print(string kind, string text) => Output(kind, text);

        internal static void Register(GameObject g) => objects.Add(g);
        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed).ToList();
        public static string SceneName(int index) => index >= 0 && index < BuildOrder.Length ? BuildOrder[index] : "";

        /// <summary>Marks an object (and what is under it) as a prefab: kept out of the scene, woken only in its clones.</summary>
        public static GameObject MakePrefab(GameObject g) { g.isPrefab = true; return g; }

        /// <summary>Runs a script's code as Unity does: an exception is printed and the frame goes on.</summary>
        internal static object Guard(Func<object> call)
        {
            try { return call(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Print("error", e.GetType().Name + ": " + e.Message + " " + FirstGameFrame(e));
                return null;
            }
        }
        static string FirstGameFrame(Exception e) =>
            (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("at ") && !l.Contains("UnityEngine.") && !l.Contains("System.")) ?? "";

        // ---- scenes ----

        internal static void RequestLoad(string name) => levelToLoad = name;
        /// <summary>
        /// This only sets the flag that makes Run stop. Unlike Unity's Application.Quit, it sends
        /// no OnApplicationQuit and writes no saved values; QuitApplication does those.
        /// </summary>
        internal static void Quit() => QuitRequested = true;

        /// <summary>A new run of the player: no objects, time at 0, input released, the saved values read again.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList()) g.destroyed = true;
            objects.Clear(); pendingStart.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); touching.Clear();
            mouseDownOn = mouseOver = null;
            levelToLoad = null;
            QuitRequested = false;
            fixedClock = 0;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = Time.levelLoadTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Input.Clear();
            // Every new run reseeds Random with the same value, so runs repeat. Unity seeds its
            // generator differently on each launch.
            Random.InitState(12345);
            PlayerPrefs.Reload();
            Cloud.Analytics.UnityAnalytics.Sent.Clear();
            Cloud.Analytics.UnityAnalytics.ProjectId = null;
            global::UniRate.Forget();
            global::Localization.Forget();
        }

        /// <summary>Unloads every object and builds the named scene, then wakes its scripts.</summary>
        public static void LoadScene(string name)
        {
            if (!BuildOrder.Contains(name))
            {
                Print("error", "Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var g in objects.ToList()) Kill(g);
            objects.Clear(); pendingStart.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); touching.Clear();
            mouseDownOn = mouseOver = null;
            Application.loadedLevelName = name;
            Application.loadedLevel = Array.IndexOf(BuildOrder, name);
            Time.levelLoadTime = Time.time;
            Print("scene", name);
            building = true;
            try { SceneBuilder(name); }
            finally { building = false; }
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) Activate(g);
        }

        /// <summary>The app closes as on a phone: it is paused (OnApplicationPause), then quits (OnApplicationQuit); the saved values are written.</summary>
        public static void QuitApplication()
        {
            PauseApplication(true);
            foreach (var m in Scripts()) Messages.Call(m, "OnApplicationQuit", null, false);
            PlayerPrefs.Save();
        }

        /// <summary>Sends OnApplicationPause(paused) to every script, as when the app goes to the background.</summary>
        public static void PauseApplication(bool paused)
        {
            foreach (var m in Scripts()) Messages.Call(m, "OnApplicationPause", paused, false);
        }

        static List<MonoBehaviour> Scripts() =>
            Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => !m.destroyed).ToList();

        // ---- waking and sleeping ----

        internal static void Awaken(Component c)
        {
            if (building || !(c is MonoBehaviour m) || m.awoken) return;
            m.awoken = true;
            Messages.Call(m, "Awake", null, false);
            if (m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Messages.Call(m, "OnEnable", null, false);
            if (!m.started) pendingStart.Add(m);
        }

        internal static void Activate(GameObject root)
        {
            if (building) return;
            foreach (var t in root.transform.SelfAndDescendants())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (var c in t.gameObject.components.ToList())
                {
                    if (!(c is MonoBehaviour m)) continue;
                    if (!m.awoken) Awaken(m);
                    else if (m.enabled) Messages.Call(m, "OnEnable", null, false);
                }
            }
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (var t in root.transform.SelfAndDescendants())
                foreach (var m in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (m.awoken && m.enabled) Messages.Call(m, "OnDisable", null, false);
                    coroutines.RemoveAll(c => c.owner == m);
                }
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = name };
            if (!owner.gameObject.activeInHierarchy)
            {
                Print("error", "Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more = (bool)(Guard(() => c.routine.MoveNext()) ?? false);
            if (!more) { c.done = true; coroutines.Remove(c); return; }
            object y = c.routine.Current;
            // WaitForSeconds needs both the time to pass and a later frame. A yielded Coroutine
            // waits until that one is done. Anything else, null included, waits for the next
            // frame. So Unity's own yield instructions, such as WaitForEndOfFrame or
            // WaitForFixedUpdate, resume on the next frame here rather than at the points in the
            // frame where Unity resumes them.
            c.waitFor = y is WaitForSeconds w ? (object)(Time.time + w.seconds, Time.frameCount)
                : y is Coroutine inner ? inner : (object)Time.frameCount;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitFor)
            {
                case ValueTuple<float, int> t: return Time.time >= t.Item1 && Time.frameCount > t.Item2;
                case Coroutine inner: return inner.done;
                case int frame: return Time.frameCount > frame;
                default: return true;
            }
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || !coroutines.Contains(c)) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                if (Ready(c)) Step(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner && (name == null || c.methodName == name)).ToList())
            { c.done = true; coroutines.Remove(c); }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var i in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
                if (Messages.Find(i.owner.GetType(), i.method, null) == null)
                    Print("error", "Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Messages.Invoke(i.owner, i.method, null);
            }
        }

        // ---- destroying ----

        internal static void ScheduleDestroy(Object obj, float t) => doomed.Add((obj, Time.time + t));

        static void RunDestroys()
        {
            foreach (var d in doomed.Where(d => d.time <= Time.time).ToList())
            {
                doomed.Remove(d);
                if (d.obj.destroyed) continue;
                if (d.obj is GameObject g) { g.transform.parent?.children.Remove(g.transform); Kill(g); }
                else if (d.obj is Component c && !(c is Transform))
                {
                    if (c is MonoBehaviour m && m.awoken && m.enabled && c.gameObject.activeInHierarchy) Messages.Call(m, "OnDisable", null, false);
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    Forget(c);
                }
            }
            objects.RemoveAll(g => g.destroyed);
        }

        static void Kill(GameObject root)
        {
            foreach (var t in root.transform.SelfAndDescendants().Reverse().ToList())
            {
                var g = t.gameObject;
                bool active = g.activeInHierarchy;
                foreach (var c in g.components)
                {
                    if (c is MonoBehaviour m && m.awoken && !c.destroyed)
                    {
                        if (active && m.enabled) Messages.Call(m, "OnDisable", null, false);
                        Messages.Call(m, "OnDestroy", null, false);
                    }
                    c.destroyed = true;
                    Forget(c);
                }
                g.destroyed = true;
            }
        }

        static void Forget(Component c)
        {
            if (c is MonoBehaviour m)
            {
                coroutines.RemoveAll(x => x.owner == m);
                invokes.RemoveAll(x => x.owner == m);
                pendingStart.Remove(m);
            }
        }

        // ---- the frame ----

        /// <summary>Runs one frame of 1/60 s: input, FixedUpdate steps, Start, Update, coroutines, invokes, animations, destroys, level load.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            // Game time never comes from a clock here, unlike Unity: each frame adds exactly 1/60
            // s to realtimeSinceStartup, and 1/60 s times timeScale to time, so with timeScale 0
            // only realtimeSinceStartup moves.
            Time.realtimeSinceStartup += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            RunStarts();
            fixedClock += Time.deltaTime;
            while (fixedClock >= Time.fixedDeltaTime)
            {
                fixedClock -= Time.fixedDeltaTime;
                float dt = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Call("FixedUpdate");
                Time.deltaTime = dt;
                Triggers();
            }
            MouseEvents();
            RunStarts();
            Call("Update");
            RunCoroutines();
            RunInvokes();
            Call("LateUpdate");
            foreach (var a in Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<ITicking>()).ToList())
                if (((Component)a).gameObject.activeInHierarchy) a.Tick(Time.deltaTime); // not one made inactive this frame
            RunDestroys();
            if (levelToLoad != null)
            {
                string name = levelToLoad;
                levelToLoad = null;
                LoadScene(name);
            }
        }

        /// <summary>Runs frames for so many seconds of game time (real time while the game is paused).</summary>
        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n && !QuitRequested; i++) Frame();
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                var m = pendingStart.FirstOrDefault(s => s.enabled && s.gameObject.activeInHierarchy && !s.destroyed);
                if (m == null) break;
                pendingStart.Remove(m);
                m.started = true;
                Messages.Call(m, "Start", null, true);
            }
        }

        static void Call(string method)
        {
            foreach (var m in Scripts())
                if (m.started && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy && Has(m.GetType(), method))
                    Messages.Call(m, method, null, false);
        }

        static readonly Dictionary<(Type, string), bool> has = new Dictionary<(Type, string), bool>();
        static bool Has(Type t, string method)
        {
            if (!has.TryGetValue((t, method), out bool yes)) has[(t, method)] = yes = Messages.Find(t, method, null) != null;
            return yes;
        }

        static void SendToScripts(GameObject g, string method, object value)
        {
            if (g == null || !g.activeInHierarchy) return;
            foreach (var m in g.components.OfType<MonoBehaviour>().ToList())
                if (!m.destroyed && Has(m.GetType(), method)) Messages.Call(m, method, value, true);
        }

        /// <summary>OnMouseDown/Up/Exit to the collider under the pointer, as Unity picks with Camera.main.</summary>
        static void MouseEvents()
        {
            // Only OnMouseDown, OnMouseUp and OnMouseExit are sent here. OnMouseEnter,
            // OnMouseOver, OnMouseDrag and OnMouseUpAsButton, which Unity also sends, never are.
            Camera cam = Camera.main;
            GameObject over = null;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, cam.farClipPlane, ~(1 << 2)))
                over = hit.collider.gameObject;
            if (mouseOver != null && mouseOver != over) SendToScripts(mouseOver, "OnMouseExit", null);
            mouseOver = over;
            if (Input.GetMouseButtonDown(0) && over != null) { mouseDownOn = over; SendToScripts(over, "OnMouseDown", null); }
            if (Input.GetMouseButtonUp(0) && mouseDownOn != null)
            {
                var g = mouseDownOn;
                mouseDownOn = null;
                if (g) SendToScripts(g, "OnMouseUp", null);
            }
        }

        /// <summary>OnTriggerEnter when a trigger collider starts to overlap another collider.</summary>
        static void Triggers()
        {
            // Only OnTriggerEnter is sent, once per pair when the overlap begins. OnTriggerStay,
            // OnTriggerExit and collision messages never are. The pair also needs no Rigidbody,
            // whereas Unity sends trigger messages only when one of the two has one.
            var cols = Physics.Active().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    SendToScripts(a.gameObject, "OnTriggerEnter", b);
                    SendToScripts(b.gameObject, "OnTriggerEnter", a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }
    }

    /// <summary>A component that moves with time (animation, sound): advanced once a frame.</summary>
    internal interface ITicking { void Tick(float dt); }
}
