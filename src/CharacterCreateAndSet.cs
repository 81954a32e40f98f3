/*
 * Places a named character, creating it if needed, at a scene locator's position with a given
 * Euler rotation, and resets it to a quiet state. ProcessCommandData parses the three rotation
 * values and resolves the locator from its JSON description. Start applies position and rotation
 * and completes immediately, so the step takes no time.
 */
using UnityEngine;
using Zenject;
using FluxCore;
using DG.Tweening;

public class CharacterCreateAndSet : CutsceneCommand
{
    public enum Params
    {
        CharacterName,
        RotationX,
        RotationY,
        RotationZ,
        PositionLocator
    }

    [Inject]
    LocatorLoader locatorLoader;

    [Inject]
    CharacterManager characterManager;

    public string characterName;
    public Vector3 position;
    public Vector3 rotation;

    #region implemented abstract members of CutsceneCommand
    public override void Start()
    {

        base.Start();
        CharacterControl characterControl = characterManager.CreateOrGetCharacter(characterName).SetPosition(position, rotation);

        // The character may already exist from earlier steps, so its running tweens, animator
        // state, speech balloon and coroutines are cleared before the cutscene continues.
        characterControl.transform.DOKill();
        characterControl.ResetAnimator();
        characterControl.SpeechBalloon.Hide();
        characterControl.StopAllCoroutines();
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
        characterName = commandData.GetParam(Params.CharacterName.ToString());

        rotation = new Vector3(float.Parse(commandData.GetParam(Params.RotationX.ToString())),
                               float.Parse(commandData.GetParam(Params.RotationY.ToString())),
                               float.Parse(commandData.GetParam(Params.RotationZ.ToString())));


        string positionLocatorData = commandData.GetParam(Params.PositionLocator.ToString());
        LocatorData locatorData = JsonSupport.LoadFromString<LocatorData>( positionLocatorData);
        GameObject positionLocator = locatorLoader.GetLocator(locatorData)?.gameObject;

        // When the locator is missing, position keeps its previous value (Vector3.zero on a new
        // instance), and Start still places the character there.
        if (positionLocator == null)
        {
            Debug.LogError("CharacterCreateAndSet cutscene command , positionLocator :" + positionLocatorData + " not found on the scene");
            return;
        }
        position = positionLocator.transform.position;
        
    }

    #endregion
}
