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
		// The first value and later updates both use the invariant culture, so the decimal
		// separator stays the same after the first move.
		Value.text = Slider.value.ToString(CultureInfo.InvariantCulture);
		Slider.onValueChanged.AddListener((v) => {
			Value.text = v.ToString(CultureInfo.InvariantCulture);
		});
	}

	public void AddListener(UnityAction<float> listener)
	{
		Slider.onValueChanged.AddListener(listener);
	}

}
