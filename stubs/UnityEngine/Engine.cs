// Stand-in only (no Unity counterpart): the engine's frame loop, driven by the host (the start program and tests).
// It keeps the live objects, calls the script messages by reflection (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable, OnDestroy), runs coroutines and Invoke timers, destroys objects and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // ---- host API ----
        public static float FrameTime = 1f / 60f;                       // unscaled seconds per Frame()
        public static Action<string> SceneBuilder;                      // builds the objects of a scene being loaded
        public static readonly List<string> BuildScenes = new List<string>(); // scene names by build index
        public static readonly List<Exception> Exceptions = new List<Exception>(); // exceptions thrown by scripts

        internal const string DontDestroyScene = "DontDestroyOnLoad";
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Inv> invokes = new List<Inv>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly List<Action> posted = new List<Action>();
        static readonly List<Load> loads = new List<Load>();
        static readonly List<GameObject> deferred = new List<GameObject>();
        internal static readonly List<Scene> loadedScenes = new List<Scene>();
        internal static Scene activeScene;
        internal static int deferAwake;
        static string buildingScene;
        static long tick;

        class Inv { public MonoBehaviour mb; public string name; public double at; public float rate; }
        class Load { public string name; public int index; public LoadSceneMode mode; public AsyncOperation op; }

        static Engine() { Reset(); }

        public static void Reset()
        {
            foreach (var g in Objects) { g.destroyed = true; g.live = false; foreach (var c in g.components) c.destroyed = true; }
            Objects.Clear(); behaviours.Clear(); pendingStart.Clear(); coroutines.Clear(); invokes.Clear();
            destroyQueue.Clear(); posted.Clear(); loads.Clear(); deferred.Clear(); Exceptions.Clear(); BuildScenes.Clear();
            deferAwake = 0; buildingScene = null; SceneBuilder = null; FrameTime = 1f / 60f;
            activeScene = new Scene("", -1);
            loadedScenes.Clear(); loadedScenes.Add(activeScene);
            SceneManager.ClearLoaded();
            Time.Reset(); Input.Reset(); Application.Reset(); Screen.Reset(); Resources.Reset(); PlayerPrefs.Reload();
            // Unity seeds Random differently on each start, but Reset always goes back to seed 0,
            // so every world draws the same sequence of numbers.
            Random.InitState(0);   // a new world draws as a fresh engine does
        }

        public static void Post(Action action) { posted.Add(action); }

        // Builds objects like a scene does: Awake/OnEnable wait until the whole build is done.
        public static void Build(Action build)
        {
            deferAwake++;
            try { build(); } finally { EndDefer(); }
        }

        // A prefab-like asset: not in the scene, gets no messages; Instantiate makes live copies of it.
        // Objects parented under it become part of the asset.
        public static GameObject Prefab(string name) { return new GameObject(name, false) { asset = true }; }

        /// <summary>
        /// Unity sends OnApplicationPause when the platform pauses or resumes the app; here it is
        /// sent only when the host calls this. It goes to live, active and enabled scripts, and
        /// passes the flag only to a method that takes one parameter.
        /// </summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (var mb in behaviours.ToArray())
                if (Alive(mb) && mb.isActiveAndEnabled)
                {
                    var mi = FindMethod(mb.GetType(), "OnApplicationPause", paused);
                    if (mi != null) Call(mb, mi, mi.GetParameters().Length == 1 ? new object[] { paused } : null);
                }
        }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Frame(); }

        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !condition(); i++) Frame();
            return condition();
        }

        public static void Frame()
        {
            // Unity measures each frame's length from real time; here each Frame() adds exactly
            // FrameTime, so a run gives the same times every time. With the default 1/60 and
            // timeScale 1, deltaTime is 1/60, or maximumDeltaTime if that is smaller. With
            // timeScale 0.5 it becomes 1/120.
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledNow += FrameTime;
            Time.deltaTime = Math.Min(FrameTime, Time.maximumDeltaTime) * Time.timeScale;
            Time.now += Time.deltaTime;

            var actions = posted.ToArray();
            posted.Clear();
            foreach (var a in actions) { try { a(); } catch (Exception e) { Report(e); } }

            while (Time.fixedDeltaTime > 0f && Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-6)
            {
                Time.fixedNow += Time.fixedDeltaTime;
                StartPass();
                Time.inFixed = true;
                try
                {
                    Pass("FixedUpdate");
                    try { Physics.Simulate(Time.fixedDeltaTime); } catch (Exception e) { Report(e); }
                    RunCoroutines(1, ++tick);
                }
                finally { Time.inFixed = false; }
            }

            long updateTick = ++tick;
            StartPass();
            Pass("Update");
            RunCoroutines(0, updateTick);
            RunInvokes();
            tick++;
            Pass("LateUpdate");
            RunCoroutines(2, ++tick);
            Input.EndFrame();

            foreach (var d in destroyQueue.ToArray())
                if (d.Value <= Time.now + 1e-6) { destroyQueue.Remove(d); if (Alive(d.Key)) DestroyNow(d.Key); }
            RunLoads();
            behaviours.RemoveAll(b => b.destroyed || !b.go.live);
        }

        // ---- objects ----
        static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

        internal static string NewObjectScene { get { return buildingScene ?? activeScene.name; } }

        internal static void AddLive(GameObject g)
        {
            Objects.Add(g);
            foreach (var c in g.components) if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
            Refresh(g);
        }

        internal static void Added(GameObject g, Component c)
        {
            if (!g.live) return;
            if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
            Refresh(g);
        }

        internal static void MakeAsset(GameObject g)
        {
            g.live = false; g.asset = true;
            Objects.Remove(g);
            foreach (Transform child in g.transform) MakeAsset(child.gameObject);
        }

        internal static void EndDefer()
        {
            if (--deferAwake > 0) return;
            var list = deferred.ToArray();
            deferred.Clear();
            foreach (var g in list) { g.deferred = false; Refresh(g); }
        }

        // Brings the scripts of g and its children in line with their active/enabled state.
        internal static void Refresh(GameObject g)
        {
            if (!g.live || g.destroyed) return;
            if (deferAwake > 0) { if (!g.deferred) { g.deferred = true; deferred.Add(g); } return; }
            foreach (var c in g.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || mb.go != g) continue;
                bool act = g.activeInHierarchy;
                if (act && !mb.awoken) { mb.awoken = true; Message(mb, "Awake"); act = g.activeInHierarchy && !mb.destroyed; }
                bool want = act && mb.enabledFlag;
                if (want && !mb.onEnabled) { mb.onEnabled = true; Message(mb, "OnEnable"); }
                else if (!want && mb.onEnabled) { mb.onEnabled = false; Message(mb, "OnDisable"); }
                if (want && !mb.started && !mb.startQueued) { mb.startQueued = true; pendingStart.Add(mb); }
                if (!g.activeInHierarchy) StopCoroutines(mb, co => true);
            }
            foreach (Transform child in g.transform) Refresh(child.gameObject);
        }

        internal static List<Object> FindAll(Type type) { return new List<Object>(Each(type)); }

        // The live objects and components of the type, in order; an object's activity is looked up only for a match.
        internal static IEnumerable<Object> Each(Type type)
        {
            foreach (var g in Objects)
            {
                if (g.destroyed) continue;
                bool? active = null;
                if (type.IsInstanceOfType(g) && (active = g.activeInHierarchy).Value) yield return g;
                foreach (var c in g.components)
                    if (type.IsInstanceOfType(c) && (active ?? (active = g.activeInHierarchy).Value)) yield return c;
            }
        }

        internal static void QueueDestroy(Object o, float t) { destroyQueue.Add(new KeyValuePair<Object, double>(o, Time.now + t)); }

        internal static void DestroyNow(Object o)
        {
            var g = o as GameObject;
            var c = o as Component;
            if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            if (g == null && c == null) { o.destroyed = true; return; }
            var comps = new List<Component>();
            var gos = new List<GameObject>();
            if (g != null) Gather(g, gos, comps); else comps.Add(c);
            foreach (var x in comps)
            {
                var mb = x as MonoBehaviour;
                if (mb != null && mb.onEnabled) { mb.onEnabled = false; Message(mb, "OnDisable"); }
            }
            foreach (var x in comps)
            {
                var mb = x as MonoBehaviour;
                if (mb != null && mb.awoken && !mb.destroyed) Message(mb, "OnDestroy");
            }
            if (g != null && g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            foreach (var x in comps)
            {
                x.destroyed = true;
                if (g == null && x.go != null) x.go.components.Remove(x);
                var mb = x as MonoBehaviour;
                if (mb != null) { StopCoroutines(mb, co => true); CancelInvoke(mb, null); }
            }
            foreach (var x in gos) { x.destroyed = true; x.live = false; }
            if (gos.Count > 0) Objects.RemoveAll(x => x.destroyed);
        }

        static void Gather(GameObject g, List<GameObject> gos, List<Component> comps)
        {
            gos.Add(g);
            comps.AddRange(g.components);
            foreach (Transform child in g.transform) Gather(child.gameObject, gos, comps);
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // A method of the script's own classes named so: one taking the argument if it fits, else one taking none.
        internal static MethodInfo FindMethod(Type type, string name, object arg)
        {
            var key = (type, name);
            MethodInfo found;
            if (arg == null && methods.TryGetValue(key, out found)) return found;
            found = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                MethodInfo zero = null, one = null;
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0) zero = zero ?? m;
                    else if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) one = one ?? m;
                }
                found = arg == null ? zero ?? one : one ?? zero;
            }
            if (arg == null) methods[key] = found;
            return found;
        }

        internal static object Call(MonoBehaviour mb, MethodInfo mi, object[] args)
        {
            try { return mi.Invoke(mb, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            catch (ArgumentException e) { Report(e); }
            return null;
        }

        static void Report(Exception e) { Exceptions.Add(e); Debug.LogException(e); }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        static void Message(MonoBehaviour mb, string name)
        {
            var key = (mb.GetType(), name);
            MethodInfo mi;
            if (!messages.TryGetValue(key, out mi))
            {
                mi = FindMethod(key.Item1, name, null);
                if (mi != null && mi.GetParameters().Length != 0) mi = null;
                messages[key] = mi;
            }
            if (mi == null) return;
            var r = Call(mb, mi, null) as IEnumerator;
            if (r != null && Alive(mb)) StartCoroutine(mb, r, null);
        }

        static void StartPass()
        {
            while (pendingStart.Count > 0)
            {
                var list = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (var mb in list)
                {
                    mb.startQueued = false;
                    if (mb.destroyed || mb.started || !mb.go.live || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    Message(mb, "Start");
                }
            }
        }

        static void Pass(string name)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.go.live && mb.isActiveAndEnabled) Message(mb, name);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (routine == null || !Alive(mb)) return null;
            if (!mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, routine = routine, method = method };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            object cur;
            try
            {
                if (!c.routine.MoveNext()) { Finish(c); return; }
                cur = c.routine.Current;
            }
            catch (Exception e) { Report(e); Finish(c); return; }
            if (c.done) return;
            c.tick = tick;
            var ws = cur as WaitForSeconds;
            if (ws != null) c.resumeAt = (float)(Time.time + ws.seconds);
            if (cur is IEnumerator && !(cur is CustomYieldInstruction)) cur = StartCoroutine(c.owner, (IEnumerator)cur, null);
            var child = cur as Coroutine;
            if (child != null && !child.done) child.waiter = c;
            c.wait = child != null && child.done ? null : cur;
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            var w = c.waiter;
            c.waiter = null;
            if (w != null && !w.done && Alive(w.owner)) Step(w);
        }

        // phase 0: after Update, 1: after a fixed step, 2: end of frame. Only routines that yielded before limit resume.
        static void RunCoroutines(int phase, long limit)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.tick >= limit) continue;
                if (!Alive(c.owner) || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
                var w = c.wait;
                bool go;
                if (w is WaitForFixedUpdate) go = phase == 1;
                else if (w is WaitForEndOfFrame) go = phase == 2;
                else if (phase != 0 || w is Coroutine) go = false;
                else if (w is WaitForSeconds) go = Time.time >= c.resumeAt - 1e-5f;
                else if (w is AsyncOperation) go = ((AsyncOperation)w).isDone;
                else if (w is CustomYieldInstruction)
                {
                    try { go = !((CustomYieldInstruction)w).keepWaiting; }
                    catch (Exception e) { Report(e); c.done = true; continue; }
                }
                else go = true;
                if (go) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (var c in coroutines) if (c.owner == (object)mb && !c.done && match(c)) c.done = true;
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            invokes.Add(new Inv { mb = mb, name = name, at = Time.now + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            invokes.RemoveAll(i => i.mb == (object)mb && (name == null || i.name == name));
        }
        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            return invokes.Exists(i => i.mb == (object)mb && (name == null || i.name == name));
        }
        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || i.at > Time.now + 1e-6) continue;
                if (i.rate > 0f) i.at += i.rate; else invokes.Remove(i);
                if (!Alive(i.mb)) { invokes.Remove(i); continue; }
                var mi = FindMethod(i.mb.GetType(), i.name, null);
                if (mi != null && mi.GetParameters().Length == 0) Call(i.mb, mi, null);
                else Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
            }
        }

        // ---- scenes ----
        internal static AsyncOperation QueueLoad(string name, int index, LoadSceneMode mode, bool async)
        {
            var l = new Load { name = name, index = index, mode = mode, op = new AsyncOperation() };
            if (!async) l.op.allowSceneActivation = true;
            loads.Add(l);
            return l.op;
        }

        static void RunLoads()
        {
            while (loads.Count > 0)
            {
                var l = loads[0];
                if (!l.op.allowSceneActivation) { l.op.progress = 0.9f; return; }
                loads.RemoveAt(0);
                DoLoad(l);
            }
        }

        static void DoLoad(Load l)
        {
            if (l.mode == LoadSceneMode.Single)
            {
                foreach (var g in Objects.ToArray())
                    if (!g.destroyed && g.transform.parent == null && g.sceneName != DontDestroyScene) DestroyNow(g);
                loadedScenes.Clear();
            }
            var scene = new Scene(l.name, l.index);
            loadedScenes.Add(scene);
            if (l.mode == LoadSceneMode.Single) activeScene = scene;
            var prev = buildingScene;
            buildingScene = l.name;
            deferAwake++;
            // Unity reads a scene's objects from the built scene; here they come only from the
            // host's SceneBuilder callback. If no builder is set, the scene is added and marked
            // loaded but holds no objects.
            try { if (SceneBuilder != null) SceneBuilder(l.name); }
            catch (Exception e) { Report(e); }
            finally { buildingScene = prev; EndDefer(); }
            l.op.progress = 1f;
            l.op.isDone = true;
            SceneManager.RaiseLoaded(scene, l.mode);
        }

        internal static bool Unload(string name)
        {
            int i = loadedScenes.FindIndex(s => s.name == name);
            if (i < 0) return false;
            loadedScenes.RemoveAt(i);
            foreach (var g in Objects.ToArray())
                if (!g.destroyed && g.transform.parent == null && g.sceneName == name) DestroyNow(g);
            return true;
        }
    }
}
