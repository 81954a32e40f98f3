using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a popup is shown with: its name, a callback run after it closes, the parent it goes under
/// instead of the popup canvas, and loose parameters.
/// </summary>
public class PopupData
{
    public string name;
    public Action callback;
    public Transform parent;
    public List<object> quickParameters;

    public PopupData(string name, Action callback = null, Transform parent = null, List<object> quickParameters = null)
    {
        this.name = name;
        this.callback = callback;
        this.parent = parent;
        this.quickParameters = quickParameters;
    }
}
