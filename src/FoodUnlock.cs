/*
 * An unlock command that reads a FoodId parameter and, when executed, registers that id as
 * unlocked by a task with FoodManager, resolving immediately.
 */
using UnityEngine;
using RSG;
using Zenject;

public class FoodUnlock : UnlockCommand
{
	public enum Params
	{
		FoodId
	}

	public string foodId;
    [Inject]
	FoodManager foodManager;

	public override void ProcessCommandData()
	{
		if(commandData == null)
		{
			return;
		}

		foodId = commandData.GetParam(Params.FoodId.ToString());
	}

	public override IPromise Execute()
	{
		ProcessCommandData();

		foodManager.AddTaskUnlockedFood(foodId);

		return Promise.Resolved();
	}
}
