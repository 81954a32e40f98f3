/*
 * Edits a CheatArgumentString, storing the committed text as is without parsing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CheatArgumentViewString : CheatArgumentViewInputField
{
    private CheatArgumentString _target;

    public void SetTarget(CheatArgumentString target)
    {
        _target = target;
        SetLabel(_target.Key);
        SetText(_target.Value);
    }

    protected override void OnTextChanged(string newValue)
    {
        // Edits committed before SetTarget are ignored.
        if (_target == null)
        {
            return;
        }

        _target.Value = newValue;
    }
}
