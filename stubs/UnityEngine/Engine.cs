// Stand-in for the Unity engine's player loop: it is not part of Unity's API. The program (player/)
// or a test drives it: scene builders stand in for scene files, Frame() runs one frame the way
// Unity orders its messages (Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, destroy, loads).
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
        /// <summary>Seconds of one frame.</summary>
        public static float frameTime = 1f / 60f;
        /// <summary>Exceptions thrown by the game's scripts, logged as Unity logs them.</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        /// <summary>Host names the WWW class sends elsewhere, e.g. "scores.example" to "http://127.0.0.1:5005".</summary>
        public static readonly Dictionary<string, string> hosts = new Dictionary<string, string>();
        public static bool quitRequested;
        /// <summary>Counts changes to the set of objects and components, for the queries' caches.</summary>
        internal static int version;

        internal static readonly Dictionary<int, KeyValuePair<string, Action>> builders = new Dictionary<int, KeyValuePair<string, Action>>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static Scene.Data building;
        class Invocation { public MonoBehaviour mb; public string method; public float due, repeat; }
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static float fixedAccum;

        /// <summary>Forgets every object, scene, input and clock: a fresh start of the engine.</summary>
        public static void Reset()
        {
            foreach (MonoBehaviour mb in behaviours) mb.destroyed = true;
            behaviours.Clear(); invokes.Clear(); destroyQueue.Clear(); errors.Clear(); builders.Clear();
            SceneManager.ResetScenes();
            Time.ResetClock();
            Input.ResetInput();
            AudioSource.all.Clear();
            Physics.ResetPhysics();
            Animation.all.Clear();
            UI.InputField.all.Clear();
            // The fixed seed of 1 makes UnityEngine.Random give the same sequence after every
            // reset, unlike Unity, which seeds it differently on each run.
            Random.rng = new System.Random(1);
            quitRequested = false;
            fixedAccum = 0f;
        }

        /// <summary>Registers the builder that stands in for the scene file of a build index.</summary>
        public static void Register(int buildIndex, string sceneName, Action build)
        {
            builders[buildIndex] = new KeyValuePair<string, Action>(sceneName, build);
        }

        /// <summary>Builds objects into the active scene as a scene file would: Awake comes after all are made.</summary>
        public static void Build(Action build) { BuildInto(SceneManager.active, build); }

        /// <summary>A prefab asset: an object outside every scene, never woken, that Instantiate copies.</summary>
        public static GameObject Prefab(string name)
        {
            Scene.Data keep = building;
            building = SceneManager.assets;
            GameObject go = new GameObject(name);
            building = keep;
            return go;
        }

        /// <summary>Loads a build index at once, as LoadSceneAsync would when its load has finished.</summary>
        public static void Load(int buildIndex) { SceneManager.LoadNow(buildIndex, LoadSceneMode.Single); }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
        public static void Run(float seconds) { Frames(Mathf.CeilToInt(seconds / frameTime)); }

        public static void Frame()
        {
            // Every frame lasts exactly frameTime seconds, whatever real time passes, unlike
            // Unity, whose deltaTime follows the measured time of each frame.
            Time.Advance(frameTime);
            Input.NextFrame();
            StartPending();
            fixedAccum += Time.deltaTime;
            // No cap applies, unlike Unity's Time.maximumDeltaTime: with frameTime set to 0.1 and
            // a fixedDeltaTime of 0.02, each frame runs five fixed steps.
            while (fixedAccum >= Time.fixedDeltaTime)
            {
                fixedAccum -= Time.fixedDeltaTime;
                float dt = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in Running()) Call(mb, "FixedUpdate", null, false);
                Physics.Step(Time.fixedDeltaTime);
                Time.deltaTime = dt;
            }
            foreach (MonoBehaviour mb in Running()) Call(mb, "Update", null, false);
            RunInvokes();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || mb.coroutines.Count == 0) continue;
                foreach (Coroutine c in mb.coroutines.ToArray())
                    if (!c.done && c.Ready()) Guard(c.Step);
                mb.coroutines.RemoveAll(c => c.done);
            }
            foreach (MonoBehaviour mb in Running()) Call(mb, "LateUpdate", null, false);
            AudioSource.AdvanceAll(frameTime);
            Animation.AdvanceAll(frameTime);
            Video.VideoPlayer.AdvanceAll(frameTime);
            DestroyDue();
            SceneManager.AdvanceLoads();
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.started && mb.enabled && mb.go.activeInHierarchy) yield return mb;
        }

        static void StartPending()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                MonoBehaviour[] todo = behaviours.Where(mb => !mb.destroyed && !mb.started && mb.awoken && mb.enabled && mb.go.activeInHierarchy).ToArray();
                if (todo.Length == 0) return;
                foreach (MonoBehaviour mb in todo)
                {
                    if (mb.destroyed || mb.started) continue;
                    mb.started = true;
                    Call(mb, "Start", null, false);
                }
            }
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                errors.Add(e);
                Debug.LogError(e);
            }
        }

        static MethodInfo Method(Type t, string name)
        {
            (Type, string) key = (t, name);
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methods[key] = m;
            return m;
        }

        /// <summary>Sends a message by name, as the engine and SendMessage do; true when the script has it.</summary>
        public static bool Call(Component c, string name, object arg, bool withArg)
        {
            if (c.GetType().Assembly == typeof(Engine).Assembly) return false;
            MethodInfo m = Method(c.GetType(), name);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
            Guard(() =>
            {
                object r = m.Invoke(c, args);
                if (r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
            });
            return true;
        }

        /// <summary>Delivers a physics message (OnTriggerEnter, OnCollisionEnter...) to every script on the object.</summary>
        public static void Send(GameObject target, string message, object arg)
        {
            if (target == null || !target.activeInHierarchy) return;
            foreach (Component c in target.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed && ((MonoBehaviour)c).enabled) Call(c, message, arg, true);
        }

        internal static Scene.Data SceneForNew()
        {
            return building ?? SceneManager.active;
        }

        internal static void BuildInto(Scene.Data scene, Action build)
        {
            Scene.Data keep = building;
            building = scene;
            try { build(); }
            finally { building = keep; }
            if (keep == null) foreach (GameObject go in scene.objects.ToArray()) if (go.transform.parent == null) Wake(go);
        }

        /// <summary>
        /// Gives null serialized fields the values Unity's serializer gives them: empty arrays, lists
        /// and strings, and new instances of serializable classes.
        /// </summary>
        public static void FillSerialized(object o, int depth)
        {
            for (Type k = o.GetType(); k != null && k.Assembly != typeof(Engine).Assembly && k != typeof(object); k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.GetValue(o) != null) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    Type t = f.FieldType;
                    if (t == typeof(string)) f.SetValue(o, "");
                    else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
                    else if (depth < 6 && t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                             && t.Assembly != typeof(object).Assembly && t.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object n = Activator.CreateInstance(t);
                        FillSerialized(n, depth + 1);
                        f.SetValue(o, n);
                    }
                }
        }

        internal static void Added(Component c)
        {
            FillSerialized(c, 0);
            version++;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            behaviours.Add(mb);
            if (building != null || !c.go.activeInHierarchy) return;
            WakeOne(mb);
        }

        static void WakeOne(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null, false); }
            if (!mb.destroyed && mb.enabled && !mb.onEnabled && mb.go.activeInHierarchy) { mb.onEnabled = true; Call(mb, "OnEnable", null, false); }
        }

        /// <summary>Awake and OnEnable for every script of an object and its children that is now active.</summary>
        internal static void Wake(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy || building != null) return;
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour) WakeOne((MonoBehaviour)c);
            foreach (Transform t in go.transform.Children()) Wake(t.gameObject);
        }

        internal static void Activated(GameObject go) { version++; Wake(go); }

        internal static void Deactivating(GameObject go)
        {
            version++;
            if (!go.activeInHierarchy) return;
            foreach (Transform t in go.transform.Children()) Deactivating(t.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null) continue;
                foreach (Coroutine co in mb.coroutines) co.done = true;
                if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable", null, false); }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.go.activeInHierarchy || !mb.awoken || building != null) return;
            if (value && !mb.onEnabled) { mb.onEnabled = true; Call(mb, "OnEnable", null, false); }
            if (!value && mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable", null, false); }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { mb = mb, method = method, due = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(i => i.mb == (object)mb && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return invokes.Any(i => i.mb == (object)mb && i.method == method);
        }
        static void RunInvokes()
        {
            foreach (Invocation i in invokes.OrderBy(i => i.due).ToArray())
            {
                if (!invokes.Contains(i) || i.due > Time.time) continue;
                if (i.mb.destroyed) { invokes.Remove(i); continue; }
                if (i.repeat > 0f) i.due += i.repeat; else invokes.Remove(i);
                Call(i.mb, i.method, null, false);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
        static void DestroyDue()
        {
            foreach (KeyValuePair<Object, float> p in destroyQueue.ToArray())
            {
                if (p.Value > Time.time) continue;
                destroyQueue.Remove(p);
                DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            version++;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                Deactivating(go);
                DestroyTree(go);
                if (go.transform.parent != null) go.transform.parent.Children().Remove(go.transform);
                return;
            }
            Component c = obj as Component;
            if (c == null) { obj.destroyed = true; return; }
            if (c is Transform) { DestroyNow(c.go); return; }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable", null, false); }
            if (mb != null && mb.awoken) Call(mb, "OnDestroy", null, false);
            c.destroyed = true;
            c.go.components.Remove(c);
            behaviours.Remove(mb);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform t in go.transform.Children().ToArray()) DestroyTree(t.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken) Call(mb, "OnDestroy", null, false);
                c.destroyed = true;
                if (mb != null) behaviours.Remove(mb);
            }
            go.destroyed = true;
            go.scene.objects.Remove(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i <= SceneManager.loaded.Count; i++)
            {
                List<GameObject> objects = i < SceneManager.loaded.Count ? SceneManager.loaded[i].objects : SceneManager.dontDestroy.objects;
                for (int j = 0; j < objects.Count; j++)
                    if (!objects[j].destroyed) yield return objects[j];
            }
        }

        internal static List<Object> FindAll(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
            }
            return found;
        }

        // ---- Instantiate: copies the object, its children and components with their field values.
        internal static Object Clone(Object original, Transform parent, Vector3 position, Quaternion rotation, bool placed)
        {
            GameObject srcGo = original is Component ? ((Component)original).gameObject : original as GameObject;
            // An asset that is neither a GameObject nor a component comes back as the same object,
            // unlike Unity, whose Instantiate returns a new copy of it.
            if (srcGo == null) return original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Scene.Data scene = parent != null ? parent.gameObject.scene : (building ?? SceneManager.active);
            Scene.Data keep = building;
            building = scene;
            GameObject copy;
            try
            {
                copy = CopyTree(srcGo, scene, map);
                foreach (KeyValuePair<Object, Object> p in map.ToArray())
                    if (p.Key is Component) CopyFields(p.Key, p.Value, map);
            }
            finally { building = keep; }
            copy.name = srcGo.name + "(Clone)";
            version++;
            Transform tr = copy.transform;
            if (parent != null) tr.SetParent(parent, false);
            if (placed) { tr.position = position; tr.rotation = rotation; }
            Wake(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Scene.Data scene, Dictionary<Object, Object> map)
        {
            Transform t = (Transform)Activator.CreateInstance(src.transform.GetType(), true);
            GameObject go = new GameObject(src.name, scene, t);
            go.tag = src.tag; go.layer = src.layer;
            if (!src.activeSelf) go.SetActive(false);
            map[src] = go;
            map[src.transform] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AddInternal(n);
                if (n is MonoBehaviour) behaviours.Add((MonoBehaviour)n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.Children())
            {
                GameObject cc = CopyTree(child.gameObject, scene, map);
                cc.transform.SetParent(t, false);
            }
            return go;
        }

        static readonly object Skip = new object();

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type k = from.GetType(); k != null && k != typeof(object); k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    bool engine = k.Assembly == typeof(Engine).Assembly;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    object v = CopyValue(f.GetValue(from), map, 0);
                    if (v != Skip) f.SetValue(to, v);
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            Object o = v as Object;
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Array a = v as Array;
            if (a != null)
            {
                Array n = (Array)a.Clone();
                if (a.Rank == 1) for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map, depth + 1); n.SetValue(e == Skip ? a.GetValue(i) : e, i); }
                return n;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) { object c = CopyValue(e, map, depth + 1); n.Add(c == Skip ? e : c); }
                return n;
            }
            if (depth < 8 && t.IsSerializable && !(v is Delegate) && t.Assembly != typeof(object).Assembly && t.GetConstructor(Type.EmptyTypes) != null)
            {
                object n = Activator.CreateInstance(t);
                CopyFields(v, n, map);
                return n;
            }
            return Skip;
        }
    }
}
