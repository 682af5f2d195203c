// Stand-in for DOTween (DG.Tweening): the tweens the scripts start, advanced by PlayerLoop on scaled
// time with DOTween's default ease; a tween lands exactly on its target before OnComplete runs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public class Tweener
    {
        internal float delay, duration, elapsed;
        internal Func<Vector3> getter;
        internal Action<Vector3> setter;
        internal Vector3 from, to;
        internal bool started;
        internal TweenCallback onComplete;

        public Tweener SetDelay(float seconds)
        {
            delay = seconds;
            return this;
        }

        public Tweener OnComplete(TweenCallback callback)
        {
            onComplete = callback;
            return this;
        }

        /// <summary>True when the tween has ended.</summary>
        internal bool Advance(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return false;
            if (!started)
            {
                started = true;
                from = getter();
            }
            float t = duration <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / duration);
            float eased = 1 - (1 - t) * (1 - t);
            setter(t >= 1 ? to : from + (to - from) * eased);
            return t >= 1;
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        static DOTween()
        {
            PlayerLoop.Cleared += tweens.Clear;
        }

        internal static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 to, float duration)
        {
            var tween = new Tweener { getter = getter, setter = setter, to = to, duration = duration };
            tweens.Add(tween);
            return tween;
        }

        internal static void Step(float dt)
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                bool done = false;
                PlayerLoop.Guard(() => done = tween.Advance(dt));
                if (!done) continue;
                tweens.Remove(tween);
                if (tween.onComplete != null) PlayerLoop.Guard(() => tween.onComplete());
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) => DOTween.To(() => t.localScale, v => t.localScale = v, endValue, duration);
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) => DOTween.To(() => t.position, v => t.position = v, endValue, duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) => DOTween.To(() => t.localPosition, v => t.localPosition = v, endValue, duration);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            return DOTween.To(() => new Vector3(0, t.position.y), v => t.position = new Vector3(t.position.x, v.y, t.position.z), new Vector3(0, endValue), duration);
        }

        /// <summary>
        /// The mode is ignored and every rotation blends the Euler angles component by component,
        /// whereas in DOTween the mode chooses the path, with Fast taking the shortest one.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.To(() => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);
        }

        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration)
        {
            Color start = r.color;
            return DOTween.To(() => Vector3.zero, v => r.color = Color.Lerp(start, endValue, v.x), Vector3.one, duration)
                .OnStart(() => start = r.color);
        }

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
        {
            return DOTween.To(() => new Vector3(g.alpha, 0), v => g.alpha = v.x, new Vector3(endValue, 0), duration);
        }

        static Tweener OnStart(this Tweener tween, Action action)
        {
            Func<Vector3> getter = tween.getter;
            tween.getter = () =>
            {
                action();
                return getter();
            };
            return tween;
        }
    }
}
