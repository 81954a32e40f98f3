using DG.Tweening;
using UnityEngine;

public static class DOTweenExtensions
{
    /// <summary>A jump to the end position whose arc rises jumpPower above the straight path.</summary>
    public static Sequence DOJumpVertical(this Transform transform, Vector3 endValue, float jumpPower, int numJumps, float duration)
    {
        return transform.DOJump(endValue, jumpPower, numJumps, duration);
    }
}
