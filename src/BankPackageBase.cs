/*
 * Fills one purchasable entry in a bank popup from a payment package. Init converts the package
 * into exchanges and hides the entry if that fails. Otherwise it wires the buy button, shows the
 * store price, and parses the package's JSON app data for a sprite. It then reads the coin amount
 * from the exchanges. BlockButton and EnableButton switch the buy button off and on.
 */
using Core.Model;
using com.calnero.managers.exchangeManager;
using FluxCore;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BankPackageBase : MonoBehaviour
{
    [SerializeField]
    protected Button BuyButton;
    [SerializeField]
    protected Text CoinAmountLabel;
    [SerializeField]
    protected Text PriceLabel;
    [SerializeField]
    protected Image PackageImage;

    public virtual void Init(Package data, FluxCore.FluxPaymentManager paymentManager, BankPopup bankPopup)
    {
        List<ExchangeData> exchangeData;
        if (!PaymentHandler.PackageToExchange(data, out exchangeData))
        {
            // A hidden entry gets no click listener and no labels.
            gameObject.SetActive(false);
            return;
        }

        BuyButton.onClick.AddListener(() =>
        {
            // The popup's buttons are blocked before BuyPackage is called.
            bankPopup.BlockButtons();
            paymentManager.BuyPackage(data);
        });

        PriceLabel.text = paymentManager.GetProductInfo(data).localizedPriceString;

        var appData = JsonSupport.LoadFromString<BankPackageAppData>(data.appData);
        InitAppData(appData);
        InitExchangeData(exchangeData);
    }

    protected virtual void InitAppData(BankPackageAppData appData)
    {
        if (!string.IsNullOrEmpty(appData.SpriteName))
        {
            var atlas = Resources.Load<UnityEngine.U2D.SpriteAtlas>("Atlases/BankPopupAtlas");
            PackageImage.sprite = atlas.GetSprite(appData.SpriteName);
        }
    }

    protected virtual void InitExchangeData(List<ExchangeData> exchanges)
    {
        // Uses the first coin currency exchange, so a value of 500 shows as "x500".
        var coinData = exchanges.Find(r => r.Type == ExchangeType.CURRENCY && r.SubType == (int)ExchangeCurrencyType.COIN);
        CoinAmountLabel.text = "x" + coinData.Value.ToString();
    }

    public void BlockButton()
    {
        BuyButton.enabled = false;
    }

    public void EnableButton()
    {
        BuyButton.enabled = true;
    }
}
