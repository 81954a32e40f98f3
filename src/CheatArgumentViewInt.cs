/*
 * Edits a CheatArgumentInt through the shared input field, turning committed text into Value.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CheatArgumentViewInt : CheatArgumentViewInputField
{
    private CheatArgumentInt _target;

    public void SetTarget(CheatArgumentInt target)
    {
        _target = target;
        SetLabel(_target.Key);
        SetText(_target.Value.ToString());
    }

    protected override void OnTextChanged(string newValue)
    {
        if (_target == null)
        {
            return;
        }

        // Text that is not an integer, such as "12.5", an empty field or a number outside int
        // range, stores null, so GetIntArgument returns no value.
        int? value = null;
        int parsed;
        if (int.TryParse(newValue, out parsed))
        {
            value = parsed;
        }

        _target.Value = value;
    }
}
