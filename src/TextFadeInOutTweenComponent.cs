using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a text that fades in, stays and fades out within the given duration, then calls back and
/// destroys its object.
/// </summary>
public class TextFadeInOutTweenComponent : MonoBehaviour
{
    public Text text;

    public void SetTween(string value, float duration, Action onComplete)
    {
        text.text = value;
        Color color = text.color;
        color.a = 0f;
        text.color = color;

        // A quarter of the time to fade in, half to stay, a quarter to fade out.
        DOTween.Sequence()
            .Append(text.DOFade(1f, duration / 4))
            .AppendInterval(duration / 2)
            .Append(text.DOFade(0f, duration / 4))
            .OnComplete(() =>
            {
                if (onComplete != null)
                    onComplete();
                Destroy(gameObject);
            });
    }
}
