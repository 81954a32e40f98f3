/*
 * Sets the dialog animation of a named character, creating it if absent, and completes the step at
 * once, so the cutscene does not wait on SetDialogAnimation for anything.
 */
using UnityEngine;
using Zenject;
using FluxCore;

public class CharacterSetDialogAnimation : CutsceneCommand
{
    public enum Params
    {
        CharacterName,
        AnimationName
    }

    [Inject]
    CharacterManager characterManager;

    public string characterName;
    public string animationName;

    #region implemented abstract members of CutsceneCommand
    public override void Start()
    {

        base.Start();
        CharacterControl charController = characterManager.CreateOrGetCharacter(characterName);
        charController.SetDialogAnimation(animationName);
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
        if (commandData == null) return;
        characterName = commandData.GetParam(Params.CharacterName.ToString());
        // Missing keys give empty strings, which are passed on unchecked to CreateOrGetCharacter
        // and SetDialogAnimation.
        animationName = commandData.GetParam(Params.AnimationName.ToString());
    }

    #endregion
}
