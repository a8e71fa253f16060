// Stands in for the engine's player loop: the object registry, waking (Awake/OnEnable/Start) in execution order,
// the frame (FixedUpdate, physics, Update, coroutines, Invoke, animation, LateUpdate, deferred destroy) and the
// host-only Engine class that steps it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Host-only members: not engine API. The host (and tests) drive the engine through this class.
    public static class Engine
    {
        public const float FrameTime = 0.02f;               // host-only: one frame = 0.02 s unscaled, one FixedUpdate per frame when timeScale > 0
        public static event Action Resetting;               // host-only: raised at the end of Reset so stand-ins clear static state
        public static event Action FrameTick;               // host-only: raised every frame after Update/coroutines and before LateUpdate

        // host-only: destroy everything (no callbacks), unload scenes, reset Time/Input/Cursor/Screen/Quality/Application
        // and seed Random from the clock, as the engine does at its start.
        public static void Reset()
        {
            foreach (var g in Runtime.objects) { g.destroyed = true; foreach (var c in g.comps) { c.destroyed = true; c.live = false; } }
            foreach (var a in Runtime.assets) a.destroyed = true;
            Runtime.objects.Clear(); Runtime.assets.Clear(); Runtime.behaviours.Clear(); Runtime.animations.Clear();
            Runtime.coroutines.Clear(); Runtime.invokes.Clear(); Runtime.pendingDestroy.Clear(); Runtime.errors.Clear();
            Runtime.building = null;
            SceneManager.ResetState(); Time.ResetState(); Input.ResetState(); Random.InitState((int)DateTime.Now.Ticks); Physics.ResetState();
            Cursor.ResetState(); Screen.ResetState(); QualitySettings.ResetState(); Application.ResetState();
            Resetting?.Invoke();
        }

        // host-only: run exactly one frame.
        public static void Step()
        {
            Time.Advance();
            SceneManager.ProcessPending();
            Runtime.RunLife(Runtime.Start);
            if (Time.timeScale > 0)
            {
                Time.inFixed = true;
                Runtime.RunLife(Runtime.FixedUpdate);
                Physics.Simulate();
                Runtime.Resume(1);
                Time.inFixed = false;
            }
            Runtime.RunLife(Runtime.Update);
            Runtime.Resume(2);
            Runtime.RunInvokes();
            Animation.AdvanceAll();
            if (FrameTick != null) foreach (Action a in FrameTick.GetInvocationList()) Runtime.Guard(a);
            Runtime.RunLife(Runtime.LateUpdate);
            Runtime.ProcessDestroys();
            Input.EndFrame();
        }

        // host-only: run frames for that many unscaled seconds.
        public static void Run(float seconds) { int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3); for (int i = 0; i < n; i++) Step(); }

        // host-only: the builder creates the scene's objects when the scene loads.
        public static void RegisterScene(string name, Action builder) => SceneManager.builders[name] = builder;

        // host-only: moves go (and children) out of any scene: it never wakes and Find* does not see it.
        // Mark a prefab before adding components at run time (inside a scene builder the order does not matter).
        public static GameObject MarkPrefab(GameObject go)
        {
            if (go.tf.p != null) { go.tf.p.kids.Remove(go.tf); go.tf.p = null; }
            Runtime.SetScene(go, SceneManager.prefabs);
            return go;
        }
        public static bool IsPrefab(GameObject go) => go != null && go.sceneData == SceneManager.prefabs; // host-only

        // host-only: a script's place in the project's Script Execution Order settings (as DefaultExecutionOrder);
        // set it before the scene that adds the script is built.
        public static void SetExecutionOrder(Type script, int order) => Runtime.orderSettings[script] = order;

        // host-only: exceptions thrown by scripts (the engine logs them and goes on); cleared by Reset.
        public static IReadOnlyList<Exception> Errors => Runtime.errors;
    }

    static class Runtime
    {
        internal const int Awake = 0, OnEnable = 1, Start = 2, Update = 3, FixedUpdate = 4, LateUpdate = 5, OnDisable = 6, OnDestroy = 7;
        static readonly string[] LifeNames = { "Awake", "OnEnable", "Start", "Update", "FixedUpdate", "LateUpdate", "OnDisable", "OnDestroy" };
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<ScriptableObject> assets = new List<ScriptableObject>();
        internal static readonly List<Component> behaviours = new List<Component>();
        internal static readonly List<Animation> animations = new List<Animation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Exception> errors = new List<Exception>();
        internal static SceneData building;
        internal static List<GameObject> buildCreated;

        class TypeData { internal MethodInfo[] life = new MethodInfo[LifeNames.Length]; internal int order; internal bool loops; }
        static readonly Dictionary<Type, TypeData> types = new Dictionary<Type, TypeData>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        static TypeData Data(Type t)
        {
            if (types.TryGetValue(t, out var d)) return d;
            d = new TypeData();
            for (int i = 0; i < LifeNames.Length; i++) d.life[i] = FindMethod(t, LifeNames[i], 0);
            d.loops = d.life[Start] != null || d.life[Update] != null || d.life[FixedUpdate] != null || d.life[LateUpdate] != null;
            d.order = t.GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;
            return types[t] = d;
        }
        internal static readonly Dictionary<Type, int> orderSettings = new Dictionary<Type, int>();
        internal static int Order(Component c) => orderSettings.TryGetValue(c.GetType(), out var o) ? o : Data(c.GetType()).order;

        // argc: number of parameters, or -1 for a method taking none or one.
        internal static MethodInfo FindMethod(Type t, string name, int argc)
        {
            if (methods.TryGetValue((t, name, argc), out var m)) return m;
            for (var bt = t; m == null && bt != null && bt != typeof(Object); bt = bt.BaseType)
                foreach (var x in bt.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (x.Name == name && (argc < 0 ? x.GetParameters().Length <= 1 : x.GetParameters().Length == argc) && !x.ContainsGenericParameters) { m = x; break; }
            return methods[(t, name, argc)] = m;
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            errors.Add(e);
            Console.Error.WriteLine(e);
        }
        internal static void Guard(Action a) { try { a(); } catch (Exception e) { Report(e); } }
        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); } catch (Exception e) { Report(e); return null; }
        }
        internal static void Call(object target, string name) { var m = FindMethod(target.GetType(), name, 0); if (m != null) Invoke(m, target, null); }
        static void Life(Component c, int i)
        {
            var m = Data(c.GetType()).life[i];
            if (m == null) return;
            var r = Invoke(m, c, null);
            // Any lifecycle method that returns an IEnumerator is started as a coroutine here,
            // Awake, Update and OnEnable included. Unity accepts this for Start but reports an
            // error when Awake or Update is written as a coroutine, so such a script runs in this
            // stub and fails in the engine.
            if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
        }

        internal static void Register(GameObject g)
        {
            objects.Add(g);
            g.sceneData = building ?? SceneManager.active;
            if (building != null && !g.sleeping) { g.sleeping = true; buildCreated.Add(g); }
        }
        internal static void Added(Component c)
        {
            if (c is Animation a) animations.Add(a);
            var d = Data(c.GetType());
            if (!d.loops) return;
            int i = behaviours.Count;
            while (i > 0 && Order(behaviours[i - 1]) > Order(c)) i--;
            behaviours.Insert(i, c);
        }

        // Brings a component's Awake/OnEnable/OnDisable up to date with its object's state.
        internal static void Refresh(Component c)
        {
            var g = c.go;
            if (c.destroyed || g == null || g.destroyed) return;
            bool Act() => g.activeInHierarchy && !g.sleeping && g.sceneData != SceneManager.prefabs;
            if (Act() && !c.awoken) { c.awoken = true; Life(c, Awake); if (c.destroyed) return; }
            bool want = Act() && c.awoken && c.On;
            if (want && !c.live) { c.live = true; Life(c, OnEnable); }
            else if (!want && c.live) { c.live = false; Life(c, OnDisable); }
            if (!g.activeInHierarchy && c is MonoBehaviour mb) mb.StopAllCoroutines();
        }
        internal static List<GameObject> Tree(GameObject g) { var l = new List<GameObject>(); void Add(GameObject x) { l.Add(x); foreach (var k in x.tf.kids) Add(k.go); } Add(g); return l; }
        internal static void RefreshTree(GameObject g) { foreach (var x in Tree(g)) foreach (var c in x.comps.ToArray()) Refresh(c); }
        internal static void WakeAll(List<GameObject> list)
        {
            foreach (var g in list) g.sleeping = false;
            foreach (var c in list.SelectMany(g => g.comps).ToList().OrderBy(Order)) Refresh(c);
        }
        internal static void SetScene(GameObject root, SceneData s) { foreach (var g in Tree(root)) g.sceneData = s; RefreshTree(root); }
        internal static List<GameObject> Roots(SceneData s) => objects.Where(g => !g.destroyed && g.sceneData == s && g.tf.p == null).ToList();
        internal static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        internal static IEnumerable<GameObject> Live(bool includeInactive)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                var g = objects[i];
                if (!g.destroyed && !g.sleeping && g.sceneData.loaded && g.sceneData != SceneManager.prefabs && (includeInactive || g.activeInHierarchy)) yield return g;
            }
        }
        // Active objects of loaded scenes (all: every live object, prefabs too), then the ScriptableObjects.
        internal static IEnumerable<Object> Find(Type t, bool all)
        {
            var gos = all ? objects.Where(g => !g.destroyed).ToList() : Live(false).ToList();
            var found = typeof(GameObject).IsAssignableFrom(t) ? gos.Cast<Object>() : gos.SelectMany(g => Comps(g, t)).Cast<Object>();
            return found.Concat(assets.Where(a => !a.destroyed && t.IsInstanceOfType(a))).ToList();
        }
        // g's live components of type t.
        internal static IEnumerable<Component> Comps(GameObject g, Type t) => g.comps.Where(c => !c.destroyed && t.IsInstanceOfType(c));
        internal static IEnumerable<Component> InChildren(GameObject g, Type t, bool inactive)
        {
            if (!inactive && !g.activeInHierarchy) yield break;
            foreach (var c in Comps(g, t)) yield return c;
            foreach (var k in g.tf.kids.ToArray()) foreach (var c in InChildren(k.go, t, inactive)) yield return c;
        }
        internal static IEnumerable<Component> InParent(GameObject g, Type t, bool inactive)
        {
            for (var x = g.tf; x != null; x = x.p)
                if (inactive || x.go.activeInHierarchy) foreach (var c in Comps(x.go, t)) yield return c;
        }

        // Calls the method of that name (taking none or one parameter, given value) on each script of g; false when none has it.
        internal static bool SendMessage(GameObject g, string name, object value)
        {
            bool any = false;
            foreach (var c in g.comps.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                var m = FindMethod(c.GetType(), name, -1);
                if (m == null) continue;
                any = true;
                Invoke(m, c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            return any;
        }

        internal static void RunLife(int i)
        {
            foreach (var c in behaviours.ToArray())
            {
                if (c.destroyed || !c.live) continue;
                if (i == Start) { if (c.started) continue; c.started = true; }
                else if (!c.started) continue;
                Life(c, i);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e, string method)
        {
            if (e == null) return null;
            if (!mb.go.activeInHierarchy) { Debug.LogError($"Coroutine couldn't be started because the the game object '{mb.name}' is inactive!"); return null; }
            var co = new Coroutine { owner = mb, method = method };
            co.stack.Push(e); coroutines.Add(co);
            Advance(co);
            return co;
        }
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek(); bool moved;
                try { moved = top.MoveNext(); } catch (Exception ex) { Report(ex); co.done = true; return; }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); if (co.stack.Count == 0) co.done = true; continue; }
                var y = top.Current;
                if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
                co.wait = y; co.frame = Time.frameCount;
                if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
                return;
            }
        }
        // phase 1: the fixed step, 2: after Update
        internal static void Resume(int phase)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                bool ready = co.wait switch
                {
                    WaitForFixedUpdate _ => phase == 1,
                    _ when phase != 2 => false,
                    WaitForSeconds _ => Time.time >= co.until && Time.frameCount > co.frame,
                    Coroutine c => c.done,
                    AsyncOperation a => a.isDone,
                    _ => Time.frameCount > co.frame,
                };
                if (ready) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }
        internal static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.due > Time.time && !inv.owner.destroyed) continue;
                invokes.Remove(inv);
                if (inv.owner.destroyed) continue;
                var m = FindMethod(inv.owner.GetType(), inv.method, 0);
                if (m == null) Debug.LogError($"Trying to Invoke method: {inv.owner.GetType().Name}.{inv.method} couldn't be called.");
                else Invoke(m, inv.owner, null);
            }
        }

        internal static void Kill(Object o)
        {
            if (o == null) return;
            switch (o)
            {
                case GameObject g: KillGo(g, true); break;
                case Transform t: Debug.LogError("Destroying the transform component is not permitted."); break;
                case Component c: KillComp(c); c.go.comps.Remove(c); break;
                case ScriptableObject s: Call(s, "OnDisable"); Call(s, "OnDestroy"); s.destroyed = true; assets.Remove(s); break;
                default: o.destroyed = true; break;
            }
        }
        static void KillGo(GameObject g, bool detach)
        {
            if (g.destroyed) return;
            foreach (var k in g.tf.kids.ToArray()) KillGo(k.go, false);
            foreach (var c in g.comps.ToArray().Reverse()) KillComp(c);
            g.destroyed = true;
            if (detach && g.tf.p != null) g.tf.p.kids.Remove(g.tf);
        }
        static void KillComp(Component c)
        {
            if (c.destroyed) return;
            if (c.live) { c.live = false; Life(c, OnDisable); }
            if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
            if (c.awoken) Life(c, OnDestroy);
            c.destroyed = true;
        }
        internal static void ProcessDestroys()
        {
            for (int n = 0; n < 100 && pendingDestroy.Count > 0; n++)
            {
                var due = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (var o in due) Kill(o);
            }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(c => c.destroyed);
            animations.RemoveAll(c => c.destroyed);
        }
    }
}
