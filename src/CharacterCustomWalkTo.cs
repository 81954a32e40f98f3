/*
 * Makes a named character move to a scene locator using a named animator state and speed.
 * ProcessCommandData reads the name, state, speed and JSON locator description, and keeps the
 * locator's Transform. Start creates or fetches the character and completes when
 * MoveToCustomAnimation reports back through its two-argument callback, whose arguments are
 * ignored.
 */
using UnityEngine;
using Zenject;
using FluxCore;
using DG.Tweening;
using UnityEngine.AI;

public class CharacterCustomWalkTo : CutsceneCommand
{
    public enum Params
    {
        CharacterName,
        TargetLocator,
        StateName,
        Speed
    }

    [Inject]
    LocatorLoader locatorLoader;

    [Inject]
    CharacterManager characterManager;
    public string characterName;
    public string stateName;
    public float speed;
    public Transform target;

    #region implemented abstract members of CutsceneCommand
    public override void Start()
    {

        base.Start();

        CharacterControl charController = characterManager.CreateOrGetCharacter(characterName);

        charController.MoveToCustomAnimation(target, stateName, speed, (x, y) => Complete());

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

        stateName =     commandData.GetParam(Params.StateName.ToString());
        // Speed is required and parsed in the current culture; an empty or malformed value throws.
        speed =     float.Parse(commandData.GetParam(Params.Speed.ToString()));


        string targetLocatorData = commandData.GetParam(Params.TargetLocator.ToString());
        LocatorData locatorData = JsonSupport.LoadFromString<LocatorData>(targetLocatorData);
        GameObject targetLocator = locatorLoader.GetLocator(locatorData)?.gameObject;

        // On a missing locator the error is logged and target stays null, and Start passes that
        // null on unchanged.
        if (targetLocator == null)
        {
            Debug.LogError("CharacterWalkTo cutscene command , targetLocator :" + targetLocatorData + " not found on the scene");
            return;
        }
        target = targetLocator.transform;
    }

    #endregion
}
