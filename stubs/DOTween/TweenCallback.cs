// Stand-in for the DOTween tweening library (DG.Tweening): the callback delegates.
namespace DG.Tweening
{
    /// <summary>
    /// A callback without arguments: OnComplete, OnUpdate, OnKill, sequence callbacks.
    /// </summary>
    public delegate void TweenCallback();

    /// <summary>
    /// A callback that receives the tweened value, as DOVirtual.Float sends it.
    /// </summary>
    public delegate void TweenCallback<in T>(T value);
}
