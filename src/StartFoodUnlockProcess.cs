/*
 * A cutscene command that opens the tasks popup on its cookbook tab for the food id in the command
 * data, and completes only when the popup invokes its callback.
 */
using FluxCore;
using RSG;
using UnityEngine;
using Zenject;

public class StartFoodUnlockProcess : CutsceneCommand {
	[Inject] PopupManager popupManager;

	/// <summary>
	/// The food id that is tried to be unlocked
	/// </summary>
	public string foodId = string.Empty;
	public enum Params { FoodId }

	public override void Start() {
		base.Start();

		var data = new TasksPopupData("TasksPopup", "CookbookTab", foodId, () =>
		{
			OnFoodUnlock();
		}, null, null);
		popupManager.Show<TasksPopup>(data);
	}

	/// <summary>
	/// The only route to Complete in this class.
	/// </summary>
	private void OnFoodUnlock() {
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

		foodId = commandData.GetParam(Params.FoodId.ToString());
	}
}
