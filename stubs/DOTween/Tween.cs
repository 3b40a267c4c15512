// Stand-in for DOTween's tween types (DG.Tweening Tween/Tweener, DG.Tweening.Core TweenerCore, plug options): a tween runs on the frame loop, sets its value through its setter and calls OnComplete at the end.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Plugins.Options
{
    public interface IPlugOptions { }
    public struct VectorOptions : IPlugOptions { }
    public struct ColorOptions : IPlugOptions { }
    public struct QuaternionOptions : IPlugOptions { }
}

namespace DG.Tweening.Core
{
    public abstract class ABSSequentiable { }

    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// A tween from the getter's value at start to endValue; the factory gives how to read the start and how to blend.
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct, IPlugOptions
    {
        readonly DOGetter<T1> getter;
        readonly DOSetter<T1> setter;
        readonly Func<T1, T2> toStart;
        readonly Func<T2, T2, float, T1> blend;
        readonly Func<T2, T2, T2> add;
        T2 startValue;
        T2 endValue;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration,
            Func<T1, T2> toStart, Func<T2, T2, float, T1> blend, Func<T2, T2, T2> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.toStart = toStart;
            this.blend = blend;
            this.add = add;
        }

        internal override void Startup()
        {
            startValue = toStart(getter());
            if (isRelative) endValue = add(startValue, endValue);
        }

        /// A new start value, kept by later restarts; rewinds the tween without pausing it.
        public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            startValue = (T2)newStartValue;
            if (newDuration > 0) duration = newDuration;
            Rewind();
            return this;
        }

        internal override void ApplyAt(float time)
        {
            if (TargetDestroyed) return;
            float t = duration > 0 ? time / duration : 1f;
            setter(blend(startValue, endValue, t));
        }
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { InOutSine = 4, InQuad = 5, OutQuad = 6, OutBounce = 30 }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }
    public enum UpdateType { Normal }

    public abstract class Tween : ABSSequentiable
    {
        internal object id;
        internal UnityEngine.Object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool isRelative;
        internal bool isIndependentUpdate;
        internal bool autoKill = true;
        internal TweenCallback onComplete;
        internal Sequence sequenceParent;
        internal bool active = true;
        internal bool isPlaying = true;
        internal bool started;
        internal bool completed;
        internal float elapsedDelay;
        internal float position;

        internal Tween()
        {
            DOTween.Register(this);
        }

        internal bool TargetDestroyed
        {
            get { return (object)target != null && target == null; }
        }

        /// Delay plus every loop; an endless tween counts one loop inside a sequence.
        internal float FullDuration
        {
            get { return delay + (loops < 0 ? duration : duration * loops); }
        }

        /// Captures the start value; called once, when the tween first plays after its delay.
        internal abstract void Startup();

        /// Sets the state at a time within one loop (0..duration).
        internal abstract void ApplyAt(float time);

        /// Moves to a time past the delay, over all loops; reaching the end completes the tween.
        internal void Goto(float p, bool fireCallbacks)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            float total = loops < 0 ? float.PositiveInfinity : duration * loops;
            if (p >= total)
            {
                position = total;
                ApplyLoop(duration, loops - 1);
                if (!completed)
                {
                    completed = true;
                    if (fireCallbacks && onComplete != null) onComplete();
                }
                return;
            }
            completed = false;
            position = p;
            int loop = duration > 0 ? (int)(p / duration) : 0;
            ApplyLoop(p - loop * duration, loop);
        }

        void ApplyLoop(float local, int loop)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) local = duration - local;
            ApplyAt(local);
        }

        /// One frame of a tween that is not inside a sequence.
        internal void Advance(float dt)
        {
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            Goto(position + dt, true);
            if (completed)
            {
                isPlaying = false;
                if (autoKill) Kill();
            }
        }

        /// Inside a sequence: t is the time since this tween's place in the sequence, delay included.
        internal void GotoInSequence(float t, bool fireCallbacks)
        {
            float p = t - delay;
            if (p < 0)
            {
                if (!started) return;
                p = 0;
            }
            Goto(p, fireCallbacks);
        }

        /// Back to the start values, without callbacks.
        internal virtual void Rewind()
        {
            if (started) ApplyLoop(0, 0);
            position = 0;
            elapsedDelay = 0;
            completed = false;
        }

        internal virtual void Kill()
        {
            active = false;
            isPlaying = false;
        }
    }

    public abstract class Tweener : Tween
    {
        public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1);
    }
}
