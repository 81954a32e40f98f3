/*
 * An unlock command that reads a CharacterId parameter and, when executed, registers that id as
 * unlocked by a task with CharacterInfoManager, resolving at once.
 */
using UnityEngine;
using RSG;
using Zenject;

public class CharacterUnlock : UnlockCommand
{
	public enum Params
	{
		CharacterId
	}

	public string characterId;
    [Inject]
	CharacterInfoManager characterInfoManager;

	public override void ProcessCommandData()
	{
		if(commandData == null)
		{
			return;
		}

		characterId = commandData.GetParam(Params.CharacterId.ToString());
	}

	public override IPromise Execute()
	{
		ProcessCommandData();

		characterInfoManager.AddTaskUnlockedCharacter(characterId);

		return Promise.Resolved();
	}
}
