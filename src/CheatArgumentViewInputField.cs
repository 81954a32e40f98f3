/*
 * Base class for the text-entry argument views. It holds the label and input field and passes the
 * text to OnTextChanged when editing ends, for subclasses to parse and store.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CheatArgumentViewInputField : MonoBehaviour
{
    [SerializeField] private Text ArgumentLabel;

    [SerializeField] private InputField InputField;

    protected void Start()
    {
        // onEndEdit fires once on leaving the field, not on each keystroke, so the argument
        // changes only when an edit is committed.
        InputField.onEndEdit.AddListener(OnTextChanged);
    }

    protected virtual void OnTextChanged(string newValue)
    {
    }

    public string GetText()
    {
        return InputField.text;
    }

    public void SetText(string currentValue)
    {
        InputField.text = currentValue;
    }

    public void SetLabel(string keyName)
    {
        ArgumentLabel.text = keyName;
    }
}
