// Stand-in for the DOTween tweening library (DG.Tweening): tweens without a target.
namespace DG.Tweening
{
    /// <summary>
    /// Tweens that drive a callback instead of a target.
    /// </summary>
    public static class DOVirtual
    {
        /// <summary>
        /// Tweens a float from one value to another, sending each value to the callback.
        /// </summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float value = from;
            var tweener = new ValueTweener<float>(
                () => value,
                v =>
                {
                    value = v;
                    onVirtualUpdate?.Invoke(v);
                },
                to, duration, TweenValues.Lerp, TweenValues.Add);
            TweenManager.Add(tweener);
            return tweener;
        }

    }
}
