/*
 * Editor panel for a CharacterSetDialogAnimation command that picks a character and one of its
 * loopable animations. Start fills the character dropdown and the first character's animations,
 * then adds listeners so a new character choice refills the animation list. GetCommandData stores
 * the two selected option texts. SetCommandData refills and selects them in the same order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterSetDialogAnimationInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    public Dropdown characterDropdown;
    public Dropdown animDropdown;
    /// <summary>
    /// Loopable animations of the selected character, followed by one entry with an empty name;
    /// rebuilt by each FillAnimationDropdown.
    /// </summary>
    public List<CSECharacterHelper.CSECharacterAnimData> animationList = new List<CSECharacterHelper.CSECharacterAnimData>();

    /// <summary>
    /// Listeners are added after the first fill, so the initial fill does not call the handlers and
    /// the first character's animations are filled here.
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
    }

    public void OnAnimationChanged(int animationIndex)
    {
        var currentAnimData = animationList.Find(anim => anim.name == animDropdown.options[animationIndex].text);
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
        // This local list holds every animation of the character; only the loopable subset is kept
        // in the field.
        var animationList = CSECharacterHelper.GetAnimationListOfCharacter(characterDropdown.options[characterDropdown.value].text);
        this.animationList = animationList.FindAll(anim => anim.isLoopable);
        // Appended last, so the dropdown always has at least one option and an empty animation
        // name can be chosen. For example, animations A (loopable), B (not) and C (loopable) give
        // the options A, C and an empty one.
        this.animationList.Add(new CSECharacterHelper.CSECharacterAnimData(){name=string.Empty, isLoopable = true});

        animDropdown.ClearOptions();

        var optionList = new List<Dropdown.OptionData>();
        foreach (var anim in this.animationList)
        {
            optionList.Add(new Dropdown.OptionData() { text = anim.name });
        }

        animDropdown.AddOptions(optionList);
    }

    public CutsceneCommandData GetCommandData()
    {
        var commandData = new CutsceneCommandData();
        commandData.commandType = typeof(CharacterSetDialogAnimation);

        var character = characterDropdown.options[characterDropdown.value].text;
        commandData.AddParam(CharacterSetDialogAnimation.Params.CharacterName.ToString(), character);

        // Stores the option text, so choosing the last, empty entry stores an empty string.
        commandData.AddParam(CharacterSetDialogAnimation.Params.AnimationName.ToString(), animDropdown.options[animDropdown.value].text);
        return commandData;
    }

    public void SetCommandData(CutsceneCommandData commandData)
    {
        string characterName = commandData.GetParam(CharacterSetDialogAnimation.Params.CharacterName.ToString());
        string animationName = commandData.GetParam(CharacterSetDialogAnimation.Params.AnimationName.ToString());

        FillCharacterDropdown();
        characterDropdown.value = CutsceneEditorUIHelper.GetDropdownIndex(characterDropdown, characterName);

        // Called directly because setting value notifies listeners only on an actual change, and
        // only after Start has added them.
        OnCharacterChanged(characterDropdown.value);

        animDropdown.value = CutsceneEditorUIHelper.GetDropdownIndex(animDropdown, animationName);
        OnAnimationChanged(animDropdown.value);
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
