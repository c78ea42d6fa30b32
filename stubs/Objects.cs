// Stand-in for the Unity engine's object model: Object (with Unity's null), GameObject, components,
// Transform, MonoBehaviour with its coroutines, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a is null) return b.destroyed;
            if (b is null) return a.destroyed;
            return false;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null);
        /// <summary>
        /// worldPositionStays is ignored, so the copy always keeps the original's world position
        /// and rotation. Unity, when that argument is false, places the copy relative to the new
        /// parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Engine.Clone(original, parent);
        public static void Destroy(Object o) => Engine.Destroy(o);
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type) =>
            Engine.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, while a plain GameObject in Unity gets a
            // Transform.
            transform = new RectTransform();
            Attach(transform);
            isAsset = Engine.buildingAsset;
            if (!isAsset) Engine.Register(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !isAsset && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            var subtree = GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
            var before = subtree.Select(g => g.activeInHierarchy).ToList();
            active = value;
            // Only Awake on activation and stopping coroutines on deactivation happen here. Unity
            // also calls OnEnable and OnDisable on the behaviours whose state changed.
            for (int i = 0; i < subtree.Count; i++)
                if (before[i] != subtree[i].activeInHierarchy)
                    foreach (var c in subtree[i].components.ToArray())
                        if (value) Engine.Awake(c);
                        else if (c is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        void Attach(Component c) { c.owner = this; components.Add(c); }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy) Engine.Awake(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject g, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            found.AddRange(g.components.Where(c => !c.destroyed).OfType<T>());
            foreach (var child in g.transform.children.ToArray()) Collect(child.gameObject, includeInactive, found);
        }

        /// <summary>
        /// The name must match exactly here, while Unity's Find also accepts a slash-separated path
        /// of parent and child names.
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        /// <summary>
        /// A tag that no object has gives null in this stub, while Unity throws when the tag is not
        /// defined in its tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag { get => owner.tag; set => owner.tag = value; }
        public override string name { get => owner.name; set => owner.name = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so setting it calls no OnEnable or OnDisable as Unity's enabled
        /// property does. Only the isActiveAndEnabled checks in Frame and Each notice the change.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && !destroyed && owner.activeInHierarchy;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly IEnumerator routine;
        internal readonly MonoBehaviour owner;
        internal float resumeAt;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        // Runs the routine up to its next yield.
        internal void Step()
        {
            if (done) return;
            if (!routine.MoveNext()) { done = true; return; }
            // Only WaitForSeconds delays the routine. Any other yielded value, a Coroutine
            // included, resumes it at the next coroutine pass, where Unity waits for a yielded
            // Coroutine to finish. A routine started during Start or Update therefore resumes in
            // that same frame, while Unity waits for the next one.
            resumeAt = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            // Starting a coroutine on an inactive object quietly returns a finished coroutine,
            // while Unity logs an error and does not start it.
            if (!gameObject.activeInHierarchy) { co.done = true; return co; }
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine co) { if (co != null) co.done = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (var co in Engine.coroutines.Where(c => c.owner == this && c.routine == routine)) co.done = true; }
        public void StopAllCoroutines() { foreach (var co in Engine.coroutines.Where(c => ReferenceEquals(c.owner, this))) co.done = true; }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// localRotation is the world rotation itself, while in Unity it is relative to the parent,
        /// and the two differ under a rotated parent.
        /// </summary>
        public Quaternion localRotation { get => rotation; set => rotation = value; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Transform parent { get => parentTransform; set => SetParent(value); }

        // A child keeps its own world position: parents only order and activate their children.
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform is null) return;
            var list = parentTransform.children;
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void LookAt(Vector3 target)
        {
            if ((target - position).magnitude > 1e-5f) rotation = Quaternion.LookRotation(target - position);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
    }

    // The scene and its frames: objects, lifecycle calls, coroutines, deferred destroys.
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Action> frameHooks = new List<Action>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool buildingAsset;
        static bool loading;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public const float FrameTime = 1f / 60;

        // Runs after the coroutines of each frame: the tweens, the stores and the ad network hook in here.
        public static void AddFrameHook(Action hook) => frameHooks.Add(hook);

        // Calls back at the end of the frame that is the given seconds (unscaled) from now: the answers of outside services.
        public static void After(float seconds, Action action) => timers.Add((Time.unscaledTime + seconds, action));
        static readonly List<(float at, Action action)> timers = new List<(float, Action)>();

        internal static void Register(GameObject g) => objects.Add(g);
        internal static IEnumerable<GameObject> Objects() => objects.Where(g => !g.destroyed).ToArray();

        // While a scene loads, no Awake runs; EndSceneLoad then awakes every object, as Unity does.
        public static void BeginSceneLoad() => loading = true;
        public static void EndSceneLoad()
        {
            loading = false;
            foreach (var g in Objects()) foreach (var c in g.components.ToArray()) Awake(c);
        }

        internal static void Awake(Component c)
        {
            if (loading || c.awoken || c.destroyed || !c.gameObject.activeInHierarchy) return;
            c.awoken = true;
            Call(c, "Awake");
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        internal static void Call(Component c, string name, object arg = null)
        {
            var m = Method(c.GetType(), name);
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static IEnumerable<Behaviour> Live() => Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToArray();

        static void Each(string name)
        {
            foreach (var b in Live())
                if (b.isActiveAndEnabled && b.started) Call(b, name);
        }

        public static void Frame()
        {
            Time.BeginFrame();
            for (bool more = true; more;)
            {
                more = false;
                foreach (var b in Live())
                    if (b.isActiveAndEnabled && b.awoken && !b.started) { b.started = true; more = true; Call(b, "Start"); }
            }
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-6f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Each("Update");
            foreach (var co in coroutines.ToArray())
                if (!co.done && (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)) co.done = true;
                else if (!co.done && Time.time >= co.resumeAt) co.Step();
            coroutines.RemoveAll(c => c.done);
            foreach (var hook in frameHooks.ToArray()) hook();
            foreach (var timer in timers.Where(t => Time.unscaledTime >= t.at).ToArray()) { timers.Remove(timer); timer.action(); }
            foreach (var o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n && !Application.quitRequested; i++) Frame();
        }

        internal static void Destroy(Object o) { if (o) toDestroy.Add(o); }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in g.components.ToArray()) { if (g.activeInHierarchy) Call(c, "OnDestroy"); c.destroyed = true; }
                g.transform.SetParent(null);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                // Destroying a Transform here destroys its whole GameObject, while Unity refuses
                // to destroy a Transform and logs an error.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c.gameObject.activeInHierarchy) Call(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        // Clears the scene, time and input, as a new start of the program.
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); toDestroy.Clear(); timers.Clear(); Physics.Reset();
            foreach (var hook in resetHooks.ToArray()) hook();
            Time.Reset(); Input.Reset(); Application.quitRequested = false;
        }

        static readonly List<Action> resetHooks = new List<Action>();
        public static void AddResetHook(Action hook) => resetHooks.Add(hook);

        // Instantiate: copies the object with its children and components; references inside the copied tree
        // point at the copies, public and [SerializeField] fields of scripts and all fields of engine parts are copied.
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, parent, map, true);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            foreach (var g in copy.GetComponentsInChildren<Transform>(true)) foreach (var c in g.gameObject.components.ToArray()) Awake(c);
            return original is Component ? map[original] : copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, bool root = false)
        {
            var g = new GameObject(source.name + (root ? "(Clone)" : "")) { tag = source.tag, layer = source.layer };
            map[source] = g;
            map[source.transform] = g.transform;
            g.active = source.active;
            g.transform.position = source.transform.position;
            g.transform.rotation = source.transform.rotation;
            g.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform rs) ((RectTransform)g.transform).pivot = rs.pivot;
            g.transform.SetParent(parent);
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.owner = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var child in source.transform.children.ToArray()) CopyTree(child.gameObject, g.transform, map);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            var engine = typeof(Engine).Assembly;
            // Any value that is neither a copied scene object nor an ICopied part is assigned as
            // it is. A list or array field is then shared by the original and the copy, while
            // Unity gives the copy its own serialized list.
            for (var t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        f.SetValue(to, Remap(f.GetValue(from), map));
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var copy)) return copy;
            if (value is ICopied c) return c.Copy(v => map.TryGetValue(v, out var m) ? m : v);
            return value;
        }
    }

    // Engine parts that hold references of their own (a button's click event) copy themselves on Instantiate.
    internal interface ICopied
    {
        object Copy(Func<Object, Object> remap);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
