/*
 * Binds a toggle to a CheatArgumentBool, showing its key and writing toggle changes back to the
 * argument's Value.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CheatArgumentViewBool : MonoBehaviour
{
    [SerializeField] private Text ArgumentLabel;

    [SerializeField] private Toggle ArgumentToggle;

    private CheatArgumentBool _target;

    private void Start()
    {
        ArgumentToggle.onValueChanged.AddListener(OnToggleChanged);
    }

    private void OnToggleChanged(bool value)
    {
        // The toggle can change before SetTarget has assigned an argument, and such changes are
        // dropped.
        if (_target == null)
        {
            return;
        }

        _target.Value = value;
    }

    public void SetTarget(CheatArgumentBool target)
    {
        _target = target;
        ArgumentLabel.text = _target.Key;
        ArgumentToggle.isOn = _target.Value;
    }
}
