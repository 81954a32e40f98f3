/*
 * Shows a tutorial arrow image that fades in and bobs up and down, and hides it by fading it out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SkinSelectionTutorialArrowController : MonoBehaviour
{
    public Image image;

    public void ShowArrow()
    {
        // Stops earlier fades first so that repeated calls do not stack.
        image.DOKill();

        image.DOFade(1, 0.25f);

        image.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        image.GetComponent<RectTransform>().DOKill();

        // The arrow moves 25 units down from the reset origin and back, looping forever. HideArrow
        // kills only the image's fade, so the bob keeps running.
        image.GetComponent<RectTransform>().DOAnchorPosY(-25, 0.5f).SetEase(Ease.Linear).SetRelative()
            .SetLoops(-1, LoopType.Yoyo);
    }

    public void HideArrow()
    {
        image.DOKill();

        image.DOFade(0, 0.25f);
    }

    public void Clear()
    {
        HideArrow();
    }
}
