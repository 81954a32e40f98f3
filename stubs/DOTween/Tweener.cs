// Stand-in for the DOTween tweening library (DG.Tweening): a tween of one value.
namespace DG.Tweening
{
    /// <summary>
    /// A tween that drives one value of its target from the value found when it starts to an end
    /// value, along its ease. The value itself is handled by the subclass.
    /// </summary>
    public abstract class Tweener : Tween
    {
        internal Tweener() : base(Ease.OutQuad)
        {
        }

        internal override void ApplyLoop(int loopIndex, float time)
        {
            float eased = EaseCurves.Evaluate(ease, time);
            int offset = loopType == LoopType.Incremental ? loopIndex : 0;
            ApplyProgress(offset, eased);
        }

        internal override void Rewind()
        {
            if (!startupDone || !active || duration <= 0f)
            {
                return;
            }
            try
            {
                ApplyProgress(0, 0f);
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        /// <summary>
        /// Sets the target at the given progress: whole loops already added (Incremental) plus the
        /// eased fraction of this one. Progress 0 and 1 of the first loop give the exact start and
        /// end values.
        /// </summary>
        internal abstract void ApplyProgress(int wholeLoops, float eased);
    }
}
