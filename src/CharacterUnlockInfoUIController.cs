/*
 * Editor panel for a CharacterUnlock task command. It lists characters by template name and stores
 * the selected character's Id; SetCommandData looks the Id back up to reselect the name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CharacterUnlockInfoUIController : MonoBehaviour, ITaskCommandInfoUIController
{
    [Inject]
    CharacterInfoManager characterInfoManager;

    public Dropdown characters;

    // Use this for initialization
    void Start()
    {
        FillCharactersDropdown();
    }

    private void FillCharactersDropdown()
    {
        characters.ClearOptions();

        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();

        // No "None" entry, so index 0 is the first character returned by the manager.
        foreach (var character in characterInfoManager.GetCharacters())
        {
            options.Add(new Dropdown.OptionData()
            {
                text = character.TemplateName
            });
        }

        characters.AddOptions(options);
    }

    public TaskCommandData GetCommandData()
    {
        TaskCommandData data = new TaskCommandData();
        data.commandType = typeof(CharacterUnlock);

        string selectedTemplateName = characters.options[characters.value].text;

        // Stored value is the Id of the character whose template name is selected, not the name.
        data.AddParam(CharacterUnlock.Params.CharacterId.ToString(),
            characterInfoManager.GetCharacterByTemplateName(selectedTemplateName).Id);

        return data;
    }

    public void SetCommandData(TaskCommandData commandData)
    {
        string characterId = commandData.GetParam(CharacterUnlock.Params.CharacterId.ToString());

        // Refilled before selecting so the looked-up template name is among the options.
        FillCharactersDropdown();

        characters.value = CutsceneEditorUIHelper.GetDropdownIndex(characters,
            characterInfoManager.GetCharacterById(characterId).TemplateName);
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
