// Stand-in for DOTween's DG.Tweening.Tween, Tweener, Sequence and TweenCallback (the library is not
// available here): tweens run on the stand-in engine's frames (Engine.FrameUpdate), advanced by
// Time.deltaTime, or Time.unscaledDeltaTime when SetUpdate(true). As in DOTween, a tween reads its
// start value when it first runs, completes (OnComplete) and is killed at its end; a tween whose
// target object was destroyed is killed without completing; Engine.Reset kills every tween.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration;
        internal float position;            // linear time on the tween's own timeline
        internal float sequenceStart;       // start time inside the owning sequence
        internal Ease ease;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;
        internal bool active = true;
        internal bool started;
        internal bool completed;
        internal bool isSequenced;          // driven by a Sequence, not by the frames

        internal Tween()
        {
        }

        internal abstract void Startup();

        internal abstract void Render(float easedProgress);

        // Moves the tween to time t of its own timeline; at the end it completes and calls OnComplete.
        internal void Goto(float t)
        {
            if (completed || !active)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            position = t < duration ? t : duration;
            float k = duration > 0f ? position / duration : 1f;
            Render(EaseFunctions.Evaluate(ease, k));
            if (position >= duration)
            {
                completed = true;
                if (onComplete != null)
                {
                    try
                    {
                        onComplete();
                    }
                    catch (Exception e)
                    {
                        // DOTween's safe mode: an error inside a callback is caught and reported.
                        Debug.LogWarning("DOTween: an error inside a tween callback was caught: " + e.Message);
                    }
                }
            }
        }

        internal virtual void Deactivate()
        {
            active = false;
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
            TweenManager.Add(this);
        }
    }

    // A tweener of one value of a target object, read by getter and written by setter.
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly UnityEngine.Object target;
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T endValue;
        T startValue;

        internal ValueTweener(UnityEngine.Object target, Func<T> getter, Action<T> setter,
            Func<T, T, float, T> lerp, T endValue, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.lerp = lerp;
            this.endValue = endValue;
            this.duration = duration > 0f ? duration : 0f;
        }

        internal override void Startup()
        {
            CheckTarget();
            startValue = getter();
        }

        internal override void Render(float easedProgress)
        {
            CheckTarget();
            setter(lerp(startValue, endValue, easedProgress));
        }

        void CheckTarget()
        {
            if (target == null)
            {
                throw new TargetDestroyedException();
            }
        }
    }

    internal sealed class TargetDestroyedException : Exception
    {
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        float lastStart;

        internal Sequence()
        {
            ease = Ease.Linear;
            TweenManager.Add(this);
        }

        // Puts a tween at a time of this sequence; the sequence then drives it.
        internal void Insert(float at, Tween t)
        {
            if (t == null || !t.active || t.isSequenced || t == this)
            {
                return;
            }
            TweenManager.Remove(t);
            t.isSequenced = true;
            t.sequenceStart = at;
            items.Add(t);
            lastStart = at;
            duration = Math.Max(duration, at + t.duration);
        }

        internal void AppendItem(Tween t)
        {
            Insert(duration, t);
        }

        internal void JoinItem(Tween t)
        {
            Insert(lastStart, t);
        }

        internal override void Startup()
        {
        }

        internal override void Render(float easedProgress)
        {
            float t = easedProgress * duration;
            foreach (Tween item in items)
            {
                if (item.active && t >= item.sequenceStart)
                {
                    item.Goto(t - item.sequenceStart);
                }
            }
        }

        internal override void Deactivate()
        {
            base.Deactivate();
            foreach (Tween item in items)
            {
                item.Deactivate();
            }
        }
    }

    // Runs the top-level tweens once per engine frame.
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static void Add(Tween t)
        {
            if (!hooked)
            {
                hooked = true;
                Engine.FrameUpdate += Update;
                Engine.OnReset += KillAll;
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        // Moves t to time; a destroyed target kills the whole top-level tween.
        internal static void Goto(Tween t, float time)
        {
            try
            {
                t.Goto(time);
            }
            catch (TargetDestroyedException)
            {
                t.Deactivate();
            }
            if (t.completed)
            {
                t.Deactivate();
            }
        }

        static void Update()
        {
            // Tweens created during this pass (in a callback) start on the next frame.
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && !t.isSequenced)
                {
                    Goto(t, t.position + (t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime));
                }
            }
            tweens.RemoveAll(t => !t.active || t.isSequenced);
        }

        static void KillAll()
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.Deactivate();
            }
            tweens.Clear();
        }
    }
}
