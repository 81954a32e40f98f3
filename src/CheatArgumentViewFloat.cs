/*
 * Edits a CheatArgumentFloat through the shared input field, parsing the committed text into
 * Value.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CheatArgumentViewFloat : CheatArgumentViewInputField
{
    private CheatArgumentFloat _target;

    public void SetTarget(CheatArgumentFloat target)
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

        // Text that fails to parse, including an empty field, stores null, so GetFloatArgument
        // returns null. Parsing and the initial ToString both use the current culture.
        float? value = null;
        float parsed;
        if (float.TryParse(newValue, out parsed))
        {
            value = parsed;
        }

        _target.Value = value;
    }
}
