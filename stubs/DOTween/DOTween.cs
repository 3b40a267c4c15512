// Stand-in for DOTween's DOTween class: creates sequences and generic tweens, and keeps every live tween, advanced each frame by a hidden updater object.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenUpdater updater;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return ShortcutExtensions.Vector3Tween(null, getter, setter, endValue, duration);
        }

        /// Adds a new tween; the updater object is made on first use and again after it was
        /// destroyed, in which case the tweens of the old world are dropped.
        internal static void Register(Tween t)
        {
            if (updater == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenUpdater>();
            }
            tweens.Add(t);
        }

        /// Kills the live tweens of a target (not those inside a sequence); complete first sends
        /// each to its end, its OnComplete called, as DOTween's Complete does.
        internal static int Kill(object target, bool complete)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.sequenceParent != null || (object)t.target != target) continue;
                if (complete && t.loops >= 0) t.Goto(t.duration * t.loops, true);
                t.Kill();
                count++;
            }
            return count;
        }

        internal static void Update()
        {
            float dt = Time.deltaTime;
            float unscaledDt = Time.unscaledDeltaTime;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.sequenceParent != null) continue;
                if (t.TargetDestroyed)
                {
                    t.Kill();
                    continue;
                }
                if (t.isPlaying) t.Advance(t.isIndependentUpdate ? unscaledDt : dt);
            }
            tweens.RemoveAll(t => !t.active);
        }
    }

    /// The hidden object's component that drives all tweens once a frame.
    internal class DOTweenUpdater : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update();
        }
    }
}
