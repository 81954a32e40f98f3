using FluxCore.DataGenerator;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// Asks for the player's name. OK takes only a name that is not blank: it is saved in the common
/// flux data, the popup closes and NameEnterSignal fires with it. A required entry has no close
/// button and ignores the back key.
/// </summary>
public class NameEnterPopup : BasePopup
{
	[Inject]
	private DataManager _dataManager;
	[Inject]
	private NameEnterSignal _nameEnterSignal;

	[SerializeField]
	private InputField NameInput;
	[SerializeField]
	private Button OkButton;
	[SerializeField]
	private Button CloseButton;

	private NameEnterPopupData Data;

	void Start()
	{
		Data = base.Data as NameEnterPopupData;

		// An optional entry starts from the current name, so closing it changes nothing.
		if (!Data.IsRequired)
		{
			NameInput.text = _dataManager.GetFluxData<FluxCommonData>("Common").Name;
		}
		CloseButton.gameObject.SetActive(!Data.IsRequired);
		CloseButton.onClick.AddListener(() => { PopupManager.Hide(this); });

		NameInput.onValueChanged.AddListener((text) => { RefreshOkButton(); });
		OkButton.onClick.AddListener(OnOkClicked);
		RefreshOkButton();
	}

	private void RefreshOkButton()
	{
		OkButton.interactable = !string.IsNullOrEmpty(GetName());
	}

	private string GetName()
	{
		return NameInput.text == null ? string.Empty : NameInput.text.Trim();
	}

	private void OnOkClicked()
	{
		string enteredName = GetName();
		if (string.IsNullOrEmpty(enteredName))
		{
			return;
		}
		var commonData = _dataManager.GetFluxData<FluxCommonData>("Common");
		Store(commonData, enteredName);
		_dataManager.SyncFluxData("Common", commonData, true);

		PopupManager.Hide(this);
		Fire(enteredName);
	}

	protected virtual void Store(FluxCommonData commonData, string enteredName)
	{
		commonData.Name = enteredName;
	}

	protected virtual void Fire(string enteredName)
	{
		_nameEnterSignal.Fire(enteredName);
	}

	public override void OnEscapePressed()
	{
		if (!Data.IsRequired)
		{
			base.OnEscapePressed();
		}
	}
}
