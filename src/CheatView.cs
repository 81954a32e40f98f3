/*
 * Panel that shows one selected cheat. It injects the cheat's dependencies from the scene
 * container, lets the cheat register its arguments in Prepare, rebuilds one widget per argument by
 * type, and runs ApplyCheat when Apply is pressed. Widgets write into the argument objects
 * directly, so ApplyCheat sees the user's edits through the helper getters. Start must run before
 * SetCheat, since injection uses the SceneContext that Start finds.
 */
using System;
using System.Collections.Generic;
using com.calnero.managers.cheatManager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

public class CheatView : MonoBehaviour
{
	[Inject] private PopupManager _popupManager;

	[SerializeField] private Text CheatName;

	[SerializeField] private Transform ArgumentParent;

	[SerializeField] private Button ApplyButton;

	[SerializeField] private CheatArgumentViewInt ArgumentIntPrefab;

	[SerializeField] private CheatArgumentViewFloat ArgumentFloatPrefab;

	[SerializeField] private CheatArgumentViewString ArgumentStringPrefab;
	
	[SerializeField] private CheatArgumentViewBool ArgumentBoolPrefab;
	
	[SerializeField] private CheatArgumentViewButton ButtonPrefab;
	
	[SerializeField] private CheatArgumentViewDropdown DropdownPrefab;

	private BaseCheat _cheatInstance;

	private Dictionary<string, CheatArgumentViewInputField> _argumentInputFields =
		new Dictionary<string, CheatArgumentViewInputField>();

	private SceneContext _currentContext = null;

	public void Start()
	{
		this._currentContext = GameObject.FindObjectOfType<SceneContext>();
	}

	public void SetCheat(BaseCheat cheat)
	{
		this._cheatInstance = cheat;
		this.CheatName.text = cheat.GetCheatName();
		this.ApplyButton.onClick.RemoveAllListeners();
		this.ApplyButton.onClick.AddListener(OnApplyCheatClicked);
		// Injection has to come before Prepare, because Prepare uses injected managers, for
		// example when CheatSpin reads the spin manager for its defaults.
		this._currentContext.Container.Inject(this._cheatInstance);
		// Prepare overwrites arguments by key, so selecting a cheat again resets its fields to
		// their defaults.
		this._cheatInstance.Prepare();

		_argumentInputFields.Clear();
		for (int i = 0; i < ArgumentParent.childCount; i++)
		{
			// Destroy takes effect at the end of the frame, so the children stay in place and
			// indexing up to childCount reaches each one.
			Destroy(ArgumentParent.GetChild(i).gameObject);
		}

		foreach (var argument in _cheatInstance.argumentDictionary)
		{
			if (argument.Value is CheatArgumentInt)
			{
				var instance = Instantiate(ArgumentIntPrefab, ArgumentParent);
				instance.SetTarget(argument.Value as CheatArgumentInt);
			}
			else if (argument.Value is CheatArgumentFloat)
			{
				var instance = Instantiate(ArgumentFloatPrefab, ArgumentParent);
				instance.SetTarget(argument.Value as CheatArgumentFloat);
			}
			else if (argument.Value is CheatArgumentString)
			{
				var instance = Instantiate(ArgumentStringPrefab, ArgumentParent);
				instance.SetTarget(argument.Value as CheatArgumentString);
			}
			else if (argument.Value is CheatArgumentBool)
			{
				var instance = Instantiate(ArgumentBoolPrefab, ArgumentParent);
				instance.SetTarget(argument.Value as CheatArgumentBool);
			}
			else if (argument.Value is CheatArgumentDropdown)
			{
				var instance = Instantiate(DropdownPrefab, ArgumentParent);
				instance.SetTarget(argument.Value as CheatArgumentDropdown);
			}
			else if (argument.Value is CheatArgumentButton)
			{
				var instance = Instantiate(ButtonPrefab, ArgumentParent);
				CheatArgumentButton buttonArgument = argument.Value as CheatArgumentButton;
				// Buttons are labelled from the prefixed dictionary key, which SetLabel trims. The
				// other views label themselves from the argument's own Key.
				instance.SetLabel(argument.Key);
				instance.SetButtonCallback(buttonArgument.Callback);
			}
		}
	}

	private void OnApplyCheatClicked()
	{
		try
		{
			this._cheatInstance.ApplyCheat();
		}
		catch (Exception e)
		{
			var data = new ConfirmationPopupData("ConfirmationPopup", "Cheat Error", e.Message,
				new string[0], delegate { }, "OK");
			_popupManager.Show<ConfirmationPopup>(data);
			// The bare rethrow keeps the original stack trace for Unity's log after the message is
			// shown.
			throw;
		}
	}
}
