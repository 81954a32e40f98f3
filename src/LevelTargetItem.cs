/*
 * Shows one level target as a localized text, keyed from the target's type and goal, next to its
 * drop icon.
 */
using FluxCore;
using Match3;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class LevelTargetItem : MonoBehaviour
{
    [SerializeField] private Image Image;
    [SerializeField] private Text Text;
    [SerializeField] private TargetItemViewUI targetItemView;
    
    public void Init(TargetData targetData)
    {
        // The key depends on both type and goal, so each goal amount can have its own wording.
        Text.text = SingletonComponent<com.calnero.localization.LocalizationManager>.Instance.GetLocalizedString(Match3TranslationKeyService.GetKey(targetData.type, targetData.goal));
        targetItemView.SetDropType(targetData.type, false);
    }
}
