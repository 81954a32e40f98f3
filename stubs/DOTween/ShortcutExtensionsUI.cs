// Stand-in for the DOTween tweening library (DG.Tweening): the shortcuts on UI types.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens started straight from UI objects: RectTransform anchored position and size, Image and
    /// Text colour and alpha, CanvasGroup alpha. The object is the tween's target.
    /// </summary>
    public static class ShortcutExtensionsUI
    {
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return TweenValues.FloatTween(target, () => target.anchoredPosition.x, v => target.anchoredPosition = new Vector2(v, target.anchoredPosition.y), endValue, duration, snapping);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return TweenValues.FloatTween(target, () => target.anchoredPosition.y, v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v), endValue, duration, snapping);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenValues.Vector2Tween(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, snapping);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return TweenValues.AlphaTween(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return TweenValues.AlphaTween(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return TweenValues.FloatTween(target, () => target.alpha, v => target.alpha = v, endValue, duration);
        }
    }
}
