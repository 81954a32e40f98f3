/*
 * Shows a button argument's label and runs its callback on each click.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CheatArgumentViewButton : MonoBehaviour
{
    [SerializeField] private Text ArgumentLabel;

    [SerializeField] private Button ArgumentButton;

    public void SetLabel(string keyName)
    {
        // Drops everything up to the first underscore, so "button_End Of X" becomes "End Of X" and
        // "button_a_b" keeps "a_b".
        this.ArgumentLabel.text = string.Join("_", keyName.Split('_').Skip(1).ToArray());
    }
    public void SetButtonCallback(Action callback)
    {
        // A null callback leaves the button with no listener.
        if (callback != null)
        {
            ArgumentButton.onClick.AddListener(() =>
            {
                callback();
            });
        }
    }

}
