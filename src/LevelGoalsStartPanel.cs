/*
 * Builds and animates the panel that lists a level's goals before play. Init clears the layout,
 * then adds one goal item for each Master target of the level set to load. Show and Hide slide the
 * panel vertically with DOTween over half a second.
 */
using FluxCore;
using Match3;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelGoalsStartPanel : MonoBehaviour
{
    public LayoutGroup layout;
    public LevelGoalItem goalPrefab;
    
    public void Init()
    {
        // Old entries are cleared first so that repeated Init calls do not stack goal items.
        foreach (Transform child in layout.transform)
        {
            Destroy(child.gameObject);
        }
        
        foreach (TargetData target in SingletonComponent<LevelManager>.Instance.GetTargetsFor(SingletonComponent<LevelManager>.Instance.levelToLoad, LevelType.Master))
        {
            LevelGoalItem item = Instantiate(goalPrefab, Vector3.zero, Quaternion.identity, layout.transform);
            item.Init(target);
        }   
    }

    public void Show()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        
        // Show starts 1000 units above the resting spot and eases down to y 0 with a slight
        // overshoot; Hide runs the reverse.
        rectTransform.anchoredPosition = new Vector2(0, 1000);
        rectTransform.DOAnchorPosY(0, 0.5f).SetEase(Ease.OutBack);
    }

    public void Hide()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        
        rectTransform.anchoredPosition = new Vector2(0, 0);
        rectTransform.DOAnchorPosY(1000, 0.5f).SetEase(Ease.InBack);
    }
}
