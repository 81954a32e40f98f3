/*
 * Lets the player choose between local and remote save data for a vendor, showing the level and
 * coin count of each. The two toggles act as a mutually exclusive pair, and the choose button is
 * enabled only while one is on. Choosing opens a ConfirmationPopup whose texts depend on the
 * selection type and side. Accepting it calls chooseFunction with true for local or false for
 * remote, then closes this popup. The close button calls cancelFunction before closing.
 */
using Zenject;
using UnityEngine;
using UnityEngine.UI;
using Doozy.Engine.UI;
using com.calnero.localization.ui;
using com.calnero.managers.inventoryManager;

using System;

public class DataSelectionPopup : BasePopup
{

	/// <summary>
	/// Confirmation popups are shown through this injected manager, while Close hides through the
	/// base class's PopupManager.
	/// </summary>
	[Inject]
    private PopupManager popupmanager;

	[SerializeField]
	private Button ChooseButton;
	[SerializeField]
	private Button CloseButton;

	[SerializeField]
	private Text LocalLevel;
	[SerializeField]
	private Text LocalCoin;

	[SerializeField]
	private Text RemoteLevel;
	[SerializeField]
	private Text RemoteCoin;

	[SerializeField]
	private Toggle LocalToggle;
	[SerializeField]
	private Toggle RemoteToggle;

	[SerializeField]
	private LocalizedLabelUI title;
	[SerializeField]
	private LocalizedLabelUI description;

	private DataSelectionPopupData Data;


