/*
 * Editor panel for a CharacterRotate command: a character dropdown filled from CSECharacterHelper
 * on Start, and three input fields for the X, Y and Z rotation values. GetCommandData stores the
 * selected character name and each parsed angle. SetCommandData refills the dropdown, selects the
 * saved name and writes the stored angle strings back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterRotateInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    public Dropdown characterDropdown;
    public InputField rotationX, rotationY, rotationZ;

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
        commandData.commandType = typeof(CharacterRotate);

        var character = characterDropdown.options[characterDropdown.value].text;
        commandData.AddParam(CharacterRotate.Params.CharacterName.ToString(), character);

        // Each field goes through float.Parse, which throws on empty or non-numeric text, and is
        // then re-formatted, so "90.0" is stored as "90".
        commandData.AddParam(CharacterRotate.Params.RotationX.ToString(), float.Parse(rotationX.text).ToString());
        commandData.AddParam(CharacterRotate.Params.RotationY.ToString(), float.Parse(rotationY.text).ToString());
        commandData.AddParam(CharacterRotate.Params.RotationZ.ToString(), float.Parse(rotationZ.text).ToString());

        return commandData;
    }

    public void SetCommandData(CutsceneCommandData commandData)
    {
        var characterName = commandData.GetParam(CharacterRotate.Params.CharacterName.ToString());

        FillCharacterDropdown();
        // The dropdown is refilled first, so the saved name is looked up among current options
        // even if Start has not run yet.
        characterDropdown.value = CutsceneEditorUIHelper.GetDropdownIndex(characterDropdown, characterName);

        rotationX.text = commandData.GetParam(CharacterRotate.Params.RotationX.ToString());
        rotationY.text = commandData.GetParam(CharacterRotate.Params.RotationY.ToString());
        rotationZ.text = commandData.GetParam(CharacterRotate.Params.RotationZ.ToString());
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
