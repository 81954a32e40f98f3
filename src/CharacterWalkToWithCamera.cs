/*
 * Walks a named character to a scene locator while the main camera follows it. The target is
 * resolved the same way as in the plain walk command. Start switches the isometric camera into
 * follow mode on the character's transform, starts the move, and on arrival leaves follow mode
 * before completing.
 */
using UnityEngine;
using Zenject;
using FluxCore;
using DG.Tweening;
using com.calnero.puzzlecafe;
using UnityEngine.AI;

public class CharacterWalkToWithCamera : CutsceneCommand
{
    public enum Params
    {
        CharacterName,
        TargetLocator
    }

    [Inject]
    LocatorLoader locatorLoader;

    [Inject]
    CharacterManager characterManager;
    public string characterName;
    public Transform target;

    #region implemented abstract members of CutsceneCommand
    public override void Start()
    {

        base.Start();

        CharacterControl charController = characterManager.CreateOrGetCharacter(characterName);
        IsometricCameraController cameraController = SingletonComponent<SceneResourceHolder>.Instance.GetMainCamera().GetComponent<IsometricCameraController>();
        // Follow mode is entered before MoveTo and left only in its callback, so the camera tracks
        // the character for the whole walk.
        cameraController.StartFallowMode(charController.transform);
        
        charController.MoveTo(target, (x, y) => {
            // Follow mode ends before Complete, so it is already off when the step reports
            // completion.
            cameraController.StoptFallowMode();
            Complete();
        });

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

        string targetLocatorData = commandData.GetParam(Params.TargetLocator.ToString());
        LocatorData locatorData = JsonSupport.LoadFromString<LocatorData>(targetLocatorData);
        GameObject targetLocator = locatorLoader.GetLocator(locatorData)?.gameObject;


        if (targetLocator == null)
        {
            Debug.LogError("CharacterWalkToWithCamera cutscene command , targetLocator :" + targetLocatorData + " not found on the scene");
            return;
        }
        target = targetLocator.transform;
    }

    #endregion
}
