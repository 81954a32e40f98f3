/*
 * Editor panel for a CharacterSpeechBalloon command: a character dropdown filled from
 * CSECharacterHelper, a translation key and a duration. GetCommandData stores the selected
 * character, the key as typed and the duration. SetCommandData writes the text fields back, then
 * refills the dropdown and selects the saved character.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterSpeechBalloonInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    public Dropdown characterDropdown;
    public InputField translationKey;
    public InputField duration;

    private void Start()
    {
        FillCharacterDropdown();
    }

    public void FillCharacterDropdown()
    {
        var characterList = CSECharacterHelper.GetCharacterList();

        characterDropdown.ClearOptions();

        var optionList = new List<Dropdown.OptionData>();
        foreach (var character in characterList)
        {
            optionList.Add(new Dropdown.OptionData() { text = character });
        }

        characterDropdown.AddOptions(optionList);
    }

    public CutsceneCommandData GetCommandData()
    {
        var commandData = new CutsceneCommandData();
        commandData.commandType = typeof(CharacterSpeechBalloon);

        var character = characterDropdown.options[characterDropdown.value].text;
        commandData.AddParam(CharacterSpeechBalloon.Params.CharacterName.ToString(), character);

        commandData.AddParam(CharacterSpeechBalloon.Params.TranslationKey.ToString(), translationKey.text);

        // The duration is parsed only while its field is active, and there empty or non-numeric
        // text makes float.Parse throw; an inactive field stores "0".
        commandData.AddParam(CharacterSpeechBalloon.Params.Duration.ToString(),
            this.duration.gameObject.activeSelf ? float.Parse(duration.text).ToString() : "0");

        return commandData;
    }

    public void SetCommandData(CutsceneCommandData commandData)
    {
        var characterName = commandData.GetParam(CharacterSpeechBalloon.Params.CharacterName.ToString());

        this.translationKey.text = commandData.GetParam(CharacterSpeechBalloon.Params.TranslationKey.ToString());
        // Copied exactly as stored, without parsing.
        this.duration.text = commandData.GetParam(CharacterSpeechBalloon.Params.Duration.ToString());

        FillCharacterDropdown();
        // The dropdown is refilled before selecting, so the saved name is looked up among current
        // options.
        characterDropdown.value = CutsceneEditorUIHelper.GetDropdownIndex(characterDropdown, characterName);
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
