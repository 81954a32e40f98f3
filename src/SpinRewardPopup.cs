using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the rewards the daily wheel gave; they were already added when the wheel was spun.
/// </summary>
public class SpinRewardPopup : BasePopup
{
    [SerializeField] private SpinSliceItem Rewards;
    [SerializeField] private Button OkButton;

    private void Start()
    {
        OkButton.onClick.AddListener(() => PopupManager.Hide(this));
    }

    public void Init(SpinPackage package)
    {
        Rewards.Init(package);
    }
}
