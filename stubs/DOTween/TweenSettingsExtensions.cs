// Stand-in for the DOTween tweening library (DG.Tweening): the chained settings of a tween.
namespace DG.Tweening
{
    /// <summary>
    /// Settings and callbacks chained onto a tween; each returns the tween itself.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
            {
                t.ease = ease;
            }
            return t;
        }

        /// <summary>
        /// Number of loops; -1 loops forever.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && !t.startupDone)
            {
                t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t.startupDone)
            {
                t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
                t.loopType = loopType;
            }
            return t;
        }

        /// <summary>
        /// Makes the end value an offset from the value the tween starts at.
        /// </summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t != null && !t.startupDone)
            {
                t.isRelative = isRelative;
            }
            return t;
        }

        /// <summary>
        /// Waits this many seconds before starting; the start values are read after the wait.
        /// </summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.startupDone)
            {
                t.delay = delay;
            }
            return t;
        }

        /// <summary>
        /// True: the tween runs on unscaled time, ignoring Time.timeScale.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null)
            {
                t.isIndependentUpdate = isIndependentUpdate;
            }
            return t;
        }

        /// <summary>
        /// An id that DOTween.Kill can find the tween by.
        /// </summary>
        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null)
            {
                t.id = id;
            }
            return t;
        }

        /// <summary>
        /// False keeps the tween (completed, not playing) after its end instead of killing it.
        /// </summary>
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (t != null)
            {
                t.autoKill = autoKillOnCompletion;
            }
            return t;
        }

        /// <summary>
        /// Runs once when the tween reaches its end (not when it is killed before).
        /// </summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onComplete = action;
            }
            return t;
        }

        /// <summary>
        /// Runs every time the tween updates its target.
        /// </summary>
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onUpdate = action;
            }
            return t;
        }

        /// <summary>
        /// Runs when the tween is killed, by Kill or after completing.
        /// </summary>
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onKill = action;
            }
            return t;
        }
    }
}
