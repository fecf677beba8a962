// Stand-in for Unity's engine: Object, GameObject, Component, Transform, MonoBehaviour and their lifecycle, plain and written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        /// <summary>
        /// Unlike Unity, where Equals follows the same rule as ==, this stub compares references
        /// only, so a destroyed object's Equals(null) gives false here, while == null gives true.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Lifecycle.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Lifecycle.Instantiate(original, true, position, rotation);
        }

        // Marks the object; it goes at the end of the frame.
        public static void Destroy(Object obj)
        {
            if ((object)obj != null && !obj.destroyed && !Lifecycle.destroyQueue.Contains(obj))
            {
                Lifecycle.destroyQueue.Add(obj);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Lifecycle.objects)
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is T found && !c.destroyed)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;

        public GameObject(string name)
        {
            this.name = name;
            Lifecycle.objects.Add(this);
            transform = (Transform)Lifecycle.Attach(this, typeof(Transform));
        }

        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelfValue && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }

        // Unity's old property: true when active in the hierarchy.
        public bool active { get { return activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (activeSelfValue != value)
            {
                activeSelfValue = value;
                Lifecycle.Refresh(this);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = Lifecycle.Attach(this, componentType);
            if (c is MonoBehaviour mb)
            {
                Lifecycle.RefreshBehaviour(mb);
            }
            return c;
        }

        public void SendMessage(string methodName)
        {
            Lifecycle.SendMessage(this, methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            Lifecycle.SendMessage(this, methodName, value);
        }

        /// <summary>
        /// The name is compared whole, so a name containing '/' is matched literally in this stub,
        /// unlike Unity, which reads it as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Lifecycle.objects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }

    // Thrown, as in Unity, when a script reaches through a destroyed component.
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public T GetComponent<T>()
        {
            if (destroyed)
            {
                throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
            }
            return owner.GetComponent<T>();
        }

        public void SendMessage(string methodName)
        {
            Lifecycle.SendMessage(owner, methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            Lifecycle.SendMessage(owner, methodName, value);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue != value)
                {
                    enabledValue = value;
                    if (this is MonoBehaviour mb)
                    {
                        Lifecycle.RefreshBehaviour(mb);
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal MethodInfo[] callbacks;
        internal bool awoken;
        internal bool isOn;     // OnEnable called and OnDisable not yet
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Lifecycle.invokes.Add(new Lifecycle.Invocation { owner = this, method = methodName, due = Time.now + time });
        }

        public bool IsInvoking(string methodName)
        {
            return Lifecycle.invokes.Exists(inv => inv.owner == this && inv.method == methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Lifecycle.StartCoroutine(this, routine);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal double resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        internal Vector3 lossyScale
        {
            get { return parentT == null ? localScl : Scale(parentT.lossyScale, localScl); }
        }

        public Transform parent
        {
            get { return parentT; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Appends to the new parent's children and keeps the world placement.
        public void SetParent(Transform parent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (parentT != null)
            {
                parentT.children.Remove(this);
            }
            parentT = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            position = worldPosition;
            rotation = worldRotation;
            localScl = parent == null ? worldScale : Scale(worldScale, Reciprocal(parent.lossyScale));
            Lifecycle.Refresh(gameObject);
        }

        // Moves along the transform's own axes, as Unity's default Space.Self does.
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPos + localRot * Scale(localScl, p);
            return parentT == null ? local : parentT.TransformPoint(local);
        }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = parentT == null ? p : parentT.InverseTransformPoint(p);
            return Scale(Quaternion.Inverse(localRot) * (local - localPos), Reciprocal(localScl));
        }

        static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        static Vector3 Reciprocal(Vector3 v)
        {
            return new Vector3(v.x == 0f ? 0f : 1f / v.x, v.y == 0f ? 0f : 1f / v.y, v.z == 0f ? 0f : 1f / v.z);
        }
    }

    // The engine's bookkeeping: objects, callbacks by name, destruction, invokes, coroutines and cloning.
    internal static class Lifecycle
    {
        internal const int Awake = 0, OnEnable = 1, Start = 2, FixedUpdate = 3, Update = 4, LateUpdate = 5, OnGUI = 6,
            OnDisable = 7, OnDestroy = 8, OnMouseOver = 9, OnMouseExit = 10, OnMouseDown = 11,
            OnTriggerEnter2D = 12, OnTriggerExit2D = 13;

        static readonly string[] callbackNames =
        {
            "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnGUI", "OnDisable", "OnDestroy",
            "OnMouseOver", "OnMouseExit", "OnMouseDown", "OnTriggerEnter2D", "OnTriggerExit2D"
        };

        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<Type, MethodInfo[]> callbackCache = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        const double Epsilon = 1e-6;

        internal static Component Attach(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb)
            {
                mb.callbacks = Callbacks(type);
                behaviours.Add(mb);
            }
            return c;
        }

        // --- callbacks found by name, private or public, the most derived first ---

        static MethodInfo[] Callbacks(Type type)
        {
            if (!callbackCache.TryGetValue(type, out MethodInfo[] found))
            {
                found = new MethodInfo[callbackNames.Length];
                for (int i = 0; i < found.Length; i++)
                {
                    found[i] = FindMethod(type, callbackNames[i], i >= OnTriggerEnter2D ? 1 : 0);
                }
                callbackCache[type] = found;
            }
            return found;
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameters)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        internal static void Call(MonoBehaviour mb, int callback, object argument = null)
        {
            MethodInfo m = mb.callbacks == null ? null : mb.callbacks[callback];
            if (m != null)
            {
                // A callback written as an IEnumerator is only called here and its returned
                // enumerator is dropped, so none of its body runs; Unity runs a Start written that
                // way as a coroutine.
                Run(m, mb, callback >= OnTriggerEnter2D ? new[] { argument } : null);
            }
        }

        // Calls a script; an exception is printed and kept, and the frame goes on.
        internal static void Run(MethodInfo m, object target, object[] arguments)
        {
            try
            {
                m.Invoke(target, arguments);
            }
            catch (Exception e)
            {
                Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        internal static void Report(Exception e)
        {
            Host.exceptions.Add(e);
            string frame = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + " " + frame);
        }

        internal static void RunPhase(int callback)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.isOn && !mb.destroyed)
                {
                    Call(mb, callback);
                }
            }
        }

        // Start for every enabled behaviour that has not started; new ones made meanwhile start in the same pass.
        internal static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                MonoBehaviour[] batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (!mb.started && mb.isOn && !mb.destroyed)
                    {
                        mb.started = true;
                        Call(mb, Start);
                    }
                }
            }
        }

        // --- activation: brings each behaviour's Awake/OnEnable/OnDisable in line with its object ---

        internal static void Refresh(GameObject root)
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            Collect(root.transform, found);
            foreach (MonoBehaviour mb in found)
            {
                RefreshBehaviour(mb);
            }
        }

        static void Collect(Transform t, List<MonoBehaviour> found)
        {
            foreach (Component c in t.gameObject.components)
            {
                if (c is MonoBehaviour mb)
                {
                    found.Add(mb);
                }
            }
            foreach (Transform child in t.children)
            {
                Collect(child, found);
            }
        }

        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.owner == null)
            {
                return;
            }
            if (!mb.awoken && mb.gameObject.activeInHierarchy)
            {
                mb.awoken = true;
                Call(mb, Awake);
            }
            bool active = mb.gameObject.activeInHierarchy;
            bool on = active && mb.enabledValue && !mb.destroyed;
            if (on && !mb.isOn)
            {
                mb.isOn = true;
                if (!mb.started && !startQueue.Contains(mb))
                {
                    startQueue.Add(mb);
                }
                Call(mb, OnEnable);
            }
            else if (!on && mb.isOn)
            {
                mb.isOn = false;
                if (!active)
                {
                    // Deactivating an object stops its coroutines and invokes.
                    coroutines.RemoveAll(co => co.owner == mb);
                    invokes.RemoveAll(inv => inv.owner == mb);
                }
                Call(mb, OnDisable);
            }
        }

        // --- destruction ---

        internal static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
            objects.RemoveAll(go => go.destroyed);
            behaviours.RemoveAll(mb => mb.destroyed);
        }

        internal static void DestroyAll()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parentT == null)
                {
                    DestroyNow(go);
                }
            }
            destroyQueue.Clear();
            objects.RemoveAll(go => go.destroyed);
            behaviours.RemoveAll(mb => mb.destroyed);
            startQueue.RemoveAll(mb => mb.destroyed);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is GameObject go)
            {
                List<MonoBehaviour> found = new List<MonoBehaviour>();
                Collect(go.transform, found);
                foreach (MonoBehaviour mb in found)
                {
                    if (mb.isOn)
                    {
                        mb.isOn = false;
                        Call(mb, OnDisable);
                    }
                }
                foreach (MonoBehaviour mb in found)
                {
                    if (mb.awoken)
                    {
                        Call(mb, OnDestroy);
                    }
                }
                MarkDestroyed(go.transform);
                if (go.transform.parentT != null)
                {
                    go.transform.parentT.children.Remove(go.transform);
                }
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.isOn)
                    {
                        mb.isOn = false;
                        Call(mb, OnDisable);
                    }
                    if (mb.awoken)
                    {
                        Call(mb, OnDestroy);
                    }
                }
                c.destroyed = true;
                c.owner.components.Remove(c);
            }
            else if (!(o is Transform))
            {
                // Destroying a Transform does nothing here and prints nothing, whereas Unity
                // refuses with a logged error telling the caller to destroy the game object
                // instead.
                o.destroyed = true;
            }
        }

        static void MarkDestroyed(Transform t)
        {
            t.gameObject.destroyed = true;
            foreach (Component c in t.gameObject.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb)
                {
                    mb.isOn = false;
                }
            }
            foreach (Transform child in t.children)
            {
                MarkDestroyed(child);
            }
        }

        // --- messages, invokes and coroutines ---

        internal static void SendMessage(GameObject go, string methodName, object value)
        {
            bool received = false;
            if (go.activeInHierarchy)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        MethodInfo m = FindMethod(mb.GetType(), methodName, 0) ?? FindMethod(mb.GetType(), methodName, 1);
                        if (m != null)
                        {
                            received = true;
                            Run(m, mb, m.GetParameters().Length == 0 ? null : new[] { value });
                        }
                    }
                }
            }
            if (!received)
            {
                Console.Error.WriteLine("SendMessage " + methodName + " has no receiver on " + go.name + "!");
            }
        }

        internal static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (Time.now + Epsilon < inv.due)
                {
                    continue;
                }
                invokes.Remove(inv);
                if (inv.owner == null || !inv.owner.gameObject.activeInHierarchy)
                {
                    continue;
                }
                MethodInfo m = FindMethod(inv.owner.GetType(), inv.method, 0);
                if (m == null)
                {
                    Console.Error.WriteLine("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                    continue;
                }
                Run(m, inv.owner, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = mb, routine = routine };
            if (!mb.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds waits that long.
        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
                co.done = true;
                return;
            }
            // Any yielded value other than WaitForSeconds waits just one frame in this stub,
            // unlike Unity, where yielding a Coroutine waits until that coroutine finishes.
            co.resumeFrame = Host.Frame + 1;
            co.resumeAt = co.routine.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0.0;
        }

        internal static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                }
                else if (Host.Frame >= co.resumeFrame && Time.now + Epsilon >= co.resumeAt)
                {
                    Advance(co);
                }
            }
            coroutines.RemoveAll(co => co.done);
        }

        // --- Instantiate: clones the hierarchy, then points references inside it at the clone ---

        internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject;
            if ((object)source == null && original is Component component)
            {
                source = component.owner;
            }
            if (source == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneObject(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            if (place)
            {
                clone.transform.localPos = position;
                clone.transform.localRot = rotation;
            }
            Refresh(clone);
            return map[original];
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.activeSelfValue = source.activeSelfValue;
            map[source] = go;
            map[source.transform] = go.transform;
            Transform from = source.transform, to = go.transform;
            if (parent == null)
            {
                to.localPos = from.position;
                to.localRot = from.rotation;
            }
            else
            {
                to.localPos = from.localPos;
                to.localRot = from.localRot;
                to.parentT = parent;
                parent.children.Add(to);
            }
            to.localScl = from.localScl;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    map[c] = Attach(go, c.GetType());
                }
            }
            foreach (Transform child in from.children)
            {
                CloneObject(child.gameObject, to, map);
            }
            return go;
        }

        // Every field of the script and its base classes, as Unity's serializer would fill them.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in Fields(t))
                {
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
            if (from is Behaviour b)
            {
                ((Behaviour)to).enabledValue = b.enabledValue;
            }
        }

        // The engine's components keep all but their runtime state (marked NonSerialized); a script keeps what
        // Unity's serializer keeps, its public or [SerializeField] fields of serializable types, the rest starts anew.
        static FieldInfo[] Fields(Type t)
        {
            if (!fieldCache.TryGetValue(t, out FieldInfo[] fields))
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                fields = Array.FindAll(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    f => !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && (engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && Serializable(f.FieldType))));
                fieldCache[t] = fields;
            }
            return fields;
        }

        static bool Serializable(Type type)
        {
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && Serializable(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                return type.GetGenericTypeDefinition() == typeof(List<>) && Serializable(type.GetGenericArguments()[0]);
            }
            return typeof(Object).IsAssignableFrom(type) || (type.Assembly == typeof(Object).Assembly && type.IsValueType)
                || (type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object clone) ? clone : o;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                if (array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            // A plain serializable class or struct field holding a reference type is handed back
            // unchanged, so the clone shares that instance with the original; Unity serializes
            // such fields inline, so its clone gets its own copy.
            return value;
        }

        internal static void Clear()
        {
            objects.Clear();
            behaviours.Clear();
            startQueue.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            coroutines.Clear();
        }
    }
}
