/*
 * Popup data holding the flag that LifeRequestPopup reads in Start: true means send lives, false
 * means ask for them.
 */
using System.Collections.Generic;
using UnityEngine;

public class LifeRequestPopupData : PopupData
{
    public bool IsSend;

    public LifeRequestPopupData(string name, bool isSend, System.Action callback = null, Transform parent = null, List<object> quickParameters = null) 
        : base(name, callback, parent, quickParameters)
    {
        IsSend = isSend;
    }
}
