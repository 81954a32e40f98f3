// Stand-in for the DOTween tweening library (DG.Tweening): the RotateMode enum.
namespace DG.Tweening
{
    /// <summary>
    /// How DORotate reaches its end: the shortest way, the literal angle difference, or by adding
    /// the given Euler angles around the world or the local axes.
    /// </summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }
}
