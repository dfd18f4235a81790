// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour.
// Objects live in the stand-in's scenes; messages (Awake, Start, Update...) are sent by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        [NonSerialized] internal int id = nextId++;
        [NonSerialized] internal bool destroyed;
        string objName = "";

        public virtual string name { get { return objName; } set { objName = value; } }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }
        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (go == null) return;
            go.transform.root.gameObject.MoveToScene(SceneManager.dontDestroy);
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindAll(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = Engine.FindAll(type);
            Array arr = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, null, position, rotation, true);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, null, position, rotation, true);
        }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Engine.Clone(original, parent, Vector3.zero, Quaternion.identity, false);
        }
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original, null, Vector3.zero, Quaternion.identity, false);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Scene.Data scene;
        internal bool everActive;
        bool active = true;
        /// <summary>
        /// A public field that accepts any string, unlike Unity's tag property, which throws when
        /// set to a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            scene = Engine.SceneForNew();
            scene.objects.Add(this);
            AddInternal(new Transform());
        }
        internal GameObject(string name, Scene.Data inScene, Transform t)
        {
            this.name = name;
            scene = inScene;
            scene.objects.Add(this);
            AddInternal(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !scene.isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            if (!value) { Engine.Deactivating(this); active = false; }
            else { active = true; Engine.Activated(this); }
        }

        internal void MoveToScene(Scene.Data s)
        {
            if (scene == s) return;
            scene.objects.Remove(this);
            scene = s;
            s.objects.Add(this);
            foreach (Transform c in transform) c.gameObject.MoveToScene(s);
        }

        internal Component AddInternal(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is Collider) Physics.colliders.Add((Collider)c);
            if (c is Rigidbody) Physics.bodies.Add((Rigidbody)c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!type.IsInstanceOfType(transform)) transform.SwapTo((Transform)Activator.CreateInstance(type, true));
                return transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            AddInternal(c);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            Engine.Added(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        internal Component[] GetComponents() { return components.ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list, bool inactive)
        {
            if (!inactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components) if (c is T && !c.destroyed) list.Add((T)(object)c);
            foreach (Transform t in go.transform) Collect(t.gameObject, list, inactive);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) any |= Engine.Call(c, methodName, value, true);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        /// <summary>
        /// The options argument is passed on to the children but never leads to an error, because
        /// each object is sent DontRequireReceiver; Unity logs an error for RequireReceiver when no
        /// receiver is found.
        /// </summary>
        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver);
            foreach (Transform t in transform) t.gameObject.BroadcastMessage(methodName, options);
        }

        /// <summary>
        /// A leading '/' leaves the first part empty, so it matches only objects whose name is
        /// empty, unlike Unity, where a leading '/' limits the search to root objects.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in Engine.LiveObjects())
                if (go.name == parts[0] && go.activeInHierarchy)
                {
                    if (parts.Length == 1) return go;
                    Transform t = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// A tag that is not defined gives an empty array here (and null from
        /// FindGameObjectWithTag), unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                Engine.EnabledChanged(this, value);
            }
        }
        public bool isActiveAndEnabled { get { return isEnabled && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, onEnabled;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines) if (c.stack.Count > 0 && c.stack.Last() == routine) c.done = true;
        }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.done = true; }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waiting;
        float waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal bool Ready()
        {
            if (waiting is WaitForSeconds) return Time.time >= waitUntil;
            if (waiting is AsyncOperation) return ((AsyncOperation)waiting).isDone;
            if (waiting is WWW) return ((WWW)waiting).isDone;
            if (waiting is Coroutine) return ((Coroutine)waiting).done;
            return true;
        }

        internal void Step()
        {
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext()) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
                waiting = y;
                if (y is WaitForSeconds) waitUntil = Time.time + ((WaitForSeconds)y).seconds;
                return;
            }
            done = true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { internal Type type; public RequireComponent(Type type) { this.type = type; } }

    /// <summary>
    /// Messages go to standard error and can be silenced with quiet; LogError only adds an "ERROR:
    /// " prefix, and no stack trace is written.
    /// </summary>
    public static class Debug
    {
        public static bool quiet;
        public static void Log(object message) { if (!quiet) Console.Error.WriteLine(message); }
        public static void LogError(object message) { if (!quiet) Console.Error.WriteLine("ERROR: " + message); }
    }
}
