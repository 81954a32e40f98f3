/*
 * Editor panel for a CharacterPlayAnimation command. Start fills the character dropdown with the
 * characters from CSECharacterHelper, then fills the animation dropdown with the first character's
 * animations; the two dropdown listeners keep the animation list and the duration field in step
 * with the user's choices. The duration field is shown only for loopable animations, and only a
 * shown field's value is stored. SetCommandData repeats the same fill-then-select sequence, so a
 * saved command reappears with its character, animation and duration.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterPlayAnimationInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    public Dropdown characterDropdown;
    public Dropdown animDropdown;
    public InputField duration;
    /// <summary>
    /// Animations of the selected character, replaced on each FillAnimationDropdown;
    /// OnAnimationChanged looks entries up here by name to read isLoopable.
    /// </summary>
    public List<CSECharacterHelper.CSECharacterAnimData> animationList = new List<CSECharacterHelper.CSECharacterAnimData>();

    /// <summary>
    /// Filling the dropdown before adding listeners means the initial fill does not trigger
    /// OnCharacterChanged, so it is called here for the first character.
    /// </summary>
    private void Start()
    {
        FillCharacterDropdown();
        OnCharacterChanged(characterDropdown.value);

        //add listeners
        characterDropdown.onValueChanged.AddListener(OnCharacterChanged);
        animDropdown.onValueChanged.AddListener(OnAnimationChanged);
    }

    public void OnCharacterChanged(int characterIndex)
    {
        FillAnimationDropdown();
        // The refill selects the first animation without raising onValueChanged.
        OnAnimationChanged(animDropdown.value);
    }

    public void OnAnimationChanged(int animationIndex)
    {
        // Matches on the option text, which FillAnimationDropdown copied from the names in
        // animationList, so the selected index resolves to its own entry.
        var currentAnimData = animationList.Find(anim => anim.name == animDropdown.options[animationIndex].text);
        duration.gameObject.SetActive(currentAnimData.isLoopable);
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

    public void FillAnimationDropdown()
    {
        // Reads the character name from the currently selected option, so the character dropdown
        // must already be filled.
        animationList = CSECharacterHelper.GetAnimationListOfCharacter(characterDropdown.options[characterDropdown.value].text);

        animDropdown.ClearOptions();

        var optionList = new List<Dropdown.OptionData>();
        foreach (var anim in animationList)
        {
            optionList.Add(new Dropdown.OptionData() { text = anim.name });
        }

        animDropdown.AddOptions(optionList);
    }

    public CutsceneCommandData GetCommandData()
    {
        var commandData = new CutsceneCommandData();
        commandData.commandType = typeof(CharacterPlayAnimation);

        var character = characterDropdown.options[characterDropdown.value].text;
        commandData.AddParam(CharacterPlayAnimation.Params.CharacterName.ToString(), character);

        commandData.AddParam(CharacterPlayAnimation.Params.AnimationName.ToString(), animDropdown.options[animDropdown.value].text);
        // While the field is shown, float.Parse throws on empty or non-numeric text. For example,
        // a loopable animation with "2.50" stores "2.5", and a non-loopable one stores "0".
        commandData.AddParam(CharacterPlayAnimation.Params.Duration.ToString(), duration.gameObject.activeSelf ? float.Parse(duration.text).ToString() : "0");

        return commandData;
    }

    public void SetCommandData(CutsceneCommandData commandData)
    {
        string characterName = commandData.GetParam(CharacterPlayAnimation.Params.CharacterName.ToString());
        string animationName = commandData.GetParam(CharacterPlayAnimation.Params.AnimationName.ToString());
        string duration = commandData.GetParam(CharacterPlayAnimation.Params.Duration.ToString());

        FillCharacterDropdown();
        characterDropdown.value = CutsceneEditorUIHelper.GetDropdownIndex(characterDropdown, characterName);

        // Called directly because assigning value raises onValueChanged only when the index
        // changes, and the listeners exist only after Start.
        OnCharacterChanged(characterDropdown.value);

        animDropdown.value = CutsceneEditorUIHelper.GetDropdownIndex(animDropdown, animationName);
        OnAnimationChanged(animDropdown.value);

        this.duration.text = duration;
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
