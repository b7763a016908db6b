// Stand-in for DOTween (DG.Tweening): tweens that interpolate frame by frame from the value at
// their start to the end value, driven by the engine stand-in's frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad,
        OutSine,
        OutCubic
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public delegate void TweenCallback();

    public class Tween
    {
        internal float duration, delay, waited, position;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool unscaled, started;
        internal Component target;
        internal readonly int frame = Engine.frameCount;
        internal TweenCallback onComplete;
        internal Action begin;
        internal Action<float> apply;

        internal static float Eased(Ease ease, float t) => ease switch
        {
            Ease.Linear => t,
            Ease.OutSine => (float)Math.Sin(t * Math.PI / 2),
            Ease.OutCubic => 1 - (1 - t) * (1 - t) * (1 - t),
            _ => 1 - (1 - t) * (1 - t)
        };

        internal virtual void Begin()
        {
            started = true;
            begin();
        }

        internal virtual void Apply(float progress) => apply(progress);

        /// <summary>Moves the tween on by dt; true once it has ended.</summary>
        internal bool Advance(float dt)
        {
            if (!started)
            {
                waited += dt;
                if (waited < delay) return false;
                dt = waited - delay;
                Begin();
            }
            position += dt;
            if (loops > 0 && position >= duration * loops)
            {
                Apply(1);
                onComplete?.Invoke();
                return true;
            }
            int loop = (int)(position / duration);
            float t = position / duration - loop;
            Apply(Eased(ease, loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - t : t));
            return false;
        }
    }

    /// <summary>Plays its tweens one after another.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();

        internal Sequence() => ease = Ease.Linear;

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add(t);
            duration += t.delay + t.duration;
            return this;
        }

        internal override void Begin() => started = true;

        internal override void Apply(float progress)
        {
            float time = progress * duration, offset = 0;
            foreach (Tween t in items)
            {
                float local = time - offset - t.delay;
                offset += t.delay + t.duration;
                if (local < 0) return;
                if (!t.started) t.Begin();
                t.Apply(Eased(t.ease, Math.Min(1, local / t.duration)));
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            var s = new Sequence();
            tweens.Add(s);
            return s;
        }

        /// <summary>Plays from the next frame, as every tween does, a zero-length one too.</summary>
        internal static Tween To<T>(Component target, Func<T> get, Action<T> set, Func<T, T> end, float duration, Func<T, T, float, T> lerp)
        {
            T from = default, to = default;
            var t = new Tween { target = target, duration = duration, begin = () => to = end(from = get()), apply = p => set(p >= 1 ? to : lerp(from, to, p)) };
            tweens.Add(t);
            return t;
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in tweens.ToArray())
                if (t.frame != Engine.frameCount && tweens.Contains(t) && t.Advance(t.unscaled ? unscaledDeltaTime : deltaTime)) tweens.Remove(t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>True runs the tween on unscaled time.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        /// <summary>-1 repeats forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float p) => a + (b - a) * p;
        static Color Lerp(Color a, Color b, float p) => new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p);

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To<Vector3>(target, () => target.position, v => target.position = v, _ => endValue, duration, Lerp);

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To<Vector3>(target, () => target.eulerAngles, v => target.eulerAngles = v, _ => endValue, duration, Lerp);

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To<Vector3>(target, () => target.localScale, v => target.localScale = v, _ => endValue, duration, Lerp);

        public static Tween DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tween DOScaleX(this Transform target, float endValue, float duration) =>
            DOTween.To<Vector3>(target, () => target.localScale, v => target.localScale = v, s => new Vector3(endValue, s.y, s.z), duration, Lerp);

        public static Tween DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            DOTween.To<Color>(target, () => target.color, c => target.color = c, _ => endValue, duration, Lerp);

        public static Tween DOColor(this Image target, Color endValue, float duration) =>
            DOTween.To<Color>(target, () => target.color, c => target.color = c, _ => endValue, duration, Lerp);

        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            DOTween.To<Vector3>(target, () => target.anchoredPosition, v => target.anchoredPosition = v, _ => endValue, duration, Lerp);

        public static Tween DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            DOTween.To<Vector3>(target, () => target.anchoredPosition, v => target.anchoredPosition = v, s => new Vector3(endValue, s.y), duration, Lerp);

        public static Tween DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            DOTween.To<Vector3>(target, () => target.anchoredPosition, v => target.anchoredPosition = v, s => new Vector3(s.x, endValue), duration, Lerp);

        /// <summary>Back to where the target's tweens began.</summary>
        public static int DORewind(this Component target)
        {
            Tween[] found = DOTween.tweens.Where(t => t.target == target && t.started).ToArray();
            foreach (Tween t in found) t.Apply(0);
            return found.Length;
        }

        /// <summary>Removes the target's tweens where they stand.</summary>
        public static int DOKill(this Component target) => DOTween.tweens.RemoveAll(t => t.target == target);

        /// <summary>Jitters around the start position, within a strength that fades out, and ends back on it.</summary>
        public static Tween DOShakePosition(this Camera target, float duration, float strength, int vibrato, float randomness)
        {
            Transform t = target.transform;
            return DOTween.To<Vector3>(target, () => t.position, v => t.position = v, s => s, duration, (a, b, p) =>
            {
                double angle = UnityEngine.Random.Range(0f, 2 * (float)Math.PI);
                float radius = UnityEngine.Random.Range(0f, strength * (1 - p));
                return a + new Vector3((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius);
            }).SetEase(Ease.Linear);
        }
    }
}
