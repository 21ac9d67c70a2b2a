// Stand-in for the DOTween tweening plug-in (DG.Tweening): tweens move their values each frame of the
// stand-in player loop (UnityEngine.SceneLoop), loop, call OnComplete at their end and are then dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void DOSetter<T>(T pNewValue);

    public delegate void TweenCallback();

    // Every ease other than Linear moves as Linear here.
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InBack,
        OutBack,
        InOutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();

        static DOTween()
        {
            SceneLoop.Frame += Update;
            SceneLoop.Resetting += () => running.Clear();
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Add(new TweenerCore<float>(null, startValue, endValue, duration, setter, () => startValue,
                (a, b, t) => a + (b - a) * t));
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            running.Add(tween);
            return tween;
        }

        internal static int Kill(Component target)
        {
            Transform transform = target.transform;
            return running.RemoveAll(t => ReferenceEquals(t.target, target) || ReferenceEquals(t.target, transform));
        }

        static void Update(float scaledDt, float unscaledDt)
        {
            foreach (var tween in running.ToArray())
            {
                if (!running.Contains(tween))
                    continue;
                if (tween.hasTarget && tween.target == null)
                {
                    running.Remove(tween);
                    continue;
                }
                if (tween.Advance(tween.isIndependentUpdate ? unscaledDt : scaledDt))
                {
                    // A finished tween is always dropped here, whatever its autoKill field holds,
                    // unlike DOTween, which keeps a tween set not to auto-kill so it can be
                    // replayed.
                    running.Remove(tween);
                    if (tween.onComplete != null)
                        tween.onComplete();
                }
            }
        }
    }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal bool hasTarget;
        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.Linear;
        internal bool autoKill = true;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;

        // Moves the tween on by dt seconds; true once every loop has been played.
        internal bool Advance(float dt)
        {
            elapsed += dt;
            if (loops >= 0 && elapsed >= duration * loops)
            {
                bool endsBackward = loopType == LoopType.Yoyo && loops % 2 == 0;
                Apply(endsBackward ? 0f : 1f);
                return true;
            }
            if (duration <= 0f)
            {
                Apply(1f);
                return false;
            }
            int loop = (int)(elapsed / duration);
            float t = (elapsed - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                t = 1f - t;
            Apply(t);
            return false;
        }

        internal abstract void Apply(float t);
    }

    public abstract class Tweener : Tween
    {
        internal abstract void SwapFrom();
    }

    class TweenerCore<T> : Tweener
    {
        T startValue;
        T endValue;
        readonly DOSetter<T> setter;
        readonly Func<T> getter;
        readonly Func<T, T, float, T> lerp;

        public TweenerCore(UnityEngine.Object target, T startValue, T endValue, float duration, DOSetter<T> setter, Func<T> getter, Func<T, T, float, T> lerp)
        {
            this.target = target;
            hasTarget = !ReferenceEquals(target, null);
            this.startValue = startValue;
            this.endValue = endValue;
            this.duration = duration;
            this.setter = setter;
            this.getter = getter;
            this.lerp = lerp;
        }

        internal override void SwapFrom()
        {
            T given = endValue;
            endValue = getter();
            startValue = given;
            setter(startValue);
        }

        internal override void Apply(float t)
        {
            setter(lerp(startValue, endValue, t));
        }
    }
}
