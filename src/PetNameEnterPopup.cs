using FluxCore.DataGenerator;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// Asks for the pet's name in the story. OK takes only a name that is not blank: it is saved in
/// the common flux data, the popup closes and PetNameEnterSignal fires with it. The back key is
/// ignored, since the story waits for the name.
/// </summary>
public class PetNameEnterPopup : BasePopup
{
	[Inject]
	private DataManager _dataManager;
	[Inject]
	private PetNameEnterSignal _petNameEnterSignal;

	[SerializeField]
	private InputField NameInput;
	[SerializeField]
	private Button OkButton;

	void Start()
	{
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
		string petName = GetName();
		if (string.IsNullOrEmpty(petName))
		{
			return;
		}
		var commonData = _dataManager.GetFluxData<FluxCommonData>("Common");
		commonData.PetName = petName;
		_dataManager.SyncFluxData("Common", commonData, true);

		PopupManager.Hide(this);
		_petNameEnterSignal.Fire(petName);
	}

	public override void OnEscapePressed()
	{
	}
}
