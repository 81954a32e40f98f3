/*
 * Makes a named character wave, creating it if absent. The step completes from Wave's callback, so
 * the cutscene waits for that callback before moving on.
 */
using UnityEngine;
using Zenject;
using FluxCore;
using com.calnero.puzzlecafe;
using DG.Tweening;

public class CharacterWave : CutsceneCommand 
{
    public enum Params
    {
        CharacterName
    }

    [Inject]
    CharacterManager characterManager;
    public string characterName;

    #region implemented abstract members of CutsceneCommand
    public override void Start()
    {

        base.Start();

        CharacterControl charController = characterManager.CreateOrGetCharacter(characterName);
    charController.Wave(() => Complete());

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
        // Only the character name is read; a missing key gives an empty name.
        characterName = commandData.GetParam(Params.CharacterName.ToString());

    }

    #endregion
}
