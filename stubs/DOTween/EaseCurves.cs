// Stand-in for the DOTween tweening library (DG.Tweening): the easing curves.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Maps a time fraction (0..1) to an eased progress. Every curve gives exactly 0 at 0 and 1 at
    /// 1; Back and Elastic leave 0..1 in between.
    /// </summary>
    internal static class EaseCurves
    {
        /// <summary>
        /// Back and Elastic use fixed constants here, whereas DOTween's own evaluation takes an
        /// overshoot or amplitude and a period for each tween; 1.70158 is DOTween's default
        /// overshoot.
        /// </summary>
        private const float BackOvershoot = 1.70158f;
        private const float BackOvershootInOut = BackOvershoot * 1.525f;
        private const float HalfPi = (float)(Math.PI / 2);
        private const float ElasticPeriod = (float)(2 * Math.PI / 3);
        private const float ElasticPeriodInOut = (float)(2 * Math.PI / 4.5);

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * HalfPi);
                case Ease.OutSine:
                    return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine:
                    return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
                case Ease.InQuad:
                    return In(t, 2);
                // Unset falls back to OutQuad here, which is DOTween's default ease type only
                // while a project leaves that default unchanged.
                case Ease.Unset:
                case Ease.OutQuad:
                    return Out(t, 2);
                case Ease.InOutQuad:
                    return InOut(t, 2);
                case Ease.InCubic:
                    return In(t, 3);
                case Ease.OutCubic:
                    return Out(t, 3);
                case Ease.InOutCubic:
                    return InOut(t, 3);
                case Ease.InQuart:
                    return In(t, 4);
                case Ease.OutQuart:
                    return Out(t, 4);
                case Ease.InOutQuart:
                    return InOut(t, 4);
                case Ease.InQuint:
                    return In(t, 5);
                case Ease.OutQuint:
                    return Out(t, 5);
                case Ease.InOutQuint:
                    return InOut(t, 5);
                case Ease.InExpo:
                    return (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo:
                    return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    return t < 0.5f
                        ? (float)Math.Pow(2, 20 * t - 10) / 2f
                        : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
                case Ease.InCirc:
                    return 1f - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc:
                    return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return t < 0.5f
                        ? (1f - (float)Math.Sqrt(1 - 4 * t * t)) / 2f
                        : ((float)Math.Sqrt(1 - (2 - 2 * t) * (2 - 2 * t)) + 1f) / 2f;
                case Ease.InElastic:
                    return -(float)(Math.Pow(2, 10 * t - 10) * Math.Sin((10 * t - 10.75) * ElasticPeriod));
                case Ease.OutElastic:
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((10 * t - 0.75) * ElasticPeriod)) + 1f;
                case Ease.InOutElastic:
                    return t < 0.5f
                        ? -(float)(Math.Pow(2, 20 * t - 10) * Math.Sin((20 * t - 11.125) * ElasticPeriodInOut)) / 2f
                        : (float)(Math.Pow(2, -20 * t + 10) * Math.Sin((20 * t - 11.125) * ElasticPeriodInOut)) / 2f + 1f;
                case Ease.InBack:
                    return (BackOvershoot + 1f) * t * t * t - BackOvershoot * t * t;
                case Ease.OutBack:
                {
                    float u = t - 1f;
                    return 1f + (BackOvershoot + 1f) * u * u * u + BackOvershoot * u * u;
                }
                case Ease.InOutBack:
                {
                    float u = 2f * t;
                    if (t < 0.5f)
                    {
                        return u * u * ((BackOvershootInOut + 1f) * u - BackOvershootInOut) / 2f;
                    }
                    u -= 2f;
                    return (u * u * ((BackOvershootInOut + 1f) * u + BackOvershootInOut) + 2f) / 2f;
                }
                case Ease.InBounce:
                    return 1f - OutBounce(1f - t);
                case Ease.OutBounce:
                    return OutBounce(t);
                case Ease.InOutBounce:
                    return t < 0.5f
                        ? (1f - OutBounce(1f - 2f * t)) / 2f
                        : (1f + OutBounce(2f * t - 1f)) / 2f;
                default:
                    return t;
            }
        }

        private static float In(float t, int power)
        {
            return (float)Math.Pow(t, power);
        }

        private static float Out(float t, int power)
        {
            return 1f - (float)Math.Pow(1f - t, power);
        }

        private static float InOut(float t, int power)
        {
            return t < 0.5f
                ? (float)(Math.Pow(2, power - 1) * Math.Pow(t, power))
                : 1f - (float)Math.Pow(-2f * t + 2f, power) / 2f;
        }

        /// <summary>
        /// Four falling arcs, each lower than the one before, ending at 1.
        /// </summary>
        private static float OutBounce(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
            if (t < 1f / d)
            {
                return n * t * t;
            }
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
