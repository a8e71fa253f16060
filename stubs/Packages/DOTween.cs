// Stands in for the DOTween package (DG.Tweening): tweens that run on the engine's frame loop in
// scaled time (ease out-quad, the package's default), set the value they animate each frame and
// call OnComplete at the end; a tween whose target was destroyed stops silently. Only what the
// game's scripts call: DOScale, DOLocalRotate, DOAnchorPos, DOFade (UI graphic), OnComplete,
// SetAutoKill and DOTween.IsTweening.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Action begin;
        internal Action<float> apply;
        internal TweenCallback onComplete;
        internal bool started, killed;

        internal void Advance(float dt)
        {
            if (killed) return;
            if (target is UnityEngine.Object uo && uo == null) { killed = true; return; }
            if (!started) { started = true; begin(); }
            elapsed += dt;
            float r = duration <= 0f ? 1f : Math.Clamp(elapsed / duration, 0f, 1f);
            apply(1f - (1f - r) * (1f - r));
            if (r < 1f) return;
            killed = true;
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly TweenRunner<Tween> runner = new TweenRunner<Tween>((t, dt) => t.Advance(dt), t => t.killed);

        internal static Tweener Add(object target, float duration, Action begin, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, begin = begin, apply = apply };
            runner.Add(t);
            return t;
        }

        /// <summary>
        /// The alsoCheckIfIsPlaying argument is ignored. Only a tween that has not completed or
        /// been dropped counts. In DOTween, a completed tween kept with SetAutoKill(false) still
        /// counts as active.
        /// </summary>
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (var t in runner.Tweens) if (!t.killed && Equals(t.target, targetOrId)) return true;
            return false;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        /// <summary>
        /// The argument is ignored, so every tween here is dropped once it completes. In DOTween,
        /// SetAutoKill(false) keeps a completed tween alive.
        /// </summary>
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween => t;
    }

    public static class ShortcutExtensions
    {
        static float LerpAngle(float a, float b, float t)
        {
            float d = ((b - a) % 360f + 540f) % 360f - 180f;
            return a + d * t;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return DOTween.Add(target, duration, () => from = target.localScale, t => target.localScale = from + (endValue - from) * t);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return DOTween.Add(target, duration, () => from = target.localEulerAngles, t => target.localEulerAngles = new Vector3(
                LerpAngle(from.x, endValue.x, t), LerpAngle(from.y, endValue.y, t), LerpAngle(from.z, endValue.z, t)));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 from = default;
            return DOTween.Add(target, duration, () => from = target.anchoredPosition, t => target.anchoredPosition = from + (endValue - from) * t);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = 0f;
            return DOTween.Add(target, duration, () => from = target.color.a, t =>
            {
                var c = target.color;
                c.a = from + (endValue - from) * t;
                target.color = c;
            });
        }
    }
}
