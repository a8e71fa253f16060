// The frame loop the tween packages' stand-ins (DOTween, LeanTween) share: from the first tween on
// it advances every running tween each engine frame in scaled time and drops the finished ones; an
// engine reset drops them all and unhooks until the next tween.
using System;
using System.Collections.Generic;
using UnityEngine;

sealed class TweenRunner<T>
{
    readonly List<T> tweens = new List<T>();
    readonly Action<T, float> advance;
    readonly Predicate<T> finished;
    bool hooked;

    public TweenRunner(Action<T, float> advance, Predicate<T> finished)
    {
        this.advance = advance;
        this.finished = finished;
    }

    public IReadOnlyList<T> Tweens => tweens;

    public void Add(T tween)
    {
        if (!hooked)
        {
            hooked = true;
            Engine.FrameTick += Tick;
            Engine.Resetting += Clear;
        }
        tweens.Add(tween);
    }

    void Clear()
    {
        tweens.Clear();
        Engine.FrameTick -= Tick;
        Engine.Resetting -= Clear;
        hooked = false;
    }

    void Tick()
    {
        float dt = Time.deltaTime;
        foreach (var t in tweens.ToArray()) advance(t, dt);
        tweens.RemoveAll(finished);
    }
}
