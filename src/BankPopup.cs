/*
 * Shows the in-app bank. On Start it takes the package list from the payment manager, hands the
 * chosen packages to the special and coin slots, subscribes to payment results and hides HUD
 * elements, and OnClose undoes the subscription and the HUD changes. While a purchase runs,
 * BlockButtons disables every slot and the close button behind a loading panel, and either payment
 * callback turns them back on. The popup passes itself to each slot's Init.
 */
using System.Collections.Generic;
using System.Linq;
using FluxCore;
using Core.Model;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using FluxCore.DataGenerator;
using Zenject;
using com.calnero.managers.analyticsManager;

public class BankPopup : BasePopup, IPaymentSubscriber
{
    [Inject]
    private FluxPaymentManager _fluxPaymentManager;

    [Inject]
    private DataManager _dataManager;

    [SerializeField]
    private Button CloseButton;
    [SerializeField]
    protected List<BankPackage> BankPackages;
    [SerializeField]
    protected List<BankSpecialPackage> BankSpecialPackages;

    private const string PopupName = "BankPopup";

    protected void Start()
    {
        List<Package> packages = _fluxPaymentManager.GetPackages();

        var commonData = _dataManager.GetFluxData<FluxCommonData>("Common");
        // A missing Common record counts as never having paid, so the starter pack stays eligible.
        bool isPaid = commonData != null && commonData.TotalPayment > 0;

        // Every package is dropped when isPaid is true, so a paying player gets no starter pack;
        // otherwise at most one is taken, the lowest displayOrder.
        List<Package> specialPackages = packages.Where(p => p.category == "starter_pack").Where(p => !isPaid).OrderBy(p => p.displayOrder).Take(1).ToList();
        // Special slots get two packages at most: with a starter pack, one regular pack follows
        // it; without one, for example after a payment, the two lowest-ordered packs fill both
        // slots.
        specialPackages.AddRange(packages.Where(p => p.category == "pack").OrderBy(p => p.displayOrder).Take(specialPackages.Count > 0 ? 1 : 2));
        // At most four coin packages, lowest displayOrder first.
        List<Package> moneyPackages = packages.Where(p => p.category == "coin").OrderBy(p => p.displayOrder).Take(4).ToList();
        // Needs at least as many BankSpecialPackages entries as chosen packages; slots past the
        // chosen count are not passed to Init.
        for (int i = 0; i < specialPackages.Count; i++) {
            BankSpecialPackages[i].Init(specialPackages[i], _fluxPaymentManager, this);
        }
        // The same rule holds for BankPackages, which needs up to four entries.
        for (int j = 0; j < moneyPackages.Count; j++) {
            BankPackages[j].Init(moneyPackages[j], _fluxPaymentManager, this);
        }

        CloseButton.onClick.AddListener(Close);

        // Registered so OnPaymentSuccess or OnPaymentFailed can unblock the buttons after a
        // purchase; OnClose removes the registration.
        Subscribe();

        // The HUD calls are keyed by PopupName, and OnClose makes the matching Show calls with the
        // same name.
        if (SingletonComponent<SceneResourceHolder>.Instance.Hud != null) {
            SingletonComponent<SceneResourceHolder>.Instance.Hud.HideAllExceptTop(PopupName);
            SingletonComponent<SceneResourceHolder>.Instance.Hud.HideSettingsButton(PopupName);
        }
    }

    public override void OnClose()
    {
        base.OnClose();

        CancelSubscription();

        if (SingletonComponent<SceneResourceHolder>.Instance.Hud != null) {
            SingletonComponent<SceneResourceHolder>.Instance.Hud.ShowAllExceptTop(PopupName);
            SingletonComponent<SceneResourceHolder>.Instance.Hud.ShowSettingsButton(PopupName);
        }
    }

    /// <summary>
    /// Locks every slot and the close button while a payment is pending; both payment callbacks
    /// call UnblockButtons.
    /// </summary>
    public void BlockButtons()
    {
        LoadingPanel.Show();

        CloseButton.enabled = false;

        foreach (BankPackage p in BankPackages) {
            p.BlockButton();
        }

        foreach (BankSpecialPackage p in BankSpecialPackages) {
            p.BlockButton();
        }
    }

    public void UnblockButtons()
    {
        LoadingPanel.Hide();

        CloseButton.enabled = true;

        foreach (BankPackage p in BankPackages) {
            p.EnableButton();
        }

        foreach (BankSpecialPackage p in BankSpecialPackages) {
            p.EnableButton();
        }
    }

    public void Close()
    {
        PopupManager.Hide<BankPopup>();
    }

    #region IPaymentSubscriber
    /// <summary>
    /// Success and failure are handled the same way here; the result popups come from
    /// PaymentListener.
    /// </summary>
    public void OnPaymentSuccess(Package package)
    {
        UnblockButtons();
    }

    public void OnPaymentFailed(Package package, bool isUserCanceled)
    {
        UnblockButtons();
    }
    #endregion

    #region ISubscriber
    public void Subscribe()
    {
        _fluxPaymentManager.AddDelegate(this);
    }

    public void CancelSubscription()
    {
        // Guarded so it does nothing when the manager was never injected.
        if (_fluxPaymentManager != null) {
            _fluxPaymentManager.RemoveDelegate(this);
        }
    }
    #endregion
}
