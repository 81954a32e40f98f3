// Stand-in for the DOTween tweening library (DG.Tweening): the static entry points.
namespace DG.Tweening
{
    /// <summary>
    /// Creates sequences and acts on all running tweens.
    /// </summary>
    public static class DOTween
    {
        /// <summary>
        /// A new empty sequence, playing from the next tween update.
        /// </summary>
        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            TweenManager.Add(sequence);
            return sequence;
        }

        /// <summary>
        /// Kills the running tweens whose target or id is the given object; with complete they
        /// first jump to their end and run OnComplete. Returns how many were killed.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null)
            {
                return 0;
            }
            int count = 0;
            foreach (Tween tween in TweenManager.TopLevel())
            {
                if (tween.active && (Matches(tween.target, targetOrId) || Matches(tween.id, targetOrId)))
                {
                    tween.KillTween(complete);
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// How many tweens are running and not paused.
        /// </summary>
        public static int TotalPlayingTweens()
        {
            int count = 0;
            foreach (Tween tween in TweenManager.TopLevel())
            {
                if (tween.active && tween.playing && !tween.completed)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Engine objects match only themselves (a destroyed one is not equal to every other
        /// destroyed one); ids match by value.
        /// </summary>
        private static bool Matches(object value, object targetOrId)
        {
            if (value == null)
            {
                return false;
            }
            if (ReferenceEquals(value, targetOrId))
            {
                return true;
            }
            return !(value is UnityEngine.Object) && value.Equals(targetOrId);
        }
    }
}
