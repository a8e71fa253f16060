// Stands in for the engine's legacy Animation (clips played by name, queued, reversed with a negative speed; each clip's
// AnimationEvents are sent to the object's scripts as its time passes them) and the Animator (keeps its parameters).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
    }

    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> evs = new List<AnimationEvent>();
        public float length { get; set; } // setter host-only: the engine reads a clip's length from its curves
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
        public AnimationEvent[] events => evs.ToArray();
        public void AddEvent(AnimationEvent e) { evs.Add(e); evs.Sort((a, b) => a.time.CompareTo(b.time)); }
    }

    public class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public bool enabled { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length => clip.length;
        public float normalizedTime { get => length > 0 ? time / length : 0f; set => time = value * length; }
    }

    public class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();
        List<string> queue = new List<string>();
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });
        }
        public bool isPlaying => states.Any(s => s.enabled);

        void OnEnable() { if (playAutomatically && clip != null && !isPlaying) Play(); }

        // The default clip, or the first added one when no default clip is set.
        public bool Play() { var s = clip != null ? states.FirstOrDefault(x => x.clip == clip) : states.FirstOrDefault(); return s != null && Play(s.name); }
        public bool Play(string animation)
        {
            var s = this[animation];
            if (s == null) { Debug.Log($"The animation state {animation} could not be played because it couldn't be found!"); return false; }
            queue.Clear();
            foreach (var o in states) if (o != s && o.enabled) { o.enabled = false; o.time = 0; }
            s.enabled = true;
            return true;
        }
        /// <summary>
        /// The queued state is returned as is, unlike Unity, which plays a queued clip through a
        /// new copy of its state.
        /// </summary>
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers)
        {
            var s = this[animation];
            if (s == null) return null;
            if (queue == QueueMode.PlayNow || !isPlaying) { Play(animation); s.time = s.speed < 0 ? s.length : 0; }
            else this.queue.Add(animation);
            return s;
        }
        public void Stop() { queue.Clear(); foreach (var s in states) { s.enabled = false; s.time = 0; } }

        internal static void AdvanceAll() { foreach (var a in Runtime.animations.ToArray()) if (a.live && !a.destroyed) a.Advance(Time.deltaTime); }

        void Advance(float dt)
        {
            foreach (var s in states.ToArray())
            {
                if (!s.enabled || destroyed) continue;
                float len = s.length, prev = s.time, cur = prev + dt * s.speed;
                var wrap = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode != WrapMode.Default ? wrapMode : WrapMode.Once;
                // PingPong wraps like Loop here and restarts from the start, unlike Unity, which
                // plays it back and forth.
                bool loop = wrap == WrapMode.Loop || wrap == WrapMode.PingPong;
                bool forward = s.speed >= 0, end = forward ? cur >= len : cur <= 0;
                if (!end) { Fire(s, prev, cur, false); s.time = cur; continue; }
                if (loop && len > 0)
                {
                    Fire(s, prev, forward ? len : 0, false);
                    s.time = forward ? cur % len : len + cur % len;
                    Fire(s, forward ? 0 : len, s.time, false);
                    continue;
                }
                Fire(s, prev, forward ? len : 0, true);
                if (wrap == WrapMode.ClampForever) { s.time = forward ? len : 0; continue; }
                s.enabled = false; s.time = 0;
                if (queue.Count > 0 && !isPlaying)
                {
                    var next = this[queue[0]]; queue.RemoveAt(0);
                    if (next != null) { next.enabled = true; next.time = next.speed < 0 ? next.length : 0; }
                }
            }
        }

        // Events in [from, to) going forward, (to, from] going back; the clip's end is included when it is reached.
        // A receiver taking a parameter gets the AnimationEvent.
        void Fire(AnimationState s, float from, float to, bool reachedEnd)
        {
            foreach (var e in s.clip.events)
            {
                bool hit = from <= to ? e.time >= from && (e.time < to || reachedEnd && e.time <= to) : e.time <= from && (e.time > to || reachedEnd && e.time >= to);
                if (!hit || !gameObject.activeInHierarchy) continue;
                if (!Runtime.SendMessage(gameObject, e.functionName, e))
                    Debug.LogError($"'{name}' AnimationEvent '{e.functionName}' on animation '{s.name}' has no receiver! Are you missing a component?");
            }
        }
    }

    /// <summary>
    /// Parameters are only stored. No controller or state machine runs, unlike Unity's Animator, so
    /// setting them moves nothing.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> values = new Dictionary<int, object>();
        public static int StringToHash(string name) { unchecked { uint h = 2166136261; foreach (char c in name) h = (h ^ c) * 16777619; return (int)h; } }
        T Get<T>(string name) => values.TryGetValue(StringToHash(name), out var v) && v is T t ? t : default;
        public void SetTrigger(int id) => values[id] = true;
        public void SetInteger(string name, int v) => values[StringToHash(name)] = v;
        public bool GetBool(string name) => Get<bool>(name);
        public int GetInteger(string name) => Get<int>(name);
    }
}
