// Stand-in for the DOTween tweening library (DG.Tweening): creating tweeners for the value types.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Interpolation, addition and snapping for the tweened value types, and the factories that
    /// make a running tweener of each type for a target.
    /// </summary>
    internal static class TweenValues
    {
        internal static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
        internal static Vector2 Lerp(Vector2 a, Vector2 b, float t) { return Vector2.LerpUnclamped(a, b, t); }
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return Vector3.LerpUnclamped(a, b, t); }
        internal static Color Lerp(Color a, Color b, float t) { return Color.LerpUnclamped(a, b, t); }

        internal static float Add(float a, float b) { return a + b; }
        internal static Vector2 Add(Vector2 a, Vector2 b) { return a + b; }
        internal static Vector3 Add(Vector3 a, Vector3 b) { return a + b; }
        internal static Color Add(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }

        internal static float Snap(float v) { return Mathf.Round(v); }
        internal static Vector2 Snap(Vector2 v) { return new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)); }
        internal static Vector3 Snap(Vector3 v) { return new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)); }

        internal static Tweener FloatTween(object target, Func<float> getter, Action<float> setter, float end, float duration, bool snapping = false)
        {
            var tweener = new ValueTweener<float>(getter, setter, end, duration, Lerp, Add);
            if (snapping)
            {
                tweener.snap = Snap;
            }
            return Start(tweener, target);
        }

        internal static Tweener Vector2Tween(object target, Func<Vector2> getter, Action<Vector2> setter, Vector2 end, float duration, bool snapping = false)
        {
            var tweener = new ValueTweener<Vector2>(getter, setter, end, duration, Lerp, Add);
            if (snapping)
            {
                tweener.snap = Snap;
            }
            return Start(tweener, target);
        }

        internal static Tweener Vector3Tween(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration, bool snapping = false)
        {
            var tweener = new ValueTweener<Vector3>(getter, setter, end, duration, Lerp, Add);
            if (snapping)
            {
                tweener.snap = Snap;
            }
            return Start(tweener, target);
        }

        /// <summary>
        /// Tweens only the alpha of a colour.
        /// </summary>
        internal static Tweener AlphaTween(object target, Func<Color> getter, Action<Color> setter, float end, float duration)
        {
            return FloatTween(target, () => getter().a, a =>
            {
                Color c = getter();
                c.a = a;
                setter(c);
            }, end, duration);
        }

        internal static T Start<T>(T tween, object target) where T : Tween
        {
            tween.target = target;
            TweenManager.Add(tween);
            return tween;
        }
    }
}
