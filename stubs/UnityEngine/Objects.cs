// Part of the stand-in for the Unity engine (not Unity): Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, coroutines.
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
        string _name;
        public virtual string name { get => _name; set => _name = value; }
        internal static bool Alive(Object o) => o is not null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        /// <summary>
        /// Two different destroyed objects compare equal here. In Unity, two live references
        /// compare by instance ID, so only a destroyed object against null, or against itself, is
        /// equal.
        /// </summary>
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!Alive(a) && !Alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => Cloner.Clone(original);
        /// <summary>Takes effect at the end of the frame (or after t seconds of scaled time).</summary>
        public static void Destroy(Object obj, float t = 0) { if (obj is not null) Host.pending.Add((obj, Time.t + t)); }
        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject g) g.Kill();
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c) c.Kill();
            else if (obj is not null) obj.destroyed = true;
        }
        /// <summary>GameObjects, or components, on active objects.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var gos = Host.objects.Where(g => !g.destroyed && g.activeInHierarchy).ToArray();
            if (type == typeof(GameObject)) return gos;
            return gos.SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray<Object>();
        }
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (inScene) Host.objects.Add(this);
        }
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Activation only sends Awake, through Host.Changing. Unlike Unity, OnEnable and OnDisable
        /// are not called when an object is activated or deactivated.
        /// </summary>
        public void SetActive(bool value) { if (value != self) Host.Changing(this, () => self = value); }
        /// <summary>
        /// This matches the whole name only. Unity's GameObject.Find also accepts a path of names
        /// joined by '/'.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            // Only Awake runs when the object is active. Unity would also call OnEnable on an
            // enabled behaviour.
            if (activeInHierarchy) Host.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component[] GetComponents(Type type) => components.Where(type.IsInstanceOfType).ToArray();
        /// <summary>This object's and its descendants' components; inactive ones only when asked.</summary>
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(this, type, includeInactive, list);
            return list.ToArray();
        }
        static void Collect(GameObject g, Type type, bool inactive, List<Component> list)
        {
            if (!inactive && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents(type));
            foreach (Transform c in g.transform.children.ToArray()) Collect(c.gameObject, type, inactive, list);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        /// <summary>Calls the named method (any visibility, no or one parameter) on every script of this active object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            bool got = false;
            foreach (Component c in components.ToArray()) if (!c.destroyed) got |= Host.Call(c, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        internal void Kill()
        {
            if (destroyed) return;
            foreach (Transform c in transform.children.ToArray()) c.gameObject.Kill();
            foreach (Component c in components.ToArray()) c.Kill();
            destroyed = transform.destroyed = true;
            transform.parent?.children.Remove(transform);
            Host.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => gameObject.GetComponentsInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);

        internal void Kill()
        {
            if (destroyed) return;
            if (this is Transform) { destroyed = true; return; }
            // Destruction sends only OnDestroy. Unity first calls OnDisable on an enabled
            // behaviour of an active object.
            if (awoken) Host.Call(this, "OnDestroy");
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now, then on from the frame loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Host.Find(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
        }
        public void StopAllCoroutines() { foreach (var c in Host.coroutines) if (c.owner == this) c.done = true; }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    public sealed class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>Setting it keeps the world position, rotation and scale.</summary>
        public Transform parent { get => _parent; set => SetParent(value); }
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (ReferenceEquals(p, _parent)) return;
            Vector3 pos = position, sc = lossyScale;
            Quaternion rot = rotation;
            Host.Changing(gameObject, () =>
            {
                _parent?.children.Remove(this);
                _parent = p;
                p?.children.Add(this);
                if (!worldPositionStays) return;
                position = pos; rotation = rot;
                localScale = p is null ? sc : Div(sc, p.lossyScale);
            });
        }
        public Transform root { get { Transform t = this; while (t._parent is not null) t = t._parent; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public Vector3 TransformPoint(Vector3 p)
        {
            for (Transform t = this; t is not null; t = t._parent) p = t.localRotation * Vector3.Scale(t.localScale, p) + t.localPosition;
            return p;
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent is not null) p = _parent.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
        }
        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent is null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 lossyScale => _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(x, y, z);
            if (relativeTo == Space.Self) localRotation = localRotation * q; else rotation = q * rotation;
        }
        public void Translate(Vector3 v, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? rotation * v : v;
        public void LookAt(Vector3 worldPosition) { if (worldPosition != position) rotation = Quaternion.LookRotation(worldPosition - position); }
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
    }

    /// <summary>Instantiate: copies a hierarchy with its components' serialized fields (public or [SerializeField]);
    /// references into the copied hierarchy point at the copies.</summary>
    static class Cloner
    {
        internal static Object Clone(Object original)
        {
            // Only a GameObject or a Component can be cloned. Any other Object, such as a
            // Material, fails this cast with an InvalidCastException, whereas Unity's Instantiate
            // copies it.
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = Copy(src, map, null);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = src.transform.position;
            root.transform.localRotation = src.transform.rotation;
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && c is not Transform) CopyFields(c, pair.Value, c.GetType(), map, 0);
            root.SetActive(src.self);
            return map[original];
        }
        static GameObject Copy(GameObject s, Dictionary<Object, Object> map, Transform parent)
        {
            var g = new GameObject(s.name) { self = parent is not null && s.self, tag = s.tag, layer = s.layer };
            Transform t = g.transform;
            map[s] = g; map[s.transform] = t;
            t.localPosition = s.transform.localPosition; t.localRotation = s.transform.localRotation; t.localScale = s.transform.localScale;
            if (parent is not null) { t._parent = parent; parent.children.Add(t); }
            foreach (Component c in s.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
            }
            foreach (Transform ch in s.transform.children) Copy(ch.gameObject, map, t);
            return g;
        }
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.Name.StartsWith("<") || f.IsDefined(typeof(SerializeField))) && Kind(f.FieldType))
                        f.SetValue(to, Value(f.GetValue(from), map, depth));
        }
        static bool Kind(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || t.IsArray && Kind(t.GetElementType())
            || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Kind(t.GetGenericArguments()[0])
            || t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !t.IsAbstract && t != typeof(object) && !typeof(Delegate).IsAssignableFrom(t);
        static object Value(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v is null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            if (depth > 7) return null;
            if (v is Array a)
            {
                var r = (Array)a.Clone();
                for (int i = 0; i < r.Length; i++) r.SetValue(Value(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (v is IList l)
            {
                var r = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) r.Add(Value(e, map, depth + 1));
                return r;
            }
            object copy = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, copy, v.GetType(), map, depth + 1);
            return copy;
        }
    }
}
