using com.calnero.managers.exchangeManager;
using DG.Tweening;
using Match3;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// Floating texts on the main UI: a text rises from a point and fades out, then is destroyed. Each
/// type has its own view, Prefabs/MapUI/&lt;Type&gt;Tween.
/// </summary>
public class UITweenHelper : MonoBehaviour
{
    private const float RiseDistance = 100f;

    public enum Type
    {
        NotSkinnableItem,
        SkinPurchase
    }

    [Inject(Id = "MainUI")] private Canvas _canvas;

    public void CreateUITextTween(Type type, Vector3 screenPos, string text, int size = 100, float duration = 1f)
    {
        GameObject tween = CreateTween("Prefabs/MapUI/" + type + "Tween", screenPos, text);
        tween.GetComponentInChildren<Text>().fontSize = size;
        Play(tween, duration);
    }

    /// <summary>
    /// The booster's icon with "+amount" rising from the given point.
    /// </summary>
    public void CreateBoosterTween(BoosterType boosterType, Vector3 position, int amount)
    {
        GameObject tween = CreateTween("Prefabs/MapUI/BoosterTween", position, "+" + amount);
        tween.GetComponentInChildren<Image>().sprite = new ExchangeData(ExchangeType.Booster, (int)boosterType, amount).GetSprite();
        Play(tween, 1f);
    }

    private GameObject CreateTween(string viewPath, Vector3 position, string text)
    {
        GameObject tween = Instantiate(Resources.Load<GameObject>(viewPath), _canvas.transform);
        tween.transform.position = position;
        tween.GetComponentInChildren<Text>().text = text;
        return tween;
    }

    private void Play(GameObject tween, float duration)
    {
        DOTween.Sequence()
            .Append(tween.transform.DOMoveY(tween.transform.position.y + RiseDistance, duration))
            .Join(tween.GetComponentInChildren<Text>().DOFade(0f, duration))
            .OnComplete(() => Destroy(tween));
    }
}
