/*
 * A cutscene command that opens skin selection for a whole skin set and completes on the next skin
 * selection signal. Start parses the SkinSetId parameter and gathers the skin controller of each
 * item listed in the set. It passes those controllers, with the set, to the UI helper.
 */
using System.Collections.Generic;
using FluxCore;
using UnityEngine;
using Zenject;

public class StartSkinSetSelection : CutsceneCommand {
	[Inject] private TaskCommandController taskCommandController;

	[Inject] private SkinSetDataManager skinSetDataManager;
	[Inject] private SkinSelectionSignal skinSelectionSignal;
	[Inject] private SkinSelectionUIHelper skinSelectionUIHelper;
	[Inject] private com.calnero.puzzlecafe.AreaLoader areaLoader;
	[Inject] private ItemDataManager itemDataManager;


	public string skinSetId;

	public enum Params { SkinSetId }

	public override void Start() {
		base.Start();

		var skinSet = skinSetDataManager.skinSetCollection.GetSkinSet(int.Parse(skinSetId));
		// When the set is not found, only a log is written and no selection opens. The signal
		// listener below is still added, so the command then waits for a signal raised elsewhere.
		if (skinSet == null) {
			Debug.Log("StartSkinSetSelection cutscene command , SkinSetData not found for item : " + skinSetId);
		} else {
			List<MapItemSkinController> skinControllers = new List<MapItemSkinController>();
			
			foreach (int  itemId in skinSet.itemIdList) {
				GameObject itemObject = areaLoader.GetItem(itemDataManager.GetItemById(itemId)).gameObject;
				MapItemVisualController itemVisualController = itemObject.GetComponentInChildren<MapItemVisualController>(true);
				MapItemSkinController itemSkinVisualController = itemVisualController.skinController;
				skinControllers.Add(itemSkinVisualController);
			}
			skinSelectionUIHelper.StartSkinSetSelection(skinControllers, skinSet);
		}
		
		skinSelectionSignal.Listen(OnSkinSelectionSignal);
	}

	private void OnSkinSelectionSignal(bool isInSelectionMode, bool isCutsceneRunning) {
		// Here Complete runs before Unlisten, the reverse of the single-item skin command.
		Complete();
		skinSelectionSignal.Unlisten(OnSkinSelectionSignal);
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

		skinSetId = commandData.GetParam(Params.SkinSetId.ToString());
	}
}
