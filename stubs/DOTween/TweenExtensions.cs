// Stand-in for the DOTween tweening library (DG.Tweening): controlling a running tween.
namespace DG.Tweening
{
    /// <summary>
    /// Control and queries on one tween. A null or killed tween is ignored.
    /// </summary>
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.sequenceParent == null && !t.completed)
            {
                t.playing = true;
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.sequenceParent == null)
            {
                t.playing = false;
            }
            return t;
        }

        /// <summary>
        /// Stops the tween. Without complete OnComplete never runs; with complete the tween first
        /// jumps to its end and runs OnComplete.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
            {
                t.KillTween(complete);
            }
        }

        /// <summary>
        /// Jumps to the end and runs OnComplete; the tween is then killed unless SetAutoKill(false).
        /// </summary>
        public static void Complete(this Tween t)
        {
            if (t == null || !t.active || t.sequenceParent != null)
            {
                return;
            }
            t.GotoEnd();
            if (t.active && t.autoKill)
            {
                t.KillTween(false);
            }
        }

        /// <summary>
        /// True until the tween is killed.
        /// </summary>
        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

    }
}
