using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A speech bubble with a hint: pops in when shown and shrinks away, then deactivates, when hidden.
/// </summary>
public class TutorialBubbleController : MonoBehaviour
{
    [SerializeField] private Text Text;
    [SerializeField] private Transform Bubble;

    public void SetText(string text)
    {
        Text.text = text;
    }

    public void ShowBubble()
    {
        gameObject.SetActive(true);
        Bubble.DOKill();
        Bubble.localScale = Vector3.zero;
        Bubble.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
    }

    public void HideBubble()
    {
        Bubble.DOKill();
        Bubble.DOScale(0f, 0.2f).SetEase(Ease.InBack).OnComplete(() => { gameObject.SetActive(false); });
    }
}
