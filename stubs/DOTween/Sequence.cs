// Stand-in for DOTween's Sequence: tweens, intervals and callbacks laid out on one timeline and played by it.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Item> items = new List<Item>();
        float lastAppendStart;
        float lastLocal = -1;

        internal void Add(Tween t, float start)
        {
            t.sequenceParent = this;
            items.Add(new Item { start = start, tween = t });
            if (start + t.FullDuration > duration) duration = start + t.FullDuration;
        }

        internal void AppendTween(Tween t)
        {
            lastAppendStart = duration;
            Add(t, duration);
        }

        internal void JoinTween(Tween t)
        {
            Add(t, lastAppendStart);
        }

        internal void AppendInterval(float interval)
        {
            duration += interval;
        }

        internal void AppendCallback(TweenCallback callback)
        {
            items.Add(new Item { start = duration, callback = callback });
        }

        internal override void Startup()
        {
        }

        /// Updates the items whose time span lies between the last time and this one: forwards in
        /// order with callbacks, backwards in reverse order without.
        internal override void ApplyAt(float local)
        {
            bool forward = local >= lastLocal;
            float lo = forward ? lastLocal : local;
            float hi = forward ? local : lastLocal;
            lastLocal = local;
            for (int n = 0; n < items.Count; n++)
            {
                Item item = items[forward ? n : items.Count - 1 - n];
                if (item.callback != null)
                {
                    if (forward && item.start > lo && item.start <= hi) item.callback();
                    continue;
                }
                float full = item.tween.FullDuration;
                if (item.start > hi || item.start + full < lo) continue;
                float t = local - item.start;
                item.tween.GotoInSequence(t < 0 ? 0 : (t > full ? full : t), forward);
            }
        }

        internal override void Rewind()
        {
            for (int n = items.Count - 1; n >= 0; n--)
            {
                if (items[n].tween != null) items[n].tween.Rewind();
            }
            lastLocal = -1;
            position = 0;
            elapsedDelay = 0;
            completed = false;
        }

        internal override void Kill()
        {
            base.Kill();
            foreach (Item item in items)
            {
                if (item.tween != null) item.tween.Kill();
            }
        }
    }
}
