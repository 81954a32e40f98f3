/*
 * Walks a named character to a scene locator and completes the step when the move reports back.
 * ProcessCommandData resolves the JSON locator description through LocatorLoader and keeps its
 * Transform. Start creates or fetches the character and passes that Transform to MoveTo.
 */
using UnityEngine;
using Zenject;
using FluxCore;
using DG.Tweening;
using UnityEngine.AI;

public class CharacterWalkTo : CutsceneCommand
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

        // The two callback arguments are ignored; any call of the callback ends the step.
        charController.MoveTo(target,(x,y) => Complete());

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

        // A missing locator is logged and target stays null, and Start still calls MoveTo with it.
        if(targetLocator == null)
        {
            Debug.LogError("CharacterWalkTo cutscene command , targetLocator :" + targetLocatorData + " not found on the scene");
            return;
        }
        target = targetLocator.transform;
    }

    #endregion
}
