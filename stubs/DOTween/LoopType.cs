// Stand-in for the DOTween tweening library (DG.Tweening): the LoopType enum.
namespace DG.Tweening
{
    /// <summary>
    /// How a looping tween starts each new loop: from the start again, back and forth, or from
    /// where the previous loop ended.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }
}
