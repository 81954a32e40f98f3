/*
 * Shows one package reward as its sprite and an amount prefixed with 'x', so a value of 5 reads
 * x5.
 */
using com.calnero.managers.exchangeManager;
using UnityEngine;
using UnityEngine.UI;

public class BankPackageItem : MonoBehaviour
{
    [SerializeField]
    protected Image ItemImage;
    [SerializeField]
    protected Text ItemAmount;

    public void SetData(ExchangeData exchange)
    {
        ItemAmount.text = 'x' + exchange.Value.ToString();
        ItemImage.sprite = exchange.GetSprite();
    }
}
