using UnityEngine;

/// <summary>
/// The rewards of a daily wheel package, on its slice of the wheel or in the reward popup.
/// </summary>
public class SpinSliceItem : MonoBehaviour
{
    [SerializeField] private SpinRewardItem RewardItemPrefab;
    [SerializeField] private Transform RewardParent;

    public void Init(SpinPackage package)
    {
        foreach (var reward in package.Rewards)
        {
            Instantiate(RewardItemPrefab, RewardParent).Init(reward.GetSprite(), reward.Value.ToString());
        }
    }
}
