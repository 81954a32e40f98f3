/*
 * Rotates a named character, creating it if absent, to an absolute Euler rotation and completes
 * the step when RotateTo calls back.
 */
using UnityEngine;
using Zenject;
using FluxCore;
using DG.Tweening;

public class CharacterRotate : CutsceneCommand
{
    public enum Params
    {
        CharacterName,
        RotationX,
        RotationY,
        RotationZ
    }

    [Inject]
    CharacterManager characterManager;

    public string characterName;
    public Vector3 rotation;
    #region implemented abstract members of CutsceneCommand
    public override void Start()
    {

        base.Start();

        characterManager.CreateOrGetCharacter(characterName).RotateTo(rotation,() => Complete());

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

        // The three components are parsed separately, and all are required. For example, X "0", Y
        // "90" and Z "0" give (0, 90, 0), while any missing component makes float.Parse throw.
        rotation = new Vector3(float.Parse(commandData.GetParam(Params.RotationX.ToString())),
                               float.Parse(commandData.GetParam(Params.RotationY.ToString())),
                               float.Parse(commandData.GetParam(Params.RotationZ.ToString())));

    }

    #endregion
}
