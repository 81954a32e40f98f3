/*
 * Fills a dropdown from a CheatArgumentDropdown's options and default index, then records each
 * user selection in the argument's Selected field, which GetDropdownArgument later reads through
 * GetSelected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CheatArgumentViewDropdown : MonoBehaviour
{
    [SerializeField] private Text ArgumentLabel;

    [SerializeField] private Dropdown ArgumentDropdown;

    private CheatArgumentDropdown _targetData;
    
    protected void Start()
    {
        ArgumentDropdown.onValueChanged.AddListener(DropdownValueChanged);
    }

    private void DropdownValueChanged(int newIndex)
    {
        if (_targetData != null)
        {
            // Reads the dropdown's current value, which matches newIndex for this event.
            this._targetData.Selected = this.ArgumentDropdown.value;
        }
    }

    public void SetLabel(string keyName)
    {
        ArgumentLabel.text = keyName;
    }

    public void SetTarget(CheatArgumentDropdown target)
    {
        _targetData = target;
        SetLabel(_targetData.Key);
        SetOptions(_targetData.Options,_targetData.Default);
    }

    private void SetOptions(List<string> options,int defaultValue = 0)
    {
        // Clearing first keeps a reused view from holding entries of an earlier argument. The
        // default index is applied only after the new options exist.
        ArgumentDropdown.ClearOptions();
        ArgumentDropdown.AddOptions(options);
        ArgumentDropdown.RefreshShownValue();
        ArgumentDropdown.value = defaultValue;
    }
}
