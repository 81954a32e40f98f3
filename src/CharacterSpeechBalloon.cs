/*
 * Shows localized text in a named character's speech balloon for a set duration and completes when
 * the balloon's Show callback fires.
 */
using UnityEngine;
using Zenject;

using FluxCore;
using com.calnero.puzzlecafe;
using com.calnero.localization;
using FluxCore.DataGenerator;

public class CharacterSpeechBalloon : CutsceneCommand 
{
    public enum Params
    {
        CharacterName,
        TranslationKey,
        Duration
    }

    [Inject]
    CharacterManager characterManager;
    public string characterName;
    public string translationKey;
    public float duration;

    #region implemented abstract members of CutsceneCommand
    public override void Start()
    {

        base.Start();

        CharacterControl charController = characterManager.CreateOrGetCharacter(characterName);

        FluxCommonData fluxCommonData = DataManager.Instance.GetFluxData<FluxCommonData>("Common");
        // The "PlayerName" and "PetName" placeholders in the translation are filled from the Name
        // and PetName fields of the "Common" flux data, read each time Start runs.
        string localized = LocalizationManager.Instance.GetLocalizedString (translationKey, "PlayerName", fluxCommonData.Name, "PetName", fluxCommonData.PetName);

        charController.SpeechBalloon.Show(localized, duration,()=> Complete());
    }

    public override CutsceneCommandResponse GetCommandResponse()
    {
        return null;
    }

    public override void ProcessCommandData()
    {
        if (commandData == null) return;
        characterName = commandData.GetParam(Params.CharacterName.ToString());
        translationKey = commandData.GetParam(Params.TranslationKey.ToString());
        // Duration is required and parsed in the current culture; a missing key makes float.Parse
        // throw.
        duration = float.Parse(commandData.GetParam(Params.Duration.ToString()));
    }

    #endregion
}
