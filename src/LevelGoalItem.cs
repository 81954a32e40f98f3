/*
 * Shows one level goal as the target's drop icon next to its goal count.
 */
using UI;
using UnityEngine;
using UnityEngine.UI;
using FluxCore;
using Match3;

public class LevelGoalItem : MonoBehaviour
{
    public TargetItemViewUI targetItemView;
    public Text text;
    
    public void Init(TargetData targetData)
    {
        targetItemView.SetDropType(targetData.type, false);
        text.text = targetData.goal.ToString();
    }
}
