// Stands in for the engine's scene management: SceneManager, Scene, LoadSceneMode and AsyncOperation.
// A scene's content comes from the builder the host registered with Engine.RegisterScene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Scene loads and unloads are queued as operations, and ProcessPending runs them at a frame's
    /// start in queue order. A load runs the builder registered for the scene name while
    /// Runtime.building points at the new scene, then wakes the objects that builder created. A
    /// Single load first unloads every loaded scene.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName; internal LoadSceneMode mode; internal bool sync; internal SceneData unload;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        internal void Finish() { progress = 1f; isDone = true; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal class SceneData
    {
        static int next;
        internal readonly string name; internal readonly int handle = ++next; internal bool loaded;
        internal SceneData(string name) { this.name = name; }
    }

    public struct Scene : IEquatable<Scene>
    {
        internal SceneData d;
        internal Scene(SceneData d) { this.d = d; }
        public string name => d?.name;
        public bool isLoaded => d != null && d.loaded;
        public bool Equals(Scene o) => d == o.d;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => d?.handle ?? 0;
        public static bool operator ==(Scene a, Scene b) => a.d == b.d;
        public static bool operator !=(Scene a, Scene b) => a.d != b.d;
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<SceneData> loaded = new List<SceneData>();
        internal static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        internal static SceneData active, ddol, prefabs;
        static SceneManager() => ResetState();
        internal static void ResetState()
        {
            loaded.Clear(); pending.Clear();
            ddol = new SceneData("DontDestroyOnLoad") { loaded = true };
            prefabs = new SceneData("");
            active = new SceneData("Untitled") { loaded = true };
            loaded.Add(active);
        }

        public static Scene GetActiveScene() => new Scene(active);
        public static Scene GetSceneByName(string name) => new Scene(loaded.FirstOrDefault(s => s.name == name));
        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go.transform.parent != null) { Debug.LogError("Gameobject is not a root in a scene"); return; }
            if (scene.isLoaded) Runtime.SetScene(go, scene.d);
        }

        public static void LoadScene(string sceneName) => Queue(sceneName, LoadSceneMode.Single, true);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(sceneName, mode, false);
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded || loaded.Count < 2) { Debug.LogError("Unloading the last loaded scene or an invalid scene is not supported."); return null; }
            var op = new AsyncOperation { unload = scene.d };
            pending.Add(op);
            return op;
        }

        static AsyncOperation Queue(string name, LoadSceneMode mode, bool sync)
        {
            if (!builders.ContainsKey(name))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var op = new AsyncOperation { sceneName = name, mode = mode, sync = sync };
            pending.Add(op);
            return op;
        }

        // Runs at the start of a frame: in order, each allowed operation activates; a load whose
        // activation is not allowed stays at 90%, and the operations queued behind it wait at 0.
        internal static void ProcessPending()
        {
            bool blocked = false;
            foreach (var op in pending.ToArray())
            {
                if (blocked) continue;
                // Progress jumps straight to 0.9 the first time an operation is processed, whereas
                // Unity's rises gradually as the load proceeds.
                if (op.progress < 0.9f) op.progress = 0.9f;
                if (op.unload == null && !op.sync && !op.allowSceneActivation) { blocked = true; continue; }
                pending.Remove(op);
                if (op.unload != null) Unload(op.unload); else Load(op.sceneName, op.mode);
                op.Finish();
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) foreach (var s in loaded.ToArray()) Unload(s);
            var sd = new SceneData(name);
            loaded.Add(sd);
            if (mode == LoadSceneMode.Single || !active.loaded) active = sd;
            var (pb, pc) = (Runtime.building, Runtime.buildCreated);
            Runtime.building = sd; Runtime.buildCreated = new List<GameObject>();
            try { builders[name](); } catch (Exception e) { Runtime.Report(e); }
            var created = Runtime.buildCreated;
            (Runtime.building, Runtime.buildCreated) = (pb, pc);
            sd.loaded = true;
            Runtime.WakeAll(created);
        }

        static void Unload(SceneData s)
        {
            foreach (var g in Runtime.Roots(s)) Runtime.Kill(g);
            s.loaded = false; loaded.Remove(s);
            if (active == s && loaded.Count > 0) active = loaded[0];
        }
    }
}
