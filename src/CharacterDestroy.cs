/*
 * Removes a named character through the CharacterManager and completes the cutscene step
 * immediately, without waiting on anything.
 */
using UnityEngine;
using Zenject;

using FluxCore;
using com.calnero.puzzlecafe;

public class CharacterDestroy : CutsceneCommand 
{
    public enum Params
    {
        CharacterName,
    }

    [Inject]
    CharacterManager characterManager;

    public string characterName;

    #region implemented abstract members of CutsceneCommand
    public override void Start()
    {

        base.Start();
        characterManager.DestroyCharacter(characterName);
        Complete();

    }

    public override void Complete()
    {

        base.Complete();

    }
    public override CutsceneCommandResponse GetCommandResponse()
    {
        return null;
    }

    public override void ProcessCommandData()
    {
        if(commandData == null)return;
        // Only the name is read. An absent key gives an empty string, which is passed to
        // DestroyCharacter as is.
        characterName = commandData.GetParam(Params.CharacterName.ToString());
    }

    #endregion
}
