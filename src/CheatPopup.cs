/*
 * Popup that lists each cheat from the injected CheatManager as a button in a scroll view, with
 * every button wired to the same CheatView panel. The list is built once: immediately if the
 * manager is ready, otherwise when its activation coroutine calls back. The close button hides the
 * popup through PopupManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.calnero.managers;
using Zenject;

public class CheatPopup : BasePopup
{
	[Inject] private com.calnero.managers.cheatManager.CheatManager _cheatManager;

	[SerializeField] private Button CloseButton;

	[SerializeField] private ScrollRect ScrollView;

	[SerializeField] private CheatView CheatView;

	[SerializeField] private CheatButtonItem CheatListItemPrefab;

	private List<com.calnero.managers.cheatManager.BaseCheat> _cheatItems;

	private void Start()
	{
		FluxCore.SingletonComponent<LogManager>.Instance.logAction(0, 0);

		this.CloseButton.onClick.AddListener(OnCloseButtonClicked);
		if (com.calnero.managers.cheatManager.CheatManager.IsManagerActiveAndReady())
		{
			this.GenerateCheatList();
		}
		else
		{
			// Building waits for this callback, so CheatList is read only after the manager
			// reports activation.
			StartCoroutine(com.calnero.managers.cheatManager.CheatManager.WaitForActivation(() => { this.GenerateCheatList(); }));
		}
	}

	private void GenerateCheatList()
	{
		// Items are placed under the viewport's first child, so the ScrollRect lays them out and
		// scrolls them.
		Transform content = this.ScrollView.viewport.GetChild(0);
		this._cheatItems = this._cheatManager.CheatList;

		for (int i = 0; i < this._cheatItems.Count; i++)
		{
			var itemInstance = Instantiate(CheatListItemPrefab, content);
			itemInstance.SetCheat(this._cheatItems[i], this.CheatView);
		}
	}

	private void OnCloseButtonClicked()
	{
		PopupManager.Hide<CheatPopup>();
	}
}
