// Stand-in for the DOTween tweening library (DG.Tweening): the shortcuts on engine types.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens started straight from an engine object: Transform moves, scales, rotations, jumps and
    /// paths, Camera zoom, SpriteRenderer colour, and DOKill on any component. The object is the
    /// tween's target, so DOKill and DOTween.Kill find it, and the tween dies with it.
    /// </summary>
    public static class ShortcutExtensions
    {
        #region Transform

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenValues.Vector3Tween(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenValues.FloatTween(target, () => target.position.x, v => target.position = WithAxis(target.position, 0, v), endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenValues.FloatTween(target, () => target.position.y, v => target.position = WithAxis(target.position, 1, v), endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenValues.FloatTween(target, () => target.localPosition.y, v => target.localPosition = WithAxis(target.localPosition, 1, v), endValue, duration, snapping);
        }

        /// <summary>
        /// Tweens the local scale to the same value on all three axes.
        /// </summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenValues.Vector3Tween(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return TweenValues.FloatTween(target, () => target.localScale.y, v => target.localScale = WithAxis(target.localScale, 1, v), endValue, duration);
        }

        /// <summary>
        /// Rotates to the given Euler angles: Fast takes the shortest way on each axis,
        /// FastBeyond360 turns by the literal difference, and the AxisAdd modes add the angles to
        /// the rotation the tween starts from, around the world or the local axes.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
            {
                Quaternion startRotation = Quaternion.identity;
                return TweenValues.FloatTween(target,
                    () =>
                    {
                        startRotation = target.rotation;
                        return 0f;
                    },
                    p =>
                    {
                        Quaternion added = Quaternion.Euler(endValue * p);
                        target.rotation = mode == RotateMode.WorldAxisAdd ? added * startRotation : startRotation * added;
                    },
                    1f, duration);
            }
            var tweener = new ValueTweener<Vector3>(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, TweenValues.Lerp, TweenValues.Add);
            if (mode == RotateMode.Fast)
            {
                tweener.adjustEnd = (start, end) => new Vector3(
                    start.x + Mathf.DeltaAngle(start.x, end.x),
                    start.y + Mathf.DeltaAngle(start.y, end.y),
                    start.z + Mathf.DeltaAngle(start.z, end.z));
            }
            return TweenValues.Start(tweener, target);
        }

        /// <summary>
        /// Jumps to the end position: the position moves straight there while numJumps arcs of
        /// jumpPower height are added on the y axis. Returns a sequence, whose ease shapes the whole
        /// jump.
        /// </summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int jumps = Math.Max(numJumps, 1);
            var move = new ValueTweener<Vector3>(
                () => target.position,
                v => target.position = v,
                endValue, duration,
                (a, b, t) => Vector3.LerpUnclamped(a, b, t) + Vector3.up * (jumpPower * JumpArc(t, jumps)),
                TweenValues.Add);
            move.ease = Ease.Linear;
            move.target = target;
            if (snapping)
            {
                move.snap = TweenValues.Snap;
            }
            Sequence sequence = DOTween.Sequence();
            sequence.target = target;
            sequence.Append(move);
            return sequence;
        }

        /// <summary>
        /// Moves along the waypoints, starting from the current position, at an even speed.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear)
        {
            return TweenValues.Start(new PathTweener(() => target.position, v => target.position = v, path, duration, pathType), target);
        }

        #endregion

        #region Other components

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return TweenValues.FloatTween(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return TweenValues.AlphaTween(target, () => target.color, c => target.color = c, endValue, duration);
        }

        /// <summary>
        /// Kills the tweens whose target is this component; see DOTween.Kill.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        #endregion

        private static Vector3 WithAxis(Vector3 v, int axis, float value)
        {
            switch (axis)
            {
                case 0:
                    return new Vector3(value, v.y, v.z);
                case 1:
                    return new Vector3(v.x, value, v.z);
                default:
                    return new Vector3(v.x, v.y, value);
            }
        }

        /// <summary>
        /// Height (0..1) of the jump arcs at time t: each jump is a parabola from 0 up to 1 and back.
        /// </summary>
        private static float JumpArc(float t, int jumps)
        {
            if (t <= 0f || t >= 1f)
            {
                return 0f;
            }
            float s = t * jumps;
            s -= Mathf.Floor(s);
            return 4f * s * (1f - s);
        }
    }
}
