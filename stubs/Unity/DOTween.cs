// Stand-in for the DOTween plug-in (DG.Tweening): tweens of colours and of a transform's scale and
// position, run over frames on the engine's loop, in a straight line for every ease.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutBack,
    }

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T value);

    public abstract class Tweener
    {
        internal float duration;
        float delay;
        float elapsed;
        protected bool begun;

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        /// <summary>
        /// The ease is ignored, so every tween runs in a straight line, unlike DOTween, where an
        /// ease such as OutBack shapes the motion and overshoots the end value.
        /// </summary>
        public Tweener SetEase(Ease ease)
        {
            return this;
        }

        /// <summary>
        /// Plays the tween again from its start, its delay included.
        /// </summary>
        public Tweener Restart()
        {
            elapsed = 0;
            if (!DOTween.tweens.Contains(this))
                DOTween.tweens.Add(this);
            return this;
        }

        /// <summary>
        /// The target jumps to the end value now and tweens back to where it was.
        /// </summary>
        public abstract Tweener From();

        protected abstract void Begin();

        protected abstract void Apply(float t);

        /// <summary>
        /// Advances the tween; false once it has reached its end.
        /// </summary>
        internal bool Step(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed < delay)
                return true;
            if (!begun)
            {
                begun = true;
                Begin();
            }
            float t = duration <= 0 ? 1 : Math.Min((elapsed - delay) / duration, 1);
            Apply(t);
            return t < 1;
        }
    }

    sealed class Tweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        T start;
        T end;
        bool fromSet;

        internal Tweener(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
            DOTween.tweens.Add(this);
        }

        public override Tweener From()
        {
            start = end;
            end = getter();
            fromSet = true;
            setter(start);
            return this;
        }

        protected override void Begin()
        {
            if (!fromSet)
                start = getter();
        }

        protected override void Apply(float t)
        {
            setter(lerp(start, end, t));
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new Tweener<Color>(getter, setter, endValue, duration, Color.Lerp);
        }

        internal static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new Tweener<Vector3>(getter, setter, endValue, duration, Vector3.Lerp);
        }

        internal static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tweener tween in tweens.ToArray())
                if (!tween.Step(deltaTime))
                    tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.position, x => target.position = x, endValue, duration);
        }
    }
}
