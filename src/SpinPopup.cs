/*
 * Shows a spin wheel whose slices are filled from the spin package collection, each package at the
 * slice index given by its Order. A spin locks both buttons, starts the cooldown, picks a package
 * by weight and commits its rewards at once. It then animates the wheel to that package's slice,
 * and when the animation ends it opens the reward popup and hides itself.
 */
using com.calnero.managers.exchangeManager;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class SpinPopup : BasePopup
{
    [Inject] private SpinManager _spinManager;
    [Inject] private ExchangeManager _exchangeManager;
    [Inject] private CharacterManager _characterManager;

    [SerializeField] List<SpinSliceItem> SliceItems;
    [SerializeField] Button SpinButton;
    [SerializeField] SpinWheel Wheel;
    [SerializeField] Button CloseButton;

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the default 4..7 gives 4, 5 or 6 full
    /// turns.
    /// </summary>
    [SerializeField] Vector2Int MinMaxFullSpeedTurnCount = new Vector2Int(4, 7);

    private void OnValidate()
    {
        // Editor refresh of the slice list from child components in hierarchy order, the order
        // that package Order indexes.
        SliceItems = new List<SpinSliceItem>(GetComponentsInChildren<SpinSliceItem>());
    }

    void Start()
    {
        CloseButton.onClick.AddListener(() =>
        {
            PopupManager.Hide(this);
        });

        foreach (var pkg in _spinManager.SpinPackageCollection.Packages)
        {
            // Every package's Order must be a valid index into SliceItems.
            SliceItems[pkg.Order].Init(pkg);
        }

        SpinButton.onClick.AddListener(Spin);
        _characterManager.HideCharacters("SpinPopup");
    }

    void Spin()
    {
        SpinButton.enabled = false;
        CloseButton.enabled = false;

        _spinManager.OnSpin();

        int fullSpeedTurnCount = Random.Range(MinMaxFullSpeedTurnCount.x, MinMaxFullSpeedTurnCount.y);
        // Offset from -10 to 9, passed to the wheel together with the slice index.
        int additionalRotation = Random.Range(-10, 10);
        var selectedPackage = _spinManager.SpinPackageCollection.Packages.GetWeightedRandom();
        Debug.Log(selectedPackage + " selected.");
        // Rewards are committed before the animation starts, so granting does not depend on the
        // wheel callback.
        _exchangeManager.CommitExchanges(selectedPackage.Rewards);

        Wheel.Spin(fullSpeedTurnCount, selectedPackage.Order, additionalRotation, () =>
        {
            // SpinButton stays disabled, since the popup hides itself right after the reward popup
            // opens.
            CloseButton.enabled = true;
            PopupManager.Show<SpinRewardPopup>().Init(selectedPackage);
            PopupManager.Hide(this);
        });
    }

    /// <summary>
    /// The empty override means the base escape handling does not run for this popup.
    /// </summary>
    public override void OnEscapePressed()
    {
    }

    public override void OnClose()
    {
        base.OnClose();
        // Reverses the HideCharacters call in Start, using the same key.
        _characterManager.ShowCharacters("SpinPopup");
    }
}
