// Stand-in for the DOTween tweening library (DG.Tweening): a tweener over a getter and a setter.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens a value of type T read by a getter and written by a setter. The start is read at the
    /// first update; a relative tween adds its end value to that start. The value in between comes
    /// from an unclamped interpolation, so overshooting eases (Back, Elastic) overshoot.
    /// </summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;
        private readonly T endSetting;
        private readonly Func<T, T, float, T> interpolate;
        private readonly Func<T, T, T> add;

        /// <summary>Rounds the value when the tween snaps to whole numbers; null otherwise.</summary>
        internal Func<T, T> snap;
        /// <summary>Adjusts start and end once they are known (shortest rotation); may be null.</summary>
        internal Func<T, T, T> adjustEnd;

        private T startValue;
        private T endValue;

        internal ValueTweener(Func<T> getter, Action<T> setter, T endSetting, float duration, Func<T, T, float, T> interpolate, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.endSetting = endSetting;
            this.duration = duration;
            this.interpolate = interpolate;
            this.add = add;
        }

        internal override void Startup()
        {
            startValue = getter();
            endValue = isRelative && add != null ? add(startValue, endSetting) : endSetting;
            if (adjustEnd != null)
            {
                endValue = adjustEnd(startValue, endValue);
            }
        }

        internal override void ApplyProgress(int wholeLoops, float eased)
        {
            T value;
            if (wholeLoops == 0 && eased == 1f)
            {
                value = endValue;
            }
            else if (wholeLoops == 0 && eased == 0f)
            {
                value = startValue;
            }
            else
            {
                value = interpolate(startValue, endValue, wholeLoops + eased);
            }
            if (snap != null)
            {
                value = snap(value);
            }
            setter(value);
        }
    }
}
