using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the player there are not enough stars yet and that levels earn them; OK or the cross
/// closes it.
/// </summary>
public class NoStarPopup : BasePopup
{
	[SerializeField]
	private Button OkButton;
	[SerializeField]
	private Button CloseButton;

	void Start()
	{
		OkButton.onClick.AddListener(() => { PopupManager.Hide(this); });
		CloseButton.onClick.AddListener(() => { PopupManager.Hide(this); });
	}
}
