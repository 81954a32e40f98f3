// Stand-in for the DOTween tweening library (DG.Tweening): the PathType enum.
namespace DG.Tweening
{
    /// <summary>
    /// The shape of a DOPath tween between its waypoints: straight segments or a Catmull-Rom
    /// spline through them.
    /// </summary>
    public enum PathType
    {
        Linear,
        CatmullRom
    }
}
