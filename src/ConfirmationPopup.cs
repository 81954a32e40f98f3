/*
 * Generic dialog driven by a ConfirmationPopupData taken from the base popup's Data. Start sets
 * the title and message keys, shows the cross button only when asked, and chooses a one-button or
 * two-button layout. Every button hides the popup before it runs its callback, and the accept
 * callback may be null.
 */
using Zenject;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using com.calnero.localization.ui;


public class ConfirmationPopup : BasePopup
{
	public GameObject oneButtonModeRoot;
	public GameObject twoButtonModeRoot;
	public Button closeButton;
	public Button oneButtonModeAccept;
	public Button twoButtonModeAccept;
	public Button twoButtonModeDecline;
	public LocalizedLabelUI oneButtonModeAcceptLabel;
	public LocalizedLabelUI twoButtonModeAcceptLabel;
	public LocalizedLabelUI twoButtonModeDeclineLabel;
	public LocalizedLabelUI informationLabel;
	public LocalizedLabelUI titleLabel;

	private ConfirmationPopupData Data;

	// Use this for initialization
	void Start()
	{
		// Data must be a ConfirmationPopupData, otherwise the as cast gives null and the lines
		// below fail.
		Data = base.Data as ConfirmationPopupData;

		titleLabel.SetLocalizationTextKey(Data.Title);
		informationLabel.SetLocalizationTextKey(Data.Message, Data.MessageReplacementList);

		if(Data.ShowCrossButton)
		{
			closeButton.gameObject.SetActive(true);
			closeButton.onClick.AddListener(() => {
				Close();
			});
		}
		else
		{
			closeButton.gameObject.SetActive(false);
		}

		// Either a missing decline text or a missing decline callback selects one button.
		if(string.IsNullOrEmpty(Data.DeclineText) || Data.DeclineCallback == null)
		{
			oneButtonModeRoot.SetActive(true);
			twoButtonModeRoot.SetActive(false);
			oneButtonModeAcceptLabel.SetLocalizationTextKey( Data.AcceptText );
			oneButtonModeAccept.onClick.AddListener(() => {
				Close();
				if(Data.AcceptCallback != null)
					Data.AcceptCallback();
			});
		}
		else
		{
			oneButtonModeRoot.SetActive(false);
			twoButtonModeRoot.SetActive(true);
			twoButtonModeAcceptLabel.SetLocalizationTextKey( Data.AcceptText );
			twoButtonModeAccept.onClick.AddListener(() => {
				Close();
				if(Data.AcceptCallback != null)
					Data.AcceptCallback();
			});
			twoButtonModeDeclineLabel.SetLocalizationTextKey( Data.DeclineText );
			twoButtonModeDecline.onClick.AddListener(() => {
				Close();
				Data.DeclineCallback();
			});
		}
	}


	/// <summary>
	/// The empty override means escape does nothing in this popup.
	/// </summary>
	public override void OnEscapePressed()
	{
	}

	void Close()
	{
		PopupManager.Hide<ConfirmationPopup>();
	}
}
