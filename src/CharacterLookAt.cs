using UnityEngine;
using Zenject;

using FluxCore;
using com.calnero.puzzlecafe;

/// <summary>
/// Turns a character toward a scene object found by name, completing when the turn ends.
/// </summary>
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

    #region implemented abstract members of CutsceneCommand
    public override void Start()
    {

        base.Start();

        CharacterControl charController = characterManager.CreateOrGetCharacter(characterName);

        charController.LookAt(target,()=>Complete());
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
        // Unlike the locator-based steps, the target is a plain scene object name, not locator
        // JSON.
        GameObject locatorObject = SingletonComponent<SceneResourceHolder>.Instance.GetGameObjectOnScene(targetLocator);
        if(locatorObject == null)
        {
            Debug.LogError("CharacterLookAt cutscene command , targetLocator :" + targetLocator + " not found on the scene");
            return;
        }

        // If the object is missing, target stays at its earlier value and the character still
        // turns toward it.
        target = locatorObject.transform.position;

    }

    #endregion
}
