// Stand-in for the DOTween tweening library (DG.Tweening): a timeline of tweens, intervals and callbacks.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// A timeline that holds tweens and callbacks at positions. Its clock moves like any tween's
    /// (delay, loops, ease over the whole timeline); each update moves the nested tweens that the
    /// timeline has reached to their own position and fires the callbacks it has passed, in the
    /// order of their positions. A nested tween reads its start values when the timeline first
    /// reaches it. The sequence completes when its timeline ends.
    /// </summary>
    public sealed class Sequence : Tween
    {
        /// <summary>One entry of the timeline: a nested tween or a callback at a position.</summary>
        private sealed class Item
        {
            public float position;
            public int order;
            public Tween tween;
            public float tweenLength;
            public TweenCallback callback;
            public bool done;
        }

        private readonly List<Item> items = new List<Item>();
        private float lastInsertPosition;
        private int nextOrder;
        private int lastLoopIndex;
        private float lastTime;

        internal Sequence() : base(Ease.Linear)
        {
        }

        /// <summary>
        /// Adds the tween at the end of the timeline.
        /// </summary>
        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        /// <summary>
        /// Adds the tween at the position of the last tween appended or inserted, so both run
        /// together.
        /// </summary>
        public Sequence Join(Tween t)
        {
            return Insert(lastInsertPosition, t);
        }

        /// <summary>
        /// Adds the tween at the given position of the timeline.
        /// </summary>
        public Sequence Insert(float atPosition, Tween t)
        {
            if (!CanNest(t))
            {
                return this;
            }
            t.sequenceParent = this;
            float length = LengthOf(t);
            AddItem(new Item { position = atPosition, tween = t, tweenLength = length });
            lastInsertPosition = atPosition;
            duration = Math.Max(duration, atPosition + length);
            return this;
        }

        /// <summary>
        /// Lengthens the timeline by an empty interval.
        /// </summary>
        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        /// <summary>
        /// Adds a callback at the current end of the timeline.
        /// </summary>
        public Sequence AppendCallback(TweenCallback callback)
        {
            if (callback == null)
            {
                return this;
            }
            AddItem(new Item { position = duration, callback = callback });
            return this;
        }

        private bool CanNest(Tween t)
        {
            return t != null && t != this && t.active && t.sequenceParent == null;
        }

        /// <summary>
        /// Length a nested tween takes on the timeline: its delay and its loops (once if infinite).
        /// </summary>
        private static float LengthOf(Tween t)
        {
            int loops = t.loops < 0 ? 1 : t.loops;
            return t.delay + t.duration * loops;
        }

        private void AddItem(Item item)
        {
            item.order = nextOrder++;
            int index = items.Count;
            while (index > 0 && items[index - 1].position > item.position)
            {
                index--;
            }
            items.Insert(index, item);
        }

        internal override void Startup()
        {
        }

        internal override void ApplyLoop(int loopIndex, float time)
        {
            float timelineTime = EaseCurves.Evaluate(TimelineEase(ease), time) * duration;
            if (loopIndex != lastLoopIndex)
            {
                // Finish the loop that was playing, then start the new one from its beginning.
                bool wasBackward = loopType == LoopType.Yoyo && lastLoopIndex % 2 == 1;
                Run(lastTime, wasBackward ? 0f : duration);
                if (!active)
                {
                    return;
                }
                bool backward = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
                if (!backward)
                {
                    Rewind();
                }
                foreach (Item item in items)
                {
                    item.done = false;
                    if (item.tween != null)
                    {
                        item.tween.ResetForLoop();
                    }
                }
                lastLoopIndex = loopIndex;
                lastTime = backward ? duration : 0f;
            }
            Run(lastTime, timelineTime);
            lastTime = timelineTime;
        }

        /// <summary>
        /// The ease applied to the timeline. Eases that leave 0..1 (Back, Elastic) would run the
        /// timeline past its end and fire its callbacks early, so they play as OutQuad here.
        /// </summary>
        private static Ease TimelineEase(Ease ease)
        {
            switch (ease)
            {
                case Ease.InBack:
                case Ease.OutBack:
                case Ease.InOutBack:
                case Ease.InElastic:
                case Ease.OutElastic:
                case Ease.InOutElastic:
                    return Ease.OutQuad;
                default:
                    return ease;
            }
        }

        /// <summary>
        /// Moves the timeline from one time to another: forward, nested tweens are moved in the
        /// order of their positions and callbacks fire once as they are passed; backward (the
        /// return half of a yoyo), nested tweens are moved back without callbacks.
        /// </summary>
        private void Run(float from, float to)
        {
            if (to >= from)
            {
                foreach (Item item in items.ToArray())
                {
                    if (!active)
                    {
                        return;
                    }
                    if (item.done || item.position > to)
                    {
                        continue;
                    }
                    if (item.callback != null)
                    {
                        item.done = true;
                        Invoke(item.callback);
                        continue;
                    }
                    MoveNested(item, to);
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0 && active; i--)
                {
                    Item item = items[i];
                    if (item.tween != null && item.tween.startupDone)
                    {
                        MoveNested(item, to);
                        item.done = false;
                    }
                }
            }
        }

        private void MoveNested(Item item, float to)
        {
            Tween nested = item.tween;
            if (!nested.active || nested.IsTargetDestroyed())
            {
                // A nested tween that was killed or lost its target is skipped; the timeline goes on.
                item.done = true;
                return;
            }
            double local = to - item.position - nested.delay;
            if (local < 0)
            {
                if (!nested.startupDone)
                {
                    return;
                }
                local = 0;
            }
            double length = nested.FullDuration;
            if (local >= length)
            {
                local = length;
                item.done = true;
            }
            nested.Goto(local);
        }

        internal override void ResetForLoop()
        {
            base.ResetForLoop();
            lastLoopIndex = 0;
            lastTime = 0f;
            foreach (Item item in items)
            {
                item.done = false;
                if (item.tween != null)
                {
                    item.tween.ResetForLoop();
                }
            }
        }

        internal override void Rewind()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].tween?.Rewind();
            }
        }

        internal override void OnKilled()
        {
            foreach (Item item in items)
            {
                if (item.tween != null)
                {
                    item.tween.KillSilently();
                }
            }
        }
    }
}
