// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour). The engine itself cannot be had here; this keeps a scene of
// objects, copies them on Instantiate and runs the message methods that the scripts define.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        [NonSerialized] internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Returns only the name; Unity's ToString also adds the type in parentheses after the
        /// name.
        /// </summary>
        public override string ToString() { return name; }

        public static Object Instantiate(Object original) { return Instantiate(original, null); }

        public static Object Instantiate(Object original, Transform parent)
        {
            // Only GameObjects and Components can be copied here. Any other Object fails this cast
            // with an InvalidCastException, while Unity copies any Object.
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            GameObject copy = Cloner.Clone(source);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            else SceneRoots.Add(copy);
            EngineLoop.Activate(copy);
            return original is Component ? copy.GetComponent(original.GetType()) : copy;
        }

        /// <summary>
        /// The rotation argument is ignored here. The position is also set only after the copy is
        /// activated, so its Awake and OnEnable see the original's position. Unity places and
        /// rotates the copy before either of them runs.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            GameObject go = copy is Component c ? c.gameObject : (GameObject)copy;
            go.transform.position = position;
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static void Destroy(Object obj) { if (obj) EngineLoop.toDestroy.Add(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : (GameObject)target;
            go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in GameObject.AllActive())
            {
                if (type == typeof(GameObject)) return go;
                Component c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        /// <summary>Components of the type on active objects, in hierarchy order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.AllActive().SelectMany(go => typeof(T) == typeof(GameObject) ? new Object[] { go } : go.components.Where(c => c is T && !c.destroyed).Cast<Object>()).Cast<T>().ToArray();
        }

        internal static List<GameObject> SceneRoots => EngineLoop.roots;
    }

    public class GameObject : Object
    {
        internal static bool buildingAsset;
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool keptOnLoad;
        [NonSerialized] internal bool isAsset;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            // Every object gets a RectTransform as its transform here, whereas a new GameObject in
            // Unity gets a plain Transform.
            transform = AddInternal(typeof(RectTransform)) as Transform;
            isAsset = buildingAsset;
            if (inScene && !isAsset) SceneRoots.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject.activeSelf || t.gameObject.destroyed) return false;
                    if (t.parent == null) return !t.gameObject.isAsset && SceneRoots.Contains(t.gameObject);
                }
                return false;
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            if (!value) EngineLoop.Deactivate(this);
            activeSelf = value;
            if (value) EngineLoop.Activate(this);
        }

        internal void SetActiveQuiet(bool value) { activeSelf = value; }

        public Component AddComponent(Type type)
        {
            Component c = AddInternal(type);
            if (activeInHierarchy && !EngineLoop.Deferring) EngineLoop.Awaken(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddInternal(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            return c;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) where T : Component
        {
            foreach (GameObject go in transform.Descendants(includeInactive)) { T c = go.GetComponent<T>(); if (c != null) return c; }
            return null;
        }

        /// <summary>
        /// Compares the strings only. Unity reports an error for a tag that is not defined, which
        /// this stub never does.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        /// <summary>Active objects of the scene, parents before children, in hierarchy order.</summary>
        internal static IEnumerable<GameObject> AllActive()
        {
            foreach (GameObject root in SceneRoots.ToArray())
                foreach (GameObject go in root.transform.Descendants(false))
                    yield return go;
        }

        /// <summary>
        /// Matches the whole name only. Unity also accepts a path with slashes through the
        /// hierarchy, which finds nothing here unless an object's name contains those slashes.
        /// </summary>
        public static GameObject Find(string name)
        {
            return AllActive().FirstOrDefault(go => go.name == name);
        }

        /// <summary>
        /// A tag that no object has gives null here, while Unity throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return AllActive().FirstOrDefault(go => go.tag == tag);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) where T : Component { return go.GetComponentInChildren<T>(includeInactive); }
        public bool CompareTag(string t) { return go.tag == t; }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && go != null && go.activeInHierarchy && mb.awoken)
                    mb.SendMessageByName(value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => isEnabled && go.activeInHierarchy;
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float resumeAt;
        internal int resumeFrame;
        internal bool done;
        internal MonoBehaviour owner;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        [NonSerialized] internal readonly List<EngineLoop.Invocation> invokes = new List<EngineLoop.Invocation>();

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new EngineLoop.Invocation { method = methodName, at = Time.time + time, repeat = repeatRate });
        }

        public void CancelInvoke() { invokes.Clear(); }
        public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
        public bool IsInvoking(string methodName) { return invokes.Any(i => i.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + go.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = this };
            co.stack.Push(routine);
            coroutines.Add(co);
            EngineLoop.Step(co);
            return co;
        }

        public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.done = true; coroutines.Clear(); }

        public static void print(object message) { Debug.Log(message); }

        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methodCache[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a message method found by name, private ones too, passing the argument where it takes one.</summary>
        internal void SendMessageByName(string name, object arg = null)
        {
            MethodInfo m = FindMethod(GetType(), name);
            if (m == null) return;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Select((p, i) => i == 0 && arg != null ? arg : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
            EngineLoop.Guard(() =>
            {
                object result = m.Invoke(this, args);
                if (result is IEnumerator routine) StartCoroutine(routine);
            });
        }
    }

    /// <summary>Copies a GameObject hierarchy the way Instantiate does: serialized fields copied,
    /// references into the copied hierarchy pointed at the copy.</summary>
    static class Cloner
    {
        public static GameObject Clone(GameObject source)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject copy = CopyTree(source, map, pairs);
            foreach ((Component from, Component to) in pairs) CopyFields(from, to, map);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject dst = new GameObject(src.name, false);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.SetActiveQuiet(src.activeSelf);
            map[src] = dst;
            foreach (Component c in src.components)
            {
                Component n = c is Transform ? dst.transform : dst.AddInternal(c.GetType());
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in src.transform.children.ToArray())
            {
                GameObject childCopy = CopyTree(child.gameObject, map, pairs);
                childCopy.transform.AttachTo(dst.transform);
            }
            return dst;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Fields are copied whatever their type. So a public field of a type Unity
                    // does not serialize, such as a Dictionary, is shared with the copy instead of
                    // being left at its initial value.
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !engineType) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Delegate d && d.Target != null && map.TryGetValue(d.Target, out object target))
                return Delegate.CreateDelegate(d.GetType(), target, d.Method);
            if (value is Events.UnityEvent e)
            {
                var copy = (Events.UnityEvent)Activator.CreateInstance(e.GetType());
                foreach (Events.UnityAction call in e.listeners) copy.listeners.Add((Events.UnityAction)Remap(call, map));
                return copy;
            }
            if (value is Array arr)
            {
                Array copy = (Array)arr.Clone();
                if (!arr.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Other references, such as instances of plain serializable classes, end up shared
            // between the original and the copy, where Unity gives the copy its own deep copy.
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
