// Stand-in for the Unity engine's player loop: object registry, messages called by reflection, the frame
// loop, coroutines, Invoke, destruction, trigger overlaps and the scene and prefab tables that the host fills.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, SceneDef> scenesByName = new Dictionary<string, SceneDef>();
        static readonly Dictionary<int, SceneDef> scenesByIndex = new Dictionary<int, SceneDef>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<Scene> loadedScenes = new List<Scene>();
        static readonly List<Action> pendingLoads = new List<Action>();
        static readonly HashSet<(Object, Object)> touching = new HashSet<(Object, Object)>();
        static int nextHandle = 1;
        static int buildingDepth;
        static Scene? buildingScene;
        static float fixedAccumulator;
        internal static bool inFrame;
        internal static Scene activeScene;
        internal static readonly Scene DontDestroyScene = new Scene { name = "DontDestroyOnLoad", buildIndex = -1, handle = -1 };

        /// <summary>Errors thrown by the game's scripts, as the engine's console would log them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static Action<string> Log = s => Console.Error.WriteLine(s);
        public static bool QuitRequested { get; internal set; }
        public static bool BuildingPrefab { get; private set; }

        class SceneDef { public string name; public int index; public Action build; }
        class InvokeEntry { public MonoBehaviour owner; public string method; public float due; public float repeat; }

        // ---------- the host's tables ----------
        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            SceneDef def = new SceneDef { name = name, index = buildIndex, build = build };
            scenesByName[name] = def;
            if (buildIndex >= 0) scenesByIndex[buildIndex] = def;
        }
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; prefabs.Remove(path); }
        public static bool HasScene(string name) { return scenesByName.ContainsKey(name); }

        /// <summary>Builds a template object that is not in any scene: no messages reach it, Instantiate copies it.</summary>
        public static GameObject Prefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject go) && Object.Alive(go)) return go;
            if (!prefabBuilders.TryGetValue(path, out Func<GameObject> build)) return null;
            go = BuildPrefab(build);
            prefabs[path] = go;
            return go;
        }
        public static GameObject BuildPrefab(Func<GameObject> build)
        {
            bool was = BuildingPrefab;
            BuildingPrefab = true;
            try { return build(); } finally { BuildingPrefab = was; }
        }

        /// <summary>Clears every object, scene, coroutine and timer: a fresh start of the player.</summary>
        public static void Reset()
        {
            // The old run quits: its objects get OnDisable and OnDestroy and count as destroyed, so references
            // kept in statics (managers) equal null.
            foreach (GameObject go in RootObjects().ToArray()) DestroyNow(go);
            foreach (GameObject go in objects) { foreach (Component c in go.components) c.OnDestroyed(); go.OnDestroyed(); }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); loadedScenes.Clear();
            pendingLoads.Clear(); touching.Clear(); prefabs.Clear(); Errors.Clear();
            Time.Reset(); Input.ResetAll(); Input.ReleaseAll(); AudioListener.pause = false;
            fixedAccumulator = 0f;
            activeScene = default(Scene);
            QuitRequested = false;
        }
        public static void ClearTables() { scenesByName.Clear(); scenesByIndex.Clear(); prefabBuilders.Clear(); prefabs.Clear(); }

        // ---------- objects ----------
        internal static void Register(GameObject go) { objects.Add(go); }
        internal static Scene ActiveSceneForNewObjects() { return buildingScene ?? activeScene; }
        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.prefab) yield return go;
        }
        public static IEnumerable<GameObject> RootObjects()
        {
            return SceneObjects().Where(g => g.transform.parent == null);
        }

        static bool Live(GameObject go) { return go != null && !go.destroyed && !go.prefab; }

        internal static List<Behaviour> ActiveBehaviours(GameObject go)
        {
            List<Behaviour> list = new List<Behaviour>();
            if (!Live(go)) return list;
            foreach (Behaviour b in go.transform.GetComponentsInChildren<Behaviour>(true))
                if (b.isActiveAndEnabled) list.Add(b);
            return list;
        }

        internal static void ActivationChanged(GameObject go, List<Behaviour> before)
        {
            if (!Live(go) || buildingDepth > 0) return;
            List<Behaviour> after = ActiveBehaviours(go);
            foreach (Behaviour b in before)
                if (!after.Contains(b))
                {
                    if (b is MonoBehaviour mb) { StopCoroutines(mb, c => true); Send(mb, "OnDisable"); }
                    b.enabledCalled = false;
                }
            AwakeTree(go);
        }

        internal static void EnabledChanged(Behaviour b, bool wasActive)
        {
            if (!Live(b.gameObject) || buildingDepth > 0 || !b.awoken) return;
            if (b.isActiveAndEnabled && !wasActive) { b.enabledCalled = true; Send(b, "OnEnable"); }
            else if (!b.isActiveAndEnabled && wasActive) { b.enabledCalled = false; Send(b, "OnDisable"); }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!Live(c.gameObject) || buildingDepth > 0 || !(c is Behaviour b)) return;
            if (!c.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Send(b, "Awake");
            if (b.isActiveAndEnabled && !b.destroyed) { b.enabledCalled = true; Send(b, "OnEnable"); }
        }

        /// <summary>Awake, then OnEnable, for every behaviour below root that is active and has not had them.</summary>
        internal static void AwakeTree(GameObject root)
        {
            if (!Live(root) || buildingDepth > 0) return;
            foreach (Behaviour b in root.transform.GetComponentsInChildren<Behaviour>(false))
            {
                if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
                if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
                if (b.isActiveAndEnabled && !b.enabledCalled) { b.enabledCalled = true; Send(b, "OnEnable"); }
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.transform.parentTransform?.children.Remove(go.transform);
                go.OnDestroyed();
                objects.Remove(go);
            }
            else if (obj is Component comp)
            {
                // Destroying a Transform here destroys its whole object, whereas Unity refuses to
                // destroy a Transform and logs an error.
                if (comp is Transform) { DestroyNow(comp.gameObject); return; }
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
            }
            else obj.OnDestroyed();
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && !b.destroyed)
            {
                if (b.enabledCalled && b.isActiveAndEnabled) Send(b, "OnDisable");
                if (b is MonoBehaviour mb) { StopCoroutines(mb, x => true); CancelInvokes(mb, null); }
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.OnDestroyed();
        }

        // ---------- messages ----------
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                if (m != null) break;
            }
            methodCache[(type, name)] = m;
            return m;
        }

        internal static object Send(Component target, string message, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), message);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] callArgs = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++) callArgs[i] = i < args.Length ? args[i] : (ps[i].HasDefaultValue ? ps[i].DefaultValue : null);
            try
            {
                object result = m.Invoke(target, callArgs);
                if (result is IEnumerator routine && target is MonoBehaviour mb && message != "Invoke") return StartCoroutine(mb, routine, message);
                return result;
            }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e, target, message); return null; }
        }

        internal static void Report(Exception e, Object target, string where)
        {
            Errors.Add(e);
            Log("Exception in " + target?.GetType().Name + "." + where + ": " + e);
        }

        /// <summary>Calls a method by name as SendMessage, a button or an Invoke does.</summary>
        public static void Invoke(MonoBehaviour target, string method, object arg = null)
        {
            if (arg == null) Send(target, method); else Send(target, method, arg);
        }

        internal static IEnumerator CallForEnumerator(MonoBehaviour target, string method, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), method);
            if (m == null) { Log("Coroutine '" + method + "' couldn't be started on " + target.GetType().Name); return null; }
            object[] args = m.GetParameters().Length == 0 ? new object[0] : new object[] { arg };
            try { return m.Invoke(target, args) as IEnumerator; }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e, target, method); return null; }
        }

        // ---------- coroutines ----------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = name };
            c.stack.Push(routine);
            // For an inactive object this logs and returns a Coroutine that is never added to the
            // list or advanced, whereas Unity returns null here.
            if (!owner.gameObject.activeInHierarchy) { Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"); return c; }
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)owner && which(c)) { c.done = true; coroutines.Remove(c); }
        }

        class Timer { public float until; public bool realtime; }
        class NextFrame { public int frame; }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0) { c.done = true; break; }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e, c.owner, c.methodName ?? "coroutine"); c.done = true; break; }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is WaitForSeconds w) { c.waitingOn = new Timer { until = Time.time + w.seconds }; return; }
                if (y is CustomYieldInstruction) { c.waitingOn = y; return; }
                if (y is Coroutine || y is AsyncOperation) { c.waitingOn = y; return; }
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitingOn = new NextFrame { frame = Time.frameCount };
                return;
            }
            coroutines.Remove(c);
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitingOn)
            {
                case Timer t: return Time.time >= t.until - 1e-5f;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                case NextFrame nf: return Time.frameCount > nf.frame;
                default: return true;
            }
        }

        // ---------- Invoke ----------
        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + delay, repeat = repeat });
        }
        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method) { return invokes.Any(i => i.owner == (object)owner && i.method == method); }

        // ---------- scenes ----------
        internal static Scene LoadSceneNow(string name, int index, LoadSceneMode mode)
        {
            SceneDef def = null;
            if (name != null) scenesByName.TryGetValue(name, out def);
            else scenesByIndex.TryGetValue(index, out def);
            if (def == null) { Log("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings"); return default(Scene); }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in RootObjects().ToArray())
                    if (go.scene.handle != DontDestroyScene.handle) DestroyNow(go);
                loadedScenes.Clear();
                Input.ResetAll();
                touching.Clear();
            }
            Scene scene = new Scene { name = def.name, buildIndex = def.index, handle = nextHandle++ };
            loadedScenes.Add(scene);
            if (mode == LoadSceneMode.Single || activeScene.handle == 0) activeScene = scene;
            Scene? outer = buildingScene;
            buildingScene = scene;
            buildingDepth++;
            try { def.build?.Invoke(); }
            catch (Exception e) { Report(e, null, "building scene " + def.name); }
            finally { buildingDepth--; buildingScene = outer; }
            foreach (GameObject go in RootObjects().ToArray()) if (go.scene.handle == scene.handle) AwakeTree(go);
            if (mode == LoadSceneMode.Single)
                foreach (GameObject go in RootObjects().ToArray())
                    if (go.scene.handle == DontDestroyScene.handle)
                        foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>()) Send(mb, "OnLevelWasLoaded", def.index);
            return scene;
        }

        internal static void UnloadSceneNow(Scene scene)
        {
            foreach (GameObject go in RootObjects().ToArray()) if (go.scene.handle == scene.handle) DestroyNow(go);
            loadedScenes.RemoveAll(s => s.handle == scene.handle);
            if (activeScene.handle == scene.handle) activeScene = loadedScenes.Count > 0 ? loadedScenes[0] : default(Scene);
        }

        /// <summary>Loads now when called between frames, else at the end of the current frame, as the engine does.</summary>
        internal static void Schedule(Action load)
        {
            // Unity loads a scene asked for with LoadScene on the next frame. Here a request made
            // during a frame runs at the end of that same frame, and one made between frames runs
            // at once.
            if (inFrame) pendingLoads.Add(load); else load();
        }

        // ---------- the frame ----------
        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            inFrame = true;
            try
            {
                // Every frame moves the clock by the fixed FrameTime of 1/60 s. So deltaTime,
                // Time.time and the fixed-step loop give the same values on every run, unlike
                // Unity, where deltaTime follows real elapsed time.
                Time.Advance(FrameTime);
                Input.BeginFrame();
                foreach (Behaviour b in Behaviours())
                    if (!b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
                fixedAccumulator += Time.deltaTime;
                while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Broadcast("FixedUpdate");
                    Physics2D.Step();
                }
                if (Time.timeScale == 0f) Physics2D.Step();
                Input.DispatchMouse();
                Broadcast("Update");
                RunInvokes();
                Networking.WebFetch.WaitForPending(TimeSpan.FromSeconds(10));
                RunCoroutines();
                Broadcast("LateUpdate");
            }
            finally { inFrame = false; }
            EndOfFrame();
        }

        /// <summary>Destructions and scene loads that wait for the end of a frame.</summary>
        public static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
                if (d.Value <= Time.time + 1e-5f) { destroyQueue.Remove(d); DestroyNow(d.Key); }
            while (pendingLoads.Count > 0)
            {
                Action load = pendingLoads[0];
                pendingLoads.RemoveAt(0);
                load();
            }
        }

        static IEnumerable<Behaviour> Behaviours()
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b && b.isActiveAndEnabled) yield return b;
            }
        }

        static void Broadcast(string message)
        {
            foreach (Behaviour b in Behaviours().ToArray())
            {
                if (!b.isActiveAndEnabled) continue;
                if (!b.started) { b.started = true; Send(b, "Start"); }
                Send(b, message);
            }
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.due > Time.time + 1e-5f) continue;
                if (!Object.Alive(e.owner)) { invokes.Remove(e); continue; }
                if (e.repeat > 0f) e.due += e.repeat; else invokes.Remove(e);
                if (e.owner.isActiveAndEnabled || e.repeat <= 0f) Send(e.owner, e.method);
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || !Object.Alive(c.owner)) { coroutines.Remove(c); continue; }
                if (!c.owner.gameObject.activeInHierarchy) continue;
                if (Ready(c)) Advance(c);
            }
        }

        // ---------- triggers ----------
        internal static void UpdateContacts(List<(Component a, Component b, bool overlap, bool is3D)> pairs)
        {
            foreach (var p in pairs)
            {
                var key = (p.a.GetInstanceID() < p.b.GetInstanceID()) ? ((Object)p.a, (Object)p.b) : ((Object)p.b, (Object)p.a);
                bool was = touching.Contains(key);
                if (p.overlap == was) continue;
                if (p.overlap) touching.Add(key); else touching.Remove(key);
                string msg = p.is3D ? (p.overlap ? "OnTriggerEnter" : "OnTriggerExit") : (p.overlap ? "OnTriggerEnter2D" : "OnTriggerExit2D");
                SendToObject(p.a.gameObject, msg, p.b);
                if (Object.Alive(p.a) && Object.Alive(p.b)) SendToObject(p.b.gameObject, msg, p.a);
            }
        }

        static void SendToObject(GameObject go, string msg, object arg)
        {
            if (!Live(go)) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Send(mb, msg, arg);
        }

        internal static void SendMouseDown(GameObject go) { SendToObject(go, "OnMouseDown", null); }
    }
}
