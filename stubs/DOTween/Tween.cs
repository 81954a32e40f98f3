// Stand-in for the DOTween tweening library (DG.Tweening): the base of tweeners and sequences.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// What tweeners and sequences share: the settings, the callbacks and the clock. A tween that is
    /// not inside a sequence is advanced once a frame by the TweenManager; one inside a sequence is
    /// moved by its sequence's timeline. Positions are measured without the delay: from 0 to
    /// duration * loops.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal object id;

        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease;
        internal bool isRelative;
        internal float delay;
        internal bool autoKill = true;
        internal bool isIndependentUpdate;

        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal TweenCallback onKill;

        internal bool active = true;
        internal bool playing = true;
        internal bool completed;
        internal bool startupDone;
        internal Sequence sequenceParent;

        private float delayElapsed;
        private double position;

        internal Tween(Ease defaultEase)
        {
            ease = defaultEase;
        }

        /// <summary>
        /// Loops as they count for the length: infinite loops inside a sequence play once.
        /// </summary>
        internal int EffectiveLoops
        {
            get { return loops < 0 && sequenceParent != null ? 1 : loops; }
        }

        /// <summary>
        /// Length of all loops without the delay; infinity for infinite loops.
        /// </summary>
        internal double FullDuration
        {
            get
            {
                int loopCount = EffectiveLoops;
                return loopCount < 0 ? double.PositiveInfinity : (double)duration * loopCount;
            }
        }

        /// <summary>
        /// True when the target is an engine object that has been destroyed.
        /// </summary>
        internal bool IsTargetDestroyed()
        {
            return target is UnityEngine.Object engineObject && engineObject == null;
        }

        /// <summary>
        /// Captures the start values; runs once, at the tween's first update after its delay.
        /// </summary>
        internal abstract void Startup();

        /// <summary>
        /// Sets the target for the given loop and the time fraction inside it (already mirrored for
        /// the backward half of a yoyo).
        /// </summary>
        internal abstract void ApplyLoop(int loopIndex, float time);

        /// <summary>
        /// Puts the loop state back to the beginning, for a sequence that starts a new loop.
        /// </summary>
        internal virtual void ResetForLoop()
        {
            completed = false;
            position = 0;
        }

        /// <summary>
        /// Puts the target back at its start values without callbacks, for a sequence that restarts.
        /// </summary>
        internal abstract void Rewind();

        /// <summary>
        /// One frame for a tween that is not inside a sequence.
        /// </summary>
        internal void Tick(float deltaTime)
        {
            if (!active || !playing || completed)
            {
                return;
            }
            if (IsTargetDestroyed())
            {
                KillSilently();
                return;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += deltaTime;
                if (delayElapsed < delay)
                {
                    return;
                }
                deltaTime = delayElapsed - delay;
            }
            Goto(position + deltaTime);
            if (active && completed && autoKill)
            {
                KillTween(false);
            }
        }

        /// <summary>
        /// Moves the tween to the given position (without delay), setting its target, running
        /// OnUpdate and, the first time the end is reached, OnComplete.
        /// </summary>
        internal void Goto(double newPosition)
        {
            if (!active)
            {
                return;
            }
            if (!startupDone)
            {
                startupDone = true;
                if (!Guard(Startup))
                {
                    return;
                }
            }

            int effectiveLoops = EffectiveLoops;
            double full = FullDuration;
            bool reachedEnd = (effectiveLoops >= 0 && newPosition >= full) || duration <= 0f;
            if (newPosition < 0)
            {
                newPosition = 0;
            }
            if (reachedEnd && effectiveLoops >= 0)
            {
                newPosition = full;
            }
            position = newPosition;

            int loopIndex;
            float time;
            if (reachedEnd)
            {
                loopIndex = Math.Max(effectiveLoops, 1) - 1;
                time = 1f;
            }
            else
            {
                loopIndex = (int)Math.Floor(newPosition / duration);
                time = (float)((newPosition - (double)loopIndex * duration) / duration);
            }
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1)
            {
                time = 1f - time;
            }

            if (!Guard(() => ApplyLoop(loopIndex, time)) || !active)
            {
                return;
            }
            Invoke(onUpdate);
            if (reachedEnd && !completed && active)
            {
                completed = true;
                if (sequenceParent == null)
                {
                    playing = false;
                }
                Invoke(onComplete);
            }
        }

        /// <summary>
        /// Jumps to the end (the end of the first loop for infinite loops), running OnComplete if
        /// it has not run yet.
        /// </summary>
        internal void GotoEnd()
        {
            if (!active || completed)
            {
                return;
            }
            if (loops < 0)
            {
                loops = 1;
            }
            Goto(FullDuration);
        }

        /// <summary>
        /// Stops the tween for good; with complete it first jumps to the end and runs OnComplete.
        /// </summary>
        internal void KillTween(bool complete)
        {
            if (!active)
            {
                return;
            }
            if (complete)
            {
                GotoEnd();
                if (!active)
                {
                    return;
                }
            }
            active = false;
            playing = false;
            OnKilled();
            Invoke(onKill);
        }

        /// <summary>
        /// Stops the tween without any callback, as when its target is gone or the engine resets.
        /// </summary>
        internal void KillSilently()
        {
            if (!active)
            {
                return;
            }
            active = false;
            playing = false;
            OnKilled();
        }

        /// <summary>
        /// Lets a sequence stop its children with it.
        /// </summary>
        internal virtual void OnKilled()
        {
        }

        /// <summary>
        /// Runs a callback; an exception is logged as Unity logs it and the tween goes on.
        /// </summary>
        internal static void Invoke(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        /// <summary>
        /// Runs a step that touches the target; an exception is logged and kills the tween.
        /// </summary>
        private bool Guard(Action step)
        {
            try
            {
                step();
                return true;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
                KillSilently();
                return false;
            }
        }
    }
}
