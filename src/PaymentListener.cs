/*
 * Shows the result popups for payments, registering with the payment manager in Start and leaving
 * in OnDestroy. A success opens PaymentSuccessPopup with the bought package in its data; a failure
 * opens PaymentFailPopup unless the player canceled.
 */
using Core.Model;
using FluxCore;
using UnityEngine;
using Zenject;

public class PaymentListener : MonoBehaviour, IPaymentSubscriber
{
    [Inject]
    private PopupManager _popupManager;
    
    [Inject]
    private FluxPaymentManager _paymentManager;

    protected void Start()
    {
        Subscribe();
    }

    protected void OnDestroy()
    {
        CancelSubscription();
    }

    #region ISubscriber
    public void Subscribe()
    {
        _paymentManager.AddDelegate(this);
    }

    public void CancelSubscription()
    {
         _paymentManager.RemoveDelegate(this);
    }
    #endregion

    #region IPaymentSubscriber
    public void OnPaymentSuccess(Package package)
    {
        var paymentSuccessPopupData = new PaymentSuccessPopupData("PaymentSuccessPopup");
        paymentSuccessPopupData.BoughtPackage = package;
        _popupManager.Show<PaymentSuccessPopup>(paymentSuccessPopupData);
    }

    public void OnPaymentFailed(Package package, bool isUserCanceled)
    {
        if (!isUserCanceled) {
            _popupManager.Show<PaymentFailPopup>();
        }
    }
    #endregion
}
