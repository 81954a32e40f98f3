/*
 * Turns a named character to face a scene object and completes when the turn finishes. The target
 * is found by name through SceneResourceHolder's GetGameObjectOnScene rather than through a JSON
 * locator description, and only its position is kept.
 */
using UnityEngine;
using Zenject;

using FluxCore;
using com.calnero.puzzlecafe;

public class CharacterLookAt : CutsceneCommand
{
    public enum Params
    {
        CharacterName,
        TargetLocator
    }

    [Inject]
    CharacterManager characterManager;

    public string characterName;

    public Vector3 target;
    /// <summary>
    /// Starts true, so Start completes without turning only after ProcessCommandData has looked the
    /// target up and found nothing.
    /// </summary>
    bool isTargetFound = true;

    #region implemented abstract members of CutsceneCommand
    public override void Start()
    {

        base.Start();

        // The character is created if absent, even when the target was not found.
        CharacterControl charController = characterManager.CreateOrGetCharacter(characterName);

        // Without its target the character keeps facing where it faces.
        if (isTargetFound)
            charController.LookAt(target,()=>Complete());
        else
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


        string targetLocator = commandData.GetParam(Params.TargetLocator.ToString());
        GameObject locatorObject = SingletonComponent<SceneResourceHolder>.Instance.GetGameObjectOnScene(targetLocator);
        isTargetFound = locatorObject != null;
        if(locatorObject == null)
        {
            Debug.LogError("CharacterLookAt cutscene command , targetLocator :" + targetLocator + " not found on the scene");
            return;
        }

        // The position is copied here, so later movement of the target object does not change
        // where the character turns.
        target = locatorObject.transform.position;

    }

    #endregion
}
