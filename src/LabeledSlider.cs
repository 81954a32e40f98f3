using Zenject;
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;
using com.calnero.localization;
using UnityEngine.Events;

/// <summary>
/// Slider with a text label that follows its value.
/// </summary>
public class LabeledSlider : MonoBehaviour
{
	public Slider Slider;
	public Text Value;

	void Start()
	{
		// The first value uses the current culture while later updates use the invariant one, so
		// the decimal separator can change after the first move.
		Value.text = Slider.value.ToString();
		Slider.onValueChanged.AddListener((v) => {
			Value.text = v.ToString(CultureInfo.InvariantCulture);
		});
	}

	public void AddListener(UnityAction<float> listener)
	{
		Slider.onValueChanged.AddListener(listener);
	}

}
