// The stand-in engine's own driver: what Unity's player does around the scripts. The host program
// (play/) and the tests register scenes and resources here, step frames, and deliver input and
// pointer events; the scripts never call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Engine
    {
        public const int FramesPerSecond = 30;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<Object>> resourceFactories = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        static readonly List<string> loadedScenes = new List<string>();

        static int deferDepth, assetDepth;
        static string buildingScene;
        static List<GameObject> built;

        class PendingLoad { public string name; public LoadSceneMode mode; public AsyncOperation op; }

        public static int FrameCount { get; private set; }
        public static string ActiveScene { get; private set; }
        public static IList<string> LoadedScenes { get { return loadedScenes.AsReadOnly(); } }

        /// <summary>Every line the game logged, and the exceptions its callbacks threw.</summary>
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        public static bool EchoLogs = true;

        /// <summary>Where Application.persistentDataPath lies: the saves and the expansion file.</summary>
        public static string PersistentDataPath { get { return Application.persistentDataPath; } set { Application.persistentDataPath = value; } }

        /// <summary>Cuts or restores the network (Application.internetReachability).</summary>
        public static bool Online
        {
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
            set { Application.internetReachability = value ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        public static IList<string> OpenedUrls { get { return Application.openedUrls.AsReadOnly(); } }
        public static bool QuitRequested { get { return Application.quitRequested; } }

        // ---- set-up -------------------------------------------------------------------------

        /// <summary>Ends the running game as quitting does (OnDisable, OnDestroy), then forgets
        /// every object, scene, resource, coroutine and log: a fresh player.</summary>
        public static void Reset()
        {
            // Reset sends no OnApplicationQuit before these OnDisable and OnDestroy calls. Unity,
            // when it quits, sends OnApplicationQuit to the scripts first.
            foreach (var go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            foreach (var go in objects.ToArray()) MarkDestroyed(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroy.Clear(); pendingLoads.Clear();
            scenes.Clear(); resourceFactories.Clear(); Placeholders.empty.Clear(); resources.Clear(); loadedScenes.Clear();
            deferDepth = assetDepth = 0; buildingScene = null; built = null;
            FrameCount = 0; ActiveScene = null;
            Logs.Clear(); Errors.Clear();
            Time.Reset(); Input.Reset(); Application.Reset();
            UnityEngine.Random.InitState(Environment.TickCount);
        }

        /// <summary>A scene is whatever this builder creates; an unregistered scene loads empty.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>An asset for Resources.Load, made on first load. GameObjects made by the
        /// factory are prefabs: outside every scene until instantiated.</summary>
        public static void RegisterResource(string path, Func<Object> factory) { resourceFactories[path] = factory; resources.Remove(path); }

        /// <summary>A field that the scene data leaves empty (None), so it gets no placeholder.</summary>
        public static void LeaveEmpty(string typeAndField) { Placeholders.empty.Add(typeAndField); }

        /// <summary>Builds a prefab now, outside every scene.</summary>
        public static T CreateAsset<T>(Func<T> factory) where T : Object
        {
            assetDepth++;
            try { return factory(); } finally { assetDepth--; }
        }

        // ---- the frame loop -----------------------------------------------------------------

        /// <summary>One frame, in Unity's order: scene loads, input, Start, Update, coroutines,
        /// end-of-frame coroutines, then the frame's destroys.</summary>
        public static void Step()
        {
            FrameCount++;
            ProcessLoads();
            Input.BeginFrame();
            // Each frame adds exactly 1/30 s of game time, however much real time passed. In
            // Unity, deltaTime follows the real length of the frame.
            Time.Advance(1.0 / FramesPerSecond);
            foreach (var mb in behaviours.ToArray())
            {
                if (!mb.started && mb.enabledDelivered && mb.readyFrame < FrameCount && Live(mb))
                {
                    mb.started = true;
                    object r = Send(mb, "Start");
                    if (r is IEnumerator e) StartCoroutine(mb, e, null);
                }
            }
            // This frame loop never sends FixedUpdate or LateUpdate. Unity sends LateUpdate every
            // frame after Update, and FixedUpdate on its fixed timestep.
            foreach (var mb in behaviours.ToArray())
                if (mb.started && mb.enabledDelivered && Live(mb)) Send(mb, "Update");
            foreach (var c in coroutines.ToArray())
                if (!c.done && !(c.waitingOn is WaitForEndOfFrame) && Ready(c)) Advance(c);
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.waitingOn is WaitForEndOfFrame) Advance(c);
            FlushDestroys();
        }

        public static void Step(int frames) { for (int i = 0; i < frames; i++) Step(); }

        /// <summary>Advances that many seconds of game time at 30 frames a second.</summary>
        public static void Wait(float seconds) { Step((int)Math.Round(seconds * FramesPerSecond)); }

        /// <summary>Applies the destroys asked for so far, as the end of a frame does.</summary>
        public static void FlushDestroys()
        {
            foreach (var p in pendingDestroy.ToArray())
            {
                if (p.Value > Time.timeAsDouble + 1e-6) continue;
                pendingDestroy.Remove(p);
                DestroyNow(p.Key);
            }
        }

        // ---- input and events ---------------------------------------------------------------

        public static void PressMouse(Vector3 position) { Input.Set(true, position); }
        public static void ReleaseMouse() { Input.Set(false, Input.mousePosition); }

        /// <summary>Sends OnApplicationPause to every running script.</summary>
        public static void SendPause(bool paused)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.awoken && Live(mb)) Send(mb, "OnApplicationPause", paused);
        }

        /// <summary>The pointer enters the object; a hidden object takes no pointer events.</summary>
        public static void Hover(GameObject target)
        {
            if (!target.activeInHierarchy) return;
            var e = Pointer(target, target);
            Execute<IPointerEnterHandler>(target, h => h.OnPointerEnter(e));
        }

        /// <summary>Begin drag, drag, drop and end drag, as the EventSystem delivers them.</summary>
        public static void Drag(GameObject from, GameObject to)
        {
            if (!from.activeInHierarchy) return;
            var e = Pointer(from, from);
            e.pointerDrag = from;
            Execute<IBeginDragHandler>(from, h => h.OnBeginDrag(e));
            e.position = Position(to);
            Execute<IDragHandler>(from, h => h.OnDrag(e));
            Execute<IDropHandler>(to, h => h.OnDrop(e));
            Execute<IEndDragHandler>(from, h => h.OnEndDrag(e));
        }

        /// <summary>A tap on an object inside a drag handler (a scroll view): a drag that begins
        /// and ends at one point, with the object as the pressed one.</summary>
        public static void Click(GameObject target)
        {
            // This sends only begin drag and end drag, and never calls an IPointerClickHandler.
            // Unity's EventSystem treats a tap that moves less than the drag threshold as a click:
            // it sends pointer down, pointer up and pointer click, and no drag events.
            if (!target.activeInHierarchy) return;
            var e = Pointer(target, target);
            e.pointerDrag = Handler<IBeginDragHandler>(target);
            Execute<IBeginDragHandler>(target, h => h.OnBeginDrag(e));
            Execute<IEndDragHandler>(target, h => h.OnEndDrag(e));
        }

        static PointerEventData Pointer(GameObject at, GameObject pressed)
        {
            return new PointerEventData(null) { position = Position(at), pointerPressRaycast = new RaycastResult { gameObject = pressed } };
        }

        static Vector2 Position(GameObject go) { return go.transform.position; }

        static GameObject Handler<T>(GameObject target)
        {
            for (var t = target.transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components)
                    if (c is T && (!(c is Behaviour b) || b.enabled) && t.gameObject.activeInHierarchy) return t.gameObject;
            return null;
        }

        static void Execute<T>(GameObject target, Action<T> call)
        {
            var go = Handler<T>(target);
            if (go == null) return;
            foreach (var c in go.components.ToArray())
                if (c is T h && (!(c is Behaviour b) || b.enabled)) Guard(() => call(h));
        }

        // ---- objects ------------------------------------------------------------------------

        internal static void Register(GameObject go)
        {
            if (assetDepth > 0) { go.isAsset = true; return; }
            go.scene = buildingScene ?? ActiveScene;
            objects.Add(go);
            if (built != null) built.Add(go);
        }

        internal static void RegisterBehaviour(MonoBehaviour mb)
        {
            if (!mb.gameObject.isAsset) behaviours.Add(mb);
        }

        /// <summary>The objects in the loaded scenes, in creation order.</summary>
        public static IEnumerable<GameObject> LiveObjects()
        {
            foreach (var go in objects.ToArray()) if (!go.destroyed && !go.isAsset) yield return go;
        }

        internal static void SetScene(GameObject go, string scene)
        {
            go.scene = scene;
            foreach (Transform child in go.transform) SetScene(child.gameObject, scene);
        }

        internal static bool IsEngineComponent(Type type)
        {
            return type.Assembly == typeof(Object).Assembly && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
                && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && !typeof(Transform).IsAssignableFrom(type);
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.gameObject.activeInHierarchy; }

        /// <summary>Sends Awake, OnEnable and OnDisable after an object or component changed its
        /// active or enabled state; held back while a scene or a clone is being put together.</summary>
        internal static void Refresh(GameObject go, Component only = null)
        {
            if (deferDepth > 0 || go.isAsset || go.destroyed) return;
            if (only != null)
            {
                if (only is MonoBehaviour mb) Deliver(mb, go.activeInHierarchy);
                return;
            }
            foreach (var g in Tree(go))
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb) Deliver(mb, g.activeInHierarchy);
        }

        static void Deliver(MonoBehaviour mb, bool active)
        {
            if (mb.destroyed) return;
            if (active)
            {
                if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
                if (mb.enabled && !mb.enabledDelivered)
                {
                    mb.enabledDelivered = true;
                    if (mb.readyFrame < 0) mb.readyFrame = FrameCount;
                    Send(mb, "OnEnable");
                }
                else if (!mb.enabled && mb.enabledDelivered)
                {
                    mb.enabledDelivered = false;
                    Send(mb, "OnDisable");
                }
            }
            else
            {
                if (mb.enabledDelivered) { mb.enabledDelivered = false; Send(mb, "OnDisable"); }
                StopCoroutines(mb, c => true);
            }
        }

        static List<GameObject> Tree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (var child in list[i].transform.children) if (!child.destroyed) list.Add(child.gameObject);
            return list;
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeAsDouble + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                var tree = Tree(go);
                foreach (var g in tree)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.enabledDelivered) { mb.enabledDelivered = false; Send(mb, "OnDisable"); }
                foreach (var g in tree)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                var parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
                foreach (var g in tree) MarkDestroyed(g);
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    if (mb.enabledDelivered) { mb.enabledDelivered = false; Send(mb, "OnDisable"); }
                    if (mb.awoken) Send(mb, "OnDestroy");
                    StopCoroutines(mb, c => true);
                    behaviours.Remove(mb);
                }
                comp.gameObject.components.Remove(comp);
                comp.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (var c in g.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) { behaviours.Remove(mb); StopCoroutines(mb, x => true); }
            }
        }

        // ---- Instantiate --------------------------------------------------------------------

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) { var copy = original.ShallowCopy(); copy.name = original.name + "(Clone)"; return copy; }
            var map = new Dictionary<Object, Object>();
            GameObject clone;
            deferDepth++;
            try
            {
                clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map) if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
                if (parent != null) clone.transform.SetParent(parent, false);
            }
            finally { deferDepth--; }
            Refresh(clone);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name);
            g.activeSelfValue = src.activeSelfValue;
            map[src] = g;
            map[src.transform] = g.transform;
            // Only the local position, local scale and anchored position are copied here, so the
            // clone's local rotation keeps its default. Unity's Instantiate also copies the
            // rotation.
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localScale = src.transform.localScale;
            ((RectTransform)g.transform).anchoredPosition = ((RectTransform)src.transform).anchoredPosition;
            foreach (var comp in src.components)
            {
                if (comp is Transform || comp.destroyed) continue;
                var copy = (Component)comp.ShallowCopy();
                copy.gameObject = g;
                if (copy is MonoBehaviour mb)
                {
                    mb.awoken = mb.enabledDelivered = mb.started = false;
                    mb.readyFrame = -1;
                }
                g.components.Add(copy);
                if (copy is MonoBehaviour b) RegisterBehaviour(b);
                map[comp] = copy;
            }
            foreach (var child in src.transform.children.ToArray())
            {
                if (child.destroyed) continue;
                var c = CloneTree(child.gameObject, map);
                c.transform.parentValue = g.transform;
                g.transform.children.Add(c.transform);
            }
            return g;
        }

        /// <summary>References inside the copied hierarchy point at the copies, and collections
        /// are copied rather than shared, as Unity's serialization does.</summary>
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Every field, private and non-serialized ones too, has already been copied by
            // ShallowCopy and is remapped here. A Dictionary field stays shared between the
            // original and the clone. In Unity, only serialized fields carry their values over to
            // a clone.
            for (var t = c.GetType(); t != null && (t.Assembly != typeof(Object).Assembly || IsEngineComponent(t)); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && !Object.IsNull(o) && map.TryGetValue(o, out var m)) f.SetValue(c, m);
                    else if (v is Array a)
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var me)) copy.SetValue(me, i);
                        f.SetValue(c, copy);
                    }
                    else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out var me) ? me : e);
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        // ---- scenes -------------------------------------------------------------------------

        internal static void RequestLoad(string name, LoadSceneMode mode, AsyncOperation op)
        {
            pendingLoads.Add(new PendingLoad { name = name, mode = mode, op = op });
        }

        static void ProcessLoads()
        {
            foreach (var p in pendingLoads.ToArray())
            {
                // Progress jumps straight to 0.9 while activation is held back, and to 1 once the
                // scene loads. In Unity, progress rises gradually as the load advances.
                if (p.op != null && !p.op.allowSceneActivation) { p.op.progressValue = 0.9f; continue; }
                pendingLoads.Remove(p);
                LoadNow(p.name, p.mode);
                if (p.op != null) { p.op.progressValue = 1f; p.op.done = true; }
            }
        }

        /// <summary>Loads a scene at once (the host's first scene); the scripts' loads wait for
        /// the next frame, as Unity's do.</summary>
        public static void LoadNow(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in objects.ToArray())
                    if (!go.destroyed && go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
                loadedScenes.Clear();
                ActiveScene = name;
            }
            loadedScenes.Add(name);
            scenes.TryGetValue(name, out var builder);
            var list = Build(name, builder);
            foreach (var go in list)
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !go.destroyed) Deliver(mb, go.activeInHierarchy);
        }

        static List<GameObject> Build(string scene, Action builder)
        {
            var prevScene = buildingScene; var prevBuilt = built;
            var list = new List<GameObject>();
            buildingScene = scene; built = list; deferDepth++;
            try
            {
                if (builder != null) builder();
                Placeholders.Fill(list.ToArray());
            }
            catch (Exception e) { ReportException(e); }
            finally { deferDepth--; buildingScene = prevScene; built = prevBuilt; }
            return list;
        }

        internal static AsyncOperation Unload(string name)
        {
            loadedScenes.Remove(name);
            foreach (var go in objects.ToArray())
                if (go.scene == name && go.transform.parent == null) QueueDestroy(go, 0f);
            // The returned operation is already done and the objects go at the end of the frame.
            // Unity's UnloadSceneAsync finishes over later frames.
            return new AsyncOperation { done = true, progressValue = 1f };
        }

        internal static Object LoadResource(string path, Type type)
        {
            if (!resources.TryGetValue(path, out var obj) && resourceFactories.TryGetValue(path, out var factory))
            {
                obj = CreateAsset(factory);
                if (obj is GameObject go) CreateAsset(() => { Placeholders.Fill(Tree(go).ToArray()); return go; });
                resources[path] = obj;
            }
            if (!Object.IsNull(obj) && type.IsInstanceOfType(obj)) return obj;
            // When nothing is found for a Sprite or AudioClip, an empty asset named after the last
            // path segment is made and cached. Unity's Resources.Load returns null when no asset
            // of that type exists at the path.
            if (type == typeof(Sprite) || type == typeof(AudioClip))
            {
                string key = path + "\n" + type.Name;
                if (!resources.TryGetValue(key, out obj))
                {
                    obj = (Object)Activator.CreateInstance(type, true);
                    obj.name = path.Substring(path.LastIndexOf('/') + 1);
                    resources[key] = obj;
                }
                return obj;
            }
            return null;
        }

        // ---- coroutines ---------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!Live(owner))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { ReportException(e); more = false; }
            if (!more || c.done) { c.done = true; coroutines.Remove(c); return; }
            object w = c.routine.Current;
            if (w is IEnumerator nested) w = StartCoroutine(c.owner, nested, null);
            c.waitingOn = w;
            c.yieldFrame = FrameCount;
            if (w is WaitForSeconds s) c.resumeAt = (float)(Time.timeAsDouble + s.seconds);
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitingOn)
            {
                case WaitForSeconds _: return FrameCount > c.yieldFrame && Time.timeAsDouble + 1e-5 >= c.resumeAt;
                case Coroutine inner: return inner.done;
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                default: return FrameCount > c.yieldFrame;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (var c in coroutines.ToArray())
                if (c.owner == (object)owner && which(c)) { c.done = true; coroutines.Remove(c); }
        }

        // ---- messages -----------------------------------------------------------------------

        /// <summary>Calls the script's method of that name, private ones too, as Unity does.</summary>
        static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            var type = mb.GetType();
            string key = type.AssemblyQualifiedName + ":" + message;
            if (!messages.TryGetValue(key, out var m))
            {
                for (var t = type; t != null && m == null; t = t.BaseType)
                    foreach (var candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (candidate.Name == message && candidate.GetParameters().Length == args.Length) { m = candidate; break; }
                messages[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(mb, args); }
            catch (Exception e) { ReportException(e); return null; }
        }

        /// <summary>Runs a call as Unity runs a script callback: an exception is logged and the
        /// game goes on.</summary>
        public static void Guard(Action call)
        {
            try { call(); } catch (Exception e) { ReportException(e); }
        }

        public static void ReportException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Errors.Add(e.ToString());
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void Write(string line)
        {
            Logs.Add(line);
            if (EchoLogs) Console.WriteLine(line);
        }
    }
}
