// Stand-in for the game engine's runtime: the lifecycle (Awake, OnEnable, Start, FixedUpdate,
// Update, coroutines, LateUpdate, OnDisable, OnDestroy), Instantiate's copy of a hierarchy, scene
// loading, Time, Input, Application, PlayerPrefs, QualitySettings, Resources and Debug. The host
// program drives it through EngineHost. Written from the scripts' calls; no engine runs here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Engine components that advance each frame (audio, animation, particles).</summary>
    internal interface IEngineTick
    {
        void EngineTick(float deltaTime, float unscaledDeltaTime);
    }

    internal static class EngineRuntime
    {
        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<GameObject> pending = new List<GameObject>();
        static readonly HashSet<GameObject> pendingSet = new HashSet<GameObject>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        internal static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        internal static Scene activeScene;
        internal static int suspended, frame, pendingScene = -1;
        static float fixedAccumulator;

        internal static void Register(GameObject g)
        {
            gameObjects.Add(g);
            if (suspended > 0 && pendingSet.Add(g)) pending.Add(g);
        }

        internal static void Register(Component c)
        {
            components.Add(c);
            if (suspended > 0) { if (pendingSet.Add(c.go)) pending.Add(c.go); }
            else ActivateComponent(c);
        }

        internal static IEnumerable<GameObject> AllGameObjects() =>
            gameObjects.Where(g => !g.destroyed && !g.transform.root.go.isAsset).ToList();

        /// <summary>Live components on active objects, enabled where they are Behaviours.</summary>
        internal static IEnumerable<T> Live<T>() where T : Component =>
            components.Where(c => c.enabledState && !c.destroyed).OfType<T>().ToList();

        static List<GameObject> Subtree(GameObject g)
        {
            var list = new List<GameObject> { g };
            for (int i = 0; i < list.Count; i++)
                list.AddRange(list[i].transform.childList.Select(t => t.go));
            return list;
        }

        // ---- lifecycle ----

        internal static void ActivateComponent(Component c)
        {
            if (c.destroyed || !c.go.activeInHierarchy) return;
            if (c is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            RefreshEnabled(c);
        }

        internal static void RefreshEnabled(Component c)
        {
            if (suspended > 0 && pendingSet.Contains(c.go)) return;
            bool should = !c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabledField)
                && (!(c is MonoBehaviour m) || m.awoken);
            if (should == c.enabledState) return;
            c.enabledState = should;
            if (c is MonoBehaviour mb) Call(mb, should ? "OnEnable" : "OnDisable");
            else if (should) c.OnEngineEnable();
            else c.OnEngineDisable();
        }

        internal static void RefreshHierarchy(GameObject g)
        {
            if (suspended > 0)
            {
                if (pendingSet.Add(g)) pending.Add(g);
                if (pendingSet.Contains(g)) return;
            }
            foreach (var t in Subtree(g))
                foreach (var c in t.components.ToList())
                {
                    if (t.activeInHierarchy) ActivateComponent(c);
                    else
                    {
                        RefreshEnabled(c);
                        if (c is MonoBehaviour mb) StopCoroutines(mb);
                    }
                }
        }

        static void ProcessPending()
        {
            while (pending.Count > 0)
            {
                var list = pending.ToList();
                pending.Clear();
                pendingSet.Clear();
                foreach (var g in list)
                    if (!g.destroyed && g.activeInHierarchy)
                        foreach (var c in g.components.ToList()) ActivateComponent(c);
            }
        }

        internal static void Build(Action build)
        {
            suspended++;
            try { build(); }
            finally
            {
                suspended--;
                if (suspended == 0) ProcessPending();
            }
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
                if (found != null) break;
            }
            return methods[key] = found;
        }

        internal static bool Call(MonoBehaviour target, string name, params object[] args)
        {
            var m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return false;
            Invoke(target, m, args);
            return true;
        }

        /// <summary>An exception in a script is logged and the frame goes on, as in the engine.</summary>
        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                var result = m.Invoke(target, args);
                // Any invoked method that returns an IEnumerator is started as a coroutine, Update
                // and FixedUpdate included. Unity does this only for some messages, such as Start
                // and the collision and trigger ones.
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void SendMessage(GameObject g, string name, object value, SendMessageOptions options)
        {
            if (!g.activeInHierarchy) return;
            bool received = false;
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.destroyed) continue;
                var m = FindMethod(mb.GetType(), name, 1);
                if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                    Invoke(mb, m, new[] { value });
                else if ((m = FindMethod(mb.GetType(), name, 0)) != null)
                    Invoke(mb, m, new object[0]);
                else continue;
                received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver on " + g.name);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because " + owner.name + " is inactive");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines) if (co.owner == (object)owner) co.done = true;
        }

        static void Step(Coroutine co)
        {
            co.lastFrame = frame;
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; return; }
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case WaitForSeconds w: co.waitUntil = Time.time + w.seconds; return;
                    case CustomYieldInstruction c: co.waitFor = c; return;
                    case Coroutine c: co.waitCoroutine = c; return;
                    case IEnumerator e: co.stack.Push(e); continue;
                    default: return;
                }
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || co.lastFrame == frame) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (co.waitFor != null) { if (co.waitFor.keepWaiting) continue; co.waitFor = null; }
                if (co.waitCoroutine != null) { if (!co.waitCoroutine.done) continue; co.waitCoroutine = null; }
                if (Time.time < co.waitUntil) continue;
                co.waitUntil = 0;
                Step(co);
            }
        }

        // ---- the frame ----

        static IEnumerable<MonoBehaviour> Running() =>
            components.OfType<MonoBehaviour>().Where(mb => mb.started && mb.enabledState && !mb.destroyed).ToList();

        static void RunStarts()
        {
            for (int i = 0; i < components.Count; i++)
                if (components[i] is MonoBehaviour mb && !mb.started && mb.enabledState && !mb.destroyed)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
        }

        internal static void Frame(float dt)
        {
            frame++;
            Time.frameCount = frame;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.scaledDelta = dt * Time.timeScale;
            Time.time += Time.scaledDelta;
            Input.BeginFrame();
            RunStarts();
            fixedAccumulator += Time.scaledDelta;
            // Steps run until the accumulator is spent, with no cap like Unity's
            // Time.maximumDeltaTime. A 1-second frame at the 0.02 default runs 50 FixedUpdate and
            // physics steps in that one frame.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                foreach (var mb in Running()) if (mb.enabledState) Call(mb, "FixedUpdate");
                Physics2DWorld.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            foreach (var mb in Running()) if (mb.enabledState) Call(mb, "Update");
            RunCoroutines();
            foreach (var t in Live<Component>().OfType<IEngineTick>().ToList())
                if (!((Component)t).destroyed) t.EngineTick(Time.scaledDelta, dt);
            foreach (var mb in Running()) if (mb.enabledState) Call(mb, "LateUpdate");
            ProcessDestroys();
            if (pendingScene >= 0) LoadSceneNow(pendingScene);
            components.RemoveAll(c => c.destroyed);
            gameObjects.RemoveAll(g => g.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var due = destroyQueue.Where(e => e.Value <= Time.time).ToList();
                if (due.Count == 0) return;
                destroyQueue.RemoveAll(e => e.Value <= Time.time);
                foreach (var e in due) DestroyNow(e.Key);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                var tree = Subtree(g);
                foreach (var t in tree) t.dying = true;
                foreach (var t in tree) foreach (var c in t.components.ToList()) RefreshEnabled(c);
                foreach (var t in tree)
                    foreach (var mb in t.components.OfType<MonoBehaviour>().ToList())
                        if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                foreach (var t in tree)
                {
                    foreach (var c in t.components)
                    {
                        c.destroyed = true;
                        if (c is MonoBehaviour mb) StopCoroutines(mb);
                    }
                    t.destroyed = true;
                }
                g.transform.parentField?.childList.Remove(g.transform);
            }
            else if (o is Component c)
            {
                // Destroying a Transform does nothing and logs nothing here, while Unity logs an
                // error that a Transform can't be destroyed.
                if (c is Transform) return;
                if (c.enabledState)
                {
                    c.enabledState = false;
                    if (c is MonoBehaviour m) Call(m, "OnDisable");
                    else c.OnEngineDisable();
                }
                if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
                if (c is MonoBehaviour owner) StopCoroutines(owner);
            }
            else o.destroyed = true;
        }

        // ---- scenes ----

        internal static void RequestScene(int index)
        {
            if (!scenes.ContainsKey(index)) { Debug.LogError("Scene " + index + " is not registered"); return; }
            pendingScene = index;
        }

        internal static void LoadSceneNow(int index)
        {
            pendingScene = -1;
            var entry = scenes[index];
            foreach (var g in gameObjects.ToList())
                if (!g.destroyed && g.transform.parentField == null && !g.persistent && !g.isAsset) DestroyNow(g);
            destroyQueue.RemoveAll(e => e.Key.destroyed);
            var survivors = gameObjects.Where(g => !g.destroyed && g.transform.parentField == null && g.persistent).ToList();
            activeScene = new Scene(index, entry.Key);
            Build(entry.Value);
            SceneManager.RaiseLoaded(activeScene);
            foreach (var g in survivors)
                foreach (var t in Subtree(g))
                    foreach (var mb in t.components.OfType<MonoBehaviour>().ToList())
                        if (mb.enabledState && !Call(mb, "OnLevelWasLoaded", index)) Call(mb, "OnLevelWasLoaded");
            ProcessDestroys();
        }

        /// <summary>Drops every object but the prefab assets, without callbacks (tests start afresh).</summary>
        internal static void Reset()
        {
            foreach (var g in gameObjects.Where(g => !g.transform.root.go.isAsset).ToList())
            {
                foreach (var c in g.components) c.destroyed = true;
                g.destroyed = true;
            }
            components.RemoveAll(c => c.destroyed);
            gameObjects.RemoveAll(g => g.destroyed);
            coroutines.Clear();
            destroyQueue.Clear();
            pending.Clear();
            pendingSet.Clear();
            pendingScene = -1;
            fixedAccumulator = 0;
            Time.time = Time.unscaledTime = 0;
            Time.timeScale = 1;
            Input.Clear();
            SceneManager.ClearHandlers();
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<Object, Object>();
            suspended++;
            try
            {
                var root = CloneTree(source, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                if (parent != null) root.transform.SetParent(parent, worldStays);
                if (position.HasValue)
                {
                    root.transform.position = position.Value;
                    root.transform.rotation = rotation.Value;
                }
                return original is GameObject ? root : map[original];
            }
            finally
            {
                suspended--;
                if (suspended == 0) ProcessPending();
            }
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var rect = src.transform as RectTransform;
            var g = new GameObject(src.name, rect != null ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            {
                tag = src.tag, layer = src.layer, activeField = src.activeField
            };
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            if (rect != null)
            {
                ((RectTransform)g.transform).anchoredPosition = rect.anchoredPosition;
                ((RectTransform)g.transform).sizeDelta = rect.sizeDelta;
            }
            foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed).ToList())
            {
                var copy = g.AddComponent(c.GetType());
                map[c] = copy;
                if (c is Behaviour b) ((Behaviour)copy).enabledField = b.enabledField;
            }
            foreach (var child in src.transform.childList.Where(t => !t.destroyed).ToList())
                CloneTree(child.go, map).transform.SetParent(g.transform, false);
            return g;
        }

        static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;

        /// <summary>
        /// The scripts' public and [SerializeField] fields, as the engine serializes them; for the
        /// engine's own components every field not marked [NonSerialized].
        /// </summary>
        static FieldInfo[] SerializedFields(Type type)
        {
            if (fields.TryGetValue(type, out var found)) return found;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsNotSerialized && (IsEngine(f.DeclaringType)
                        || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly))));
            return fields[type] = list.ToArray();
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
                if (TryCopy(f.GetValue(src), map, IsEngine(f.DeclaringType), out var value)) f.SetValue(dst, value);
        }

        static bool TryCopy(object v, Dictionary<Object, Object> map, bool engine, out object result)
        {
            result = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o) { result = map.TryGetValue(o, out var m) ? m : o; return true; }
            if (v is UnityEventBase e) { result = e.Clone(x => map.TryGetValue(x, out var m) ? m : x); return true; }
            var t = v.GetType();
            if (v is Array a)
            {
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    if (TryCopy(a.GetValue(i), map, engine, out var item)) copy.SetValue(item, i);
                result = copy;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v)
                    if (TryCopy(x, map, engine, out var item)) copy.Add(item);
                result = copy;
                return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !IsEngine(t) && t.Namespace?.StartsWith("System") != true)
            {
                result = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, result, map);
                return true;
            }
            return engine;
        }
    }

    /// <summary>What the host program (and the tests) use to play the engine's part.</summary>
    public static class EngineHost
    {
        public static readonly List<string> Printed = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested;
        public static bool Echo = true;

        /// <summary>Messages of the stand-ins (a share intent, a quit, a score report).</summary>
        public static void Print(string line)
        {
            Printed.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        public static void RegisterScene(int buildIndex, string name, Action build) =>
            EngineRuntime.scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);

        /// <summary>Loads a scene at once (the start of the game).</summary>
        public static void LoadScene(int buildIndex) => EngineRuntime.LoadSceneNow(buildIndex);

        /// <summary>Objects made inside wake only once the whole build is done.</summary>
        public static void Build(Action build) => EngineRuntime.Build(build);

        /// <summary>Marks a root object as a prefab asset: it never runs and is never found.</summary>
        public static GameObject Asset(GameObject root)
        {
            root.isAsset = true;
            return root;
        }

        public static void Resource(string path, Object asset) => Resources.registry[path] = asset;

        public static void Frame(float deltaTime = 1f / 60f) => EngineRuntime.Frame(deltaTime);

        /// <summary>Runs the game this many seconds at 60 frames a second.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds * 60); i < n && !QuitRequested; i++) Frame();
        }

        public static void Key(KeyCode key) => Input.Press(key);
        public static void Axis(string name, float value) => Input.axes[name] = value;

        /// <summary>Every object of the running game, inactive ones included.</summary>
        public static IEnumerable<GameObject> Objects() => EngineRuntime.AllGameObjects();

        public static void Reset()
        {
            EngineRuntime.Reset();
            PlayerPrefs.Reload();
            Printed.Clear();
            Errors.Clear();
            QuitRequested = false;
        }
    }

    public static class Time
    {
        internal static float scaledDelta;
        internal static bool inFixedStep;
        public static float time { get; internal set; }
        public static float deltaTime => inFixedStep ? fixedDeltaTime : scaledDelta;
        public static float unscaledDeltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// Unlike Unity's wall-clock value, this is the sum of the deltas passed to Frame. It
        /// stands still within a frame, and a Run of 2 seconds reads 2 whatever real time went by.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static void Press(KeyCode key) => queued.Add(key);
        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(queued);
            queued.Clear();
        }
        internal static void Clear() { queued.Clear(); down.Clear(); axes.Clear(); }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Returns the host's value as set, at once and with no smoothing or gravity, unlike
        /// Unity's keyboard axes. A name never set gives 0, where Unity throws for an axis that is
        /// not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
    }

    public static class Application
    {
        /// <summary>The folder of the save and PlayerPrefs: GAME_DATA, else ~/.local/share/music-shooter.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GAME_DATA");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "music-shooter");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// Stored only: the host decides each frame's length, so unlike in Unity this limits
        /// nothing.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit()
        {
            // Unlike Unity, nothing stops at once. The flag only ends EngineHost.Run before its
            // next frame, and a host calling Frame directly keeps going.
            EngineHost.QuitRequested = true;
            EngineHost.Print("Application.Quit");
        }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// The quality level and vSyncCount are only stored here and change nothing, unlike in
        /// Unity.
        /// </summary>
        static int level = 5;
        public static int vSyncCount { get; set; }
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() => level;
    }

    /// <summary>Kept in a file of the data folder, written at each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        static Dictionary<string, string> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var parts = line.Split('\t');
                        if (parts.Length == 2) data[Uri.UnescapeDataString(parts[0])] = Uri.UnescapeDataString(parts[1]);
                    }
                return data;
            }
        }

        internal static void Reload() { data = null; }
        /// <summary>
        /// Each set rewrites the whole file at once, while Unity keeps changes in memory until Save
        /// or a normal quit.
        /// </summary>
        static void Set(string key, string value)
        {
            Data[key] = value;
            File.WriteAllLines(FilePath, Data.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }

        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public static int GetInt(string key, int defaultValue = 0) =>
            Data.TryGetValue(key, out var v) && int.TryParse(v, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) ? v : defaultValue;
        public static void DeleteAll()
        {
            data = new Dictionary<string, string>();
            if (File.Exists(FilePath)) File.Delete(FilePath);
        }
        /// <summary>
        /// Empty, as every Set has already written the file.
        /// </summary>
        public static void Save() { }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        /// <summary>What the host registered under that path, else null.</summary>
        public static T Load<T>(string path) where T : Object => registry.TryGetValue(path, out var o) ? o as T : null;
        /// <summary>
        /// Does nothing, where Unity frees unreferenced assets and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message)
        {
            EngineHost.Errors.Add(message?.ToString());
            Console.Error.WriteLine("Error: " + message);
        }
        public static void LogException(Exception e)
        {
            EngineHost.Errors.Add(e.ToString());
            Console.Error.WriteLine("Exception: " + e);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(int buildIndex, string name) { this.buildIndex = buildIndex; this.name = name; }
        public int buildIndex { get; }
        public string name { get; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        /// <summary>
        /// Always reports LoadSceneMode.Single, since no additive load exists here.
        /// </summary>
        internal static void RaiseLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        internal static void ClearHandlers() { sceneLoaded = null; }
        public static Scene GetActiveScene() => EngineRuntime.activeScene;
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => EngineRuntime.RequestScene(sceneBuildIndex);
        /// <summary>
        /// Matches only a registered name exactly, where Unity also accepts a scene's path.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            var found = EngineRuntime.scenes.Where(s => s.Value.Key == sceneName).Select(s => (int?)s.Key).FirstOrDefault();
            if (found.HasValue) EngineRuntime.RequestScene(found.Value);
            else Debug.LogError("Scene '" + sceneName + "' is not registered");
        }
    }
}
