// Stands in for the LeanTween package: LeanTween (scale, alphaCanvas, delayedCall, cancel),
// LTDescr (setOnComplete, setEase, setEasePunch, setLoopPingPong, uniqueId) and the LeanTweenType
// eases the scripts use (linear, easeOutExpo, punch). Tweens advance on the engine's frame loop in
// scaled time, set the animated value each frame and run their completion callback at the end; a
// tween whose object was destroyed stops silently.
using System;
using UnityEngine;

public enum LeanTweenType
{
    linear, easeOutExpo, punch
}

public class LTDescr
{
    static int nextId;
    internal UnityEngine.Object owner;
    internal bool hasOwner;
    internal float time, delay, passed;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal int pingPongLoops;
    internal Action begin;
    internal Action<float> apply;
    internal Action onComplete;
    internal bool started, done;

    public int uniqueId { get; }

    internal LTDescr() { uniqueId = ++nextId; }

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setEasePunch() { ease = LeanTweenType.punch; return this; }
    public LTDescr setLoopPingPong(int loops = -1) { pingPongLoops = loops == 0 ? 1 : loops; return this; }

    internal void Advance(float dt)
    {
        if (done) return;
        if (hasOwner && owner == null) { done = true; return; }
        if (!started)
        {
            passed += dt;
            if (passed < delay) return;
            dt = passed - delay;
            passed = 0f;
            started = true;
            begin?.Invoke();
        }
        passed += dt;
        if (pingPongLoops != 0)
        {
            // One loop goes to the end value and back again.
            float cycle = Math.Max(time, 0.0001f) * 2f;
            int loop = (int)(passed / cycle);
            if (pingPongLoops > 0 && loop >= pingPongLoops) { apply?.Invoke(0f); Finish(); return; }
            float p = passed % cycle / Math.Max(time, 0.0001f);
            apply?.Invoke(Ease(ease, p <= 1f ? p : 2f - p));
            return;
        }
        float r = time <= 0f ? 1f : Math.Clamp(passed / time, 0f, 1f);
        apply?.Invoke(Ease(ease, r));
        if (r >= 1f) Finish();
    }

    void Finish()
    {
        done = true;
        onComplete?.Invoke();
    }

    static float Ease(LeanTweenType e, float t)
    {
        switch (e)
        {
            case LeanTweenType.easeOutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
            // Punch: out to the end value and back, dying away, ending where it started.
            case LeanTweenType.punch: return t >= 1f ? 0f : MathF.Sin(t * MathF.PI * 3f) * (1f - t);
            default: return t;
        }
    }
}

public static class LeanTween
{
    static readonly TweenRunner<LTDescr> runner = new TweenRunner<LTDescr>((t, dt) => t.Advance(dt), t => t.done);

    static LTDescr Add(UnityEngine.Object owner, float time, Action begin, Action<float> apply)
    {
        var d = new LTDescr { owner = owner, hasOwner = owner is object, time = time, begin = begin, apply = apply };
        runner.Add(d);
        return d;
    }

    static LTDescr ScaleTransform(Transform tr, Vector3 to, float time)
    {
        Vector3 from = default;
        return Add(tr, time, () => from = tr.localScale, t => tr.localScale = from + (to - from) * t);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) => ScaleTransform(gameObject.transform, to, time);

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) => ScaleTransform(rectTrans, to, time);

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        float from = 0f;
        return Add(canvasGroup, time, () => from = canvasGroup.alpha, t => canvasGroup.alpha = from + (to - from) * t);
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        var d = Add(null, 0f, null, null);
        d.delay = delayTime;
        d.onComplete = callback;
        return d;
    }

    public static void cancel(int uniqueId)
    {
        foreach (var t in runner.Tweens) if (t.uniqueId == uniqueId) t.done = true;
    }
}