	void Start()
	{
		Data = base.Data as DataSelectionPopupData;

		// Both toggles start off with the button disabled, so nothing is chosen until a toggle is
		// turned on.
		RemoteToggle.isOn = false;
		LocalToggle.isOn = false;
		ChooseButton.interactable = false;

		// Turning Local on sets Remote off first. If Remote was on, its listener fires with false
		// and disables the button, and the next line enables it again. Turning the selected toggle
		// off disables the button.
		LocalToggle.onValueChanged.AddListener((state) => {
			if(state)
			{
				RemoteToggle.isOn = false;
				ChooseButton.interactable = true;

			}
			else
			{
				ChooseButton.interactable = false;
			}
		});

		RemoteToggle.onValueChanged.AddListener((state) => {
			if(state)
			{
				LocalToggle.isOn = false;
				ChooseButton.interactable = true;
			}
			else
			{
				ChooseButton.interactable = false;
			}
		});

		ChooseButton.onClick.AddListener( () => 
		{

			// The button is clickable only while one toggle is on, so each else branch means
			// remote.
			if(Data.type == SelectionPopUpTypes.MERGE)
			{
				if(LocalToggle.isOn)
				{
					// An empty decline action with a no text gives ConfirmationPopup two buttons.
					// Declining only closes the confirmation and leaves this popup open.
					popupmanager.Show<ConfirmationPopup>(new ConfirmationPopupData
					(
						"ConfirmationPopup",
						"ui.popup.confirmation.vendor.connection.merge.choose.device.title",
						"ui.popup.confirmation.vendor.connection.merge.choose.device.definition",
						new string[]{ "VendorType", "VendorType." + Data.vendorType.ToString() },
						() => 
						{
							// The choice is passed on before this popup hides.
							Data.chooseFunction.Invoke(true);
							Close();
						},
						"ui.popup.confirmation.vendor.connection.choose.button.ok",
						() =>
						{

						},
						"ui.popup.confirmation.vendor.connection.choose.button.no",
						false,
						null,
						null,
						null
					));
				}
				else
				{	
					popupmanager.Show<ConfirmationPopup>(new ConfirmationPopupData
					(
						"ConfirmationPopup",
						"ui.popup.confirmation.vendor.connection.merge.choose.remote.title",
						"ui.popup.confirmation.vendor.connection.merge.choose.remote.definition",
						new string[]{ "VendorType", "VendorType." + Data.vendorType.ToString() },
						() => 
						{
							Data.chooseFunction.Invoke(false);
							Close();
						},
						"ui.popup.confirmation.vendor.connection.choose.button.ok",
						() =>
						{

						},
						"ui.popup.confirmation.vendor.connection.choose.button.no",
						false,
						null,
						null,
						null
					));
				} 
			}
			else if(Data.type == SelectionPopUpTypes.SWITCH)
			{
				if(LocalToggle.isOn)
				{
					// A null decline and an empty text make this confirmation show only the accept
					// button.
					popupmanager.Show<ConfirmationPopup>(new ConfirmationPopupData
					(
						"ConfirmationPopup",
						"ui.popup.confirmation.vendor.connection.switch.choose.device.title",
						"ui.popup.confirmation.vendor.connection.switch.choose.device.definition",
						new string[]{ "VendorType", "VendorType." + Data.vendorType.ToString() },
						() => 
						{
							Data.chooseFunction.Invoke(true);
							Close();
						},
						"ui.popup.confirmation.vendor.connection.choose.button.ok",
						null,
						String.Empty,
						false,
						null,
						null,
						null
					));
				}
				else
				{
					popupmanager.Show<ConfirmationPopup>(new ConfirmationPopupData
					(
						"ConfirmationPopup",
						"ui.popup.confirmation.vendor.connection.switch.choose.remote.title",
						"ui.popup.confirmation.vendor.connection.switch.choose.remote.definition",
						new string[]{ "VendorType", "VendorType." + Data.vendorType.ToString() },
						() => 
						{
							Data.chooseFunction.Invoke(false);
							Close();
						},
						"ui.popup.confirmation.vendor.connection.choose.button.ok",
						() => {
						},
						"ui.popup.confirmation.vendor.connection.choose.button.no",
						false,
						null,
						null,
						null
					));
				}
			}
			else if(Data.type == SelectionPopUpTypes.PROBLEM)
			{	
				// This type reuses the merge texts for local and the switch texts for remote.
				if(LocalToggle.isOn)
				{
					popupmanager.Show<ConfirmationPopup>(new ConfirmationPopupData
					(
						"ConfirmationPopup",
						"ui.popup.confirmation.vendor.connection.merge.choose.device.title",
						"ui.popup.confirmation.vendor.connection.merge.choose.device.definition",
						new string[]{ "VendorType", "VendorType." + Data.vendorType.ToString() },
						() => 
						{
							Data.chooseFunction.Invoke(true);
							Close();
						},
						"ui.popup.confirmation.vendor.connection.choose.button.ok",
						() =>
						{

						},
						"ui.popup.confirmation.vendor.connection.choose.button.no",
						false,
						null,
						null,
						null
					));
				}
				else
				{	
					popupmanager.Show<ConfirmationPopup>(new ConfirmationPopupData
					(
						"ConfirmationPopup",
						"ui.popup.confirmation.vendor.connection.switch.choose.remote.title",
						"ui.popup.confirmation.vendor.connection.switch.choose.remote.definition",
						new string[]{ "VendorType", "VendorType." + Data.vendorType.ToString() },
						() => 
						{
							Data.chooseFunction.Invoke(false);
							Close();
						},
						"ui.popup.confirmation.vendor.connection.choose.button.ok",
						() =>
						{

						},
						"ui.popup.confirmation.vendor.connection.choose.button.no",
						false,
						null,
						null,
						null
					));
				} 
			}
		});

		CloseButton.onClick.AddListener( () =>
		{
			// cancelFunction must be set, and it runs before the popup hides.
			Data.cancelFunction.Invoke();
			Close();
		});

		// Keys use the lowercased type name, e.g. MERGE gives ui.popup.dataselection.merge.title.
		title.SetLocalizationTextKey("ui.popup.dataselection." + Data.type.ToString().ToLower() + ".title" , new string[]{ "VendorType", "VendorType." + Data.vendorType.ToString() });
		description.SetLocalizationTextKey("ui.popup.dataselection." + Data.type.ToString().ToLower() + ".description" , new string[]{ "VendorType", "VendorType." + Data.vendorType.ToString() });
	
		// Each snapshot needs a Common entry of FluxCommonData and an Inventory entry of
		// FluxInventoryData. Coins are looked up by the Coin enum's number written as a string.
		LocalLevel.text = ((FluxCommonData)Data.dataLocal["Common"]).Level.ToString();
		LocalCoin.text = ((FluxInventoryData)Data.dataLocal["Inventory"]).Score[((int)ScoreType.Coin).ToString()].ToString();

		RemoteLevel.text = ((FluxCommonData)Data.dataRemote["Common"]).Level.ToString();
		RemoteCoin.text = ((FluxInventoryData)Data.dataRemote["Inventory"]).Score[((int)ScoreType.Coin).ToString()].ToString();
	}

	void Close()
	{
		PopupManager.Hide<DataSelectionPopup>();
	} 
}
