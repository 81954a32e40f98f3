/*
 * A cutscene command that opens skin selection for one map item and completes on the next skin
 * selection signal. Start looks up the item by the numeric ItemId parameter and finds its skin
 * controller, even on an inactive child. It hands that controller to the UI helper and then
 * listens for the signal.
 */
using FluxCore;
using UnityEngine;
using Zenject;

public class StartSkinSelection : CutsceneCommand {
	[Inject] private TaskCommandController taskCommandController;
	[Inject] private SkinSelectionUIHelper skinSelectionUIHelper;
	[Inject] private SkinSelectionSignal skinSelectionSignal;
	[Inject] private com.calnero.puzzlecafe.AreaLoader areaLoader;
	[Inject] private ItemDataManager itemDataManager;

	public string itemId;

	public enum Params { ItemId}
	
	public override void Start() {
		base.Start();
		
		GameObject itemGO = areaLoader.GetItem(itemDataManager.GetItemById(int.Parse(itemId))).gameObject;
		
		MapItemVisualController mapItemVisualController = itemGO.GetComponentInChildren<MapItemVisualController>(true);
		MapItemSkinController skinController = mapItemVisualController.skinController;

		skinSelectionUIHelper.StartSkinSelection(skinController);
		skinSelectionSignal.Listen(OnSkinSelectionSignal);
	}

	private void OnSkinSelectionSignal(bool isEnter, bool isCutsceneRunning) {
		// Both signal values are ignored, so the first signal after Start, whatever it carries,
		// completes the command.
		skinSelectionSignal.Unlisten(OnSkinSelectionSignal);
		Complete();
	}

	public override void Complete() {
		base.Complete();
	}

	public override CutsceneCommandResponse GetCommandResponse() {
		return null;
	}

	public override void ProcessCommandData() {
		if (commandData == null) {
			return;
		}

		itemId = commandData.GetParam(Params.ItemId.ToString());
	}
}
