/*
 * Confirms a purchase: the OK button hides the popup, and when Data is a PaymentSuccessPopupData
 * holding a package, that package's appData JSON names the sprite to show.
 */
using Core.Model;
using FluxCore;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class PaymentSuccessPopup : BasePopup
{
    [SerializeField]
    protected Button OkButton;

    [SerializeField]
    protected Image PackageImage;

    private PaymentSuccessPopupData _popupData;

    #region Unity events
    protected void Start()
    {
        OkButton.onClick.AddListener(() => PopupManager.Hide<PaymentSuccessPopup>());

        _popupData = Data as PaymentSuccessPopupData;
        
        if (_popupData != null && _popupData.BoughtPackage != null) {
            var bankPackageAppData = JsonSupport.LoadFromString<BankPackageAppData>(_popupData.BoughtPackage.appData);

            // With no SpriteName the image keeps its prefab sprite; otherwise the name is looked
            // up in the bank popup atlas loaded from Resources.
            if (!string.IsNullOrEmpty(bankPackageAppData.SpriteName)) {
                var atlas = Resources.Load<SpriteAtlas>("Atlases/BankPopupAtlas");
                PackageImage.sprite = atlas.GetSprite(bankPackageAppData.SpriteName);
            }
        }
    }
    #endregion
}
