/*
 * A bank slot for bundle packages: besides the base setup, it shows a localized title from the app
 * data and one BankPackageItem per shown reward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.calnero.localization.ui;
using com.calnero.managers.exchangeManager;
using UnityEngine;
using UnityEngine.UI;

public class BankSpecialPackage : BankPackageBase
{
    [SerializeField]
    protected LocalizedLabelUI NameLabel;
    [SerializeField]
    protected List<BankPackageItem> PackageItems;

    protected override void InitAppData(BankPackageAppData appData)
    {
        base.InitAppData(appData);

        NameLabel.SetLocalizationTextKey(appData.Title);
    }

    protected override void InitExchangeData(List<ExchangeData> exchanges)
    {
        base.InitExchangeData(exchanges);

        // Score subtype 1 rewards, which PackageToExchange builds from the "coin" asset code, get
        // no item view; the other rewards keep their order.
        List<ExchangeData> packagesToView = exchanges.Where(e => !(e.Type == ExchangeType.Score && e.SubType == 1)).ToList();

        // PackageItems needs one slot per shown reward; slots past that count are not touched
        // here.
        for (int i = 0; i < packagesToView.Count; i++) {
            PackageItems[i].gameObject.SetActive(true);
            PackageItems[i].SetData(packagesToView[i]);
        }
    }
}
