// Stands in for the engine's object model: Object (null rule, Instantiate, Destroy, Find), GameObject, Component,
// Behaviour, MonoBehaviour (coroutines, Invoke) and ScriptableObject.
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
        static int nextId;
        [NonSerialized] internal int id = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objName = "";
        public virtual string name { get => objName; set => objName = value ?? ""; }
        public int GetInstanceID() => id;
        public override int GetHashCode() => id;
        public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, default, default, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Clone(original, parent, false, default, default, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, true, position, rotation, true);

        public static void Destroy(Object obj) { if (!Dead(obj)) Runtime.pendingDestroy.Add(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // For a child object, or a component on one, this stub moves the whole root hierarchy
            // to the kept scene; Unity logs a warning that DontDestroyOnLoad only works for root
            // GameObjects.
            if (go != null) Runtime.SetScene(go.transform.root.gameObject, SceneManager.ddol);
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => Runtime.Find(typeof(T), false).Cast<T>().ToArray();
        public static Object FindObjectOfType(Type t) => Runtime.Find(t, false).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type t) => Runtime.Find(t, false).ToArray();
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> comps = new List<Component>();
        [NonSerialized] internal Transform tf;
        [NonSerialized] internal bool selfActive = true, sleeping;
        [NonSerialized] internal SceneData sceneData;
        [NonSerialized] string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, components != null && components.Contains(typeof(RectTransform)), false)
        {
            if (components != null) foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool rect, bool asleep)
        {
            this.name = name; sleeping = asleep;
            tf = rect ? new RectTransform() : new Transform();
            tf.go = this; comps.Add(tf);
            Runtime.Register(this);
        }

        public Transform transform => tf;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here, and null becomes "Untagged"; Unity throws when the
        /// tag is not defined in the project's tag list.
        /// </summary>
        public string tag { get => tagName; set => tagName = value ?? "Untagged"; }
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (tf.p == null || tf.p.go.activeInHierarchy);
        public bool CompareTag(string t) => tagName == t;
        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy; selfActive = value;
            if (was != activeInHierarchy) Runtime.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            if (t == typeof(Transform)) return tf;
            if (t == typeof(RectTransform)) { if (!(tf is RectTransform)) ReplaceTransform(); return tf; }
            if (t.IsAbstract || !typeof(Component).IsAssignableFrom(t)) { Debug.LogError("Cannot add component of type " + t.Name); return null; }
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { r.m_Type0, r.m_Type1 })
                    if (req != null && !req.IsAbstract && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = this; comps.Add(c);
            Runtime.Added(c);
            Runtime.Refresh(c);
            return c;
        }
        void ReplaceTransform()
        {
            var old = tf; var rt = new RectTransform { go = this, lp = old.lp, lr = old.lr, ls = old.ls, p = old.p, kids = old.kids };
            foreach (var k in rt.kids) k.p = rt;
            if (old.p != null) old.p.kids[old.p.kids.IndexOf(old)] = rt;
            comps[0] = rt; tf = rt; old.destroyed = true;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t) => Runtime.Comps(this, t).FirstOrDefault();
        public T[] GetComponents<T>() => Runtime.Comps(this, typeof(T)).Cast<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Runtime.InChildren(this, typeof(T), includeInactive).Cast<T>().ToArray();
        public T GetComponentInParent<T>(bool includeInactive = false) => Runtime.InParent(this, typeof(T), includeInactive).Cast<T>().FirstOrDefault();

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var path = name.TrimStart('/'); int i = path.IndexOf('/'); var first = i < 0 ? path : path.Substring(0, i);
                foreach (var g in Runtime.Live(false)) if (g.tf.p == null && g.name == first)
                    { var t = i < 0 ? g.tf : g.tf.Find(path.Substring(i + 1)); if (t != null && t.go.activeInHierarchy) return t.go; }
                return null;
            }
            return Runtime.Live(false).FirstOrDefault(g => g.name == name);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken, started, live;
        internal virtual bool On => true;
        public GameObject gameObject => go;
        public Transform transform => go?.tf;
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.CompareTag(t);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type t) => go.GetComponent(t);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal override bool On => m_Enabled;
        public bool enabled { get => m_Enabled; set { if (m_Enabled == value) return; m_Enabled = value; Runtime.Refresh(this); } }
        public bool isActiveAndEnabled => live;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Runtime.FindMethod(GetType(), methodName, 0);
            if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
            return Runtime.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in Runtime.coroutines) if (c.owner == this && c.stack.Count > 0 && c.stack.First() == routine) c.done = true; }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
        public void StopCoroutine(string methodName) { foreach (var c in Runtime.coroutines) if (c.owner == this && c.method == methodName) c.done = true; }
        public void StopAllCoroutines() { foreach (var c in Runtime.coroutines) if (c.owner == this) c.done = true; }

        public void Invoke(string methodName, float time) => Runtime.invokes.Add((this, methodName, Time.time + time));
        public void CancelInvoke() => Runtime.invokes.RemoveAll(i => i.owner == this);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Every construction registers the asset silently here, even with plain new; Unity warns
        /// that a ScriptableObject must be created with CreateInstance instead of new.
        /// </summary>
        public ScriptableObject() { Runtime.assets.Add(this); }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type t)
        {
            var so = (ScriptableObject)Activator.CreateInstance(t, true);
            Runtime.Call(so, "Awake"); Runtime.Call(so, "OnEnable");
            return so;
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner; internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait; internal string method; internal bool done; internal float until; internal int frame;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // Instantiate: clones a hierarchy with its components; serialized fields are copied and references that point
    // into the original hierarchy are pointed into the clone.
    static class Cloner
    {
        static readonly Assembly Own = typeof(Object).Assembly;

        internal static Object Clone(Object orig, Transform parent, bool pose, Vector3 pos, Quaternion rot, bool worldStays)
        {
            if (orig == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (orig is ScriptableObject so)
            {
                var c = (ScriptableObject)Activator.CreateInstance(so.GetType(), true); map[so] = c;
                CopyFields(so, c, map); c.name = so.name + "(Clone)";
                return c;
            }
            var src = orig as GameObject ?? (orig as Component)?.gameObject;
            if (src == null) throw new ArgumentException("Cannot instantiate " + orig);
            var list = new List<GameObject>();
            var root = Build(src, map, list);
            foreach (var kv in map.ToList()) if (kv.Key is Component sc) CopyFields(sc, (Component)kv.Value, map);
            root.name = src.name + "(Clone)";
            var scene = parent != null ? parent.go.sceneData : Runtime.building ?? SceneManager.active;
            foreach (var g in list) g.sceneData = scene;
            var rt = root.tf; var st = src.tf;
            if (parent != null) { rt.p = parent; parent.kids.Add(rt); }
            if (pose) { rt.position = pos; rt.rotation = rot; }
            else if (parent == null || worldStays)
            {
                rt.position = st.position; rt.rotation = st.rotation;
                if (parent != null) rt.localScale = Runtime.Div(st.lossyScale, parent.lossyScale);
            }
            if (Runtime.building != null) Runtime.buildCreated.AddRange(list);
            else { foreach (var g in list) g.sleeping = false; Runtime.RefreshTree(root); }
            return (Object)map[orig];
        }

        static GameObject Build(GameObject src, Dictionary<object, object> map, List<GameObject> list)
        {
            var g = new GameObject(src.name, src.tf is RectTransform, true) { tag = src.tag, layer = src.layer, selfActive = src.selfActive, isStatic = src.isStatic };
            list.Add(g); map[src] = g; map[src.tf] = g.tf;
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g; g.comps.Add(n); map[c] = n; Runtime.Added(n);
            }
            foreach (var k in src.tf.kids)
            {
                if (k.go.destroyed) continue;
                var child = Build(k.go, map, list); child.tf.p = g.tf; g.tf.kids.Add(child.tf);
            }
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (t.Assembly != Own && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))) continue;
                    f.SetValue(dst, Copy(f.GetValue(src), map));
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.Assembly == Own || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            var t = v.GetType();
            if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
            if (t.IsPrimitive || t.IsEnum || v is string || v is Type || v is MemberInfo) return v;
            if (!t.IsValueType && map.TryGetValue(v, out var done)) return done;
            if (v is Delegate d)
            {
                Delegate res = null;
                foreach (var x in d.GetInvocationList())
                {
                    var nt = x.Target == null ? null : x.Target is Object || x.Target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute)) ? Copy(x.Target, map) : x.Target;
                    res = Delegate.Combine(res, nt == x.Target ? x : Delegate.CreateDelegate(x.GetType(), nt, x.Method));
                }
                return res;
            }
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length); map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
                return na;
            }
            if (!t.IsValueType && !t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != Own && !t.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute))) return v;
            if (t.IsValueType && Plain(t)) return v;
            var n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            if (!t.IsValueType) map[v] = n;
            for (var bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
                foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(n, Copy(f.GetValue(v), map));
            return n;
        }

        static readonly Dictionary<Type, bool> plain = new Dictionary<Type, bool>();
        static bool Plain(Type t)
        {
            if (plain.TryGetValue(t, out var p)) return p;
            plain[t] = true;
            return plain[t] = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .All(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType.IsValueType && Plain(f.FieldType));
        }
    }
}
