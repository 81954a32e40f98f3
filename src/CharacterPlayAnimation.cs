/*
 * Plays a named action on a named character for a given duration. The step completes from
 * PlayAction's callback, so the cutscene waits until that callback fires before moving on.
 */
using UnityEngine;
using Zenject;

using FluxCore;
using com.calnero.puzzlecafe;

public class CharacterPlayAnimation : CutsceneCommand
{
    public enum Params
    {
        CharacterName,
        AnimationName,
        Duration
    }

    [Inject]
    CharacterManager characterManager;

    public string characterName;
    public string animationName;
    public float duration;

    #region implemented abstract members of CutsceneCommand
    public override void Start()
    {

        base.Start();
        CharacterControl charController = characterManager.CreateOrGetCharacter(characterName);
        charController.PlayAction(animationName, duration, () => Complete());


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
        animationName = commandData.GetParam(Params.AnimationName.ToString());
        // Duration is required: an empty value from a missing key makes float.Parse throw, and the
        // current culture decides the decimal separator. Name fields fall back to empty strings
        // instead.
        duration =      float.Parse(commandData.GetParam(Params.Duration.ToString()));
    }

    #endregion
}
