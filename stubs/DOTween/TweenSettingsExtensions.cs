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

    }
}
