using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The step progress of a quest with several tasks: how many are done of how many, as a bar and
/// as "done/total".
/// </summary>
public class TaskItemSlider : MonoBehaviour
{
    [SerializeField]
    private Slider Slider;

    [SerializeField]
    private Text Label;

    private int _value;
    private int _maxValue;

    public void Init(int value, int maxValue)
    {
        _value = value;
        _maxValue = maxValue;
        Refresh();
    }

    public void IncreaseValue()
    {
        _value = Mathf.Min(_value + 1, _maxValue);
        Refresh();
    }

    private void Refresh()
    {
        Slider.maxValue = _maxValue;
        Slider.value = _value;
        Label.text = _value + "/" + _maxValue;
    }
}
