/*
 * Popup data carrying the bought package to PaymentSuccessPopup; the constructor only passes its
 * arguments on to PopupData.
 */
using System;
using System.Collections.Generic;
using Core.Model;
using UnityEngine;

public class PaymentSuccessPopupData : PopupData
{
    public Package BoughtPackage;

    public PaymentSuccessPopupData(string name, Action callback = null, Transform parent = null, List<object> quickParameters = null) : base(name, callback, parent, quickParameters)
    {
    }
}
