/*
 * Editor panel for a PlayCustomMapAnimation command. The dropdown options are the names of the
 * private Animations enum, in declaration order, and the chosen name is saved as PrefabName
 * alongside a duration. SetCommandData refills the options, selects the saved name and copies the
 * duration text unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayCustomMapAnimationInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    public Dropdown animations;
    public InputField duration;
    /// <summary>
    /// Each member name becomes one option text and is stored as a prefab name, so renaming a
    /// member changes what gets saved.
    /// </summary>
    private enum Animations
    {
        /// <summary>
        /// As the first member, this name sits at dropdown index 0.
        /// </summary>
        Dummy,
        Area1FloorCleanDustAnimation,
        Area3OvenFireAnimation
    }
    private void Start()
    {
        FillAnimationsDropdown();
    }

    private void FillAnimationsDropdown()
    {
        animations.ClearOptions();

        var optionList = new List<Dropdown.OptionData>();
        var animationNames = System.Enum.GetNames(typeof(Animations));
        foreach (var animationName in animationNames)
        {
            optionList.Add(new Dropdown.OptionData(){text=animationName});
        }

        animations.AddOptions(optionList);
    }

    public CutsceneCommandData GetCommandData()
    {
        var commandData = new CutsceneCommandData();
        commandData.commandType = typeof(PlayCustomMapAnimation);

        var prefabName = animations.options[animations.value].text;
        commandData.AddParam(PlayCustomMapAnimation.Params.PrefabName.ToString(), prefabName);

        // An empty or non-numeric duration is stored as 0, as PlayCustomMapAnimation reads it.
        float time;
        commandData.AddParam(PlayCustomMapAnimation.Params.Duration.ToString(), float.TryParse(duration.text, out time) ? time.ToString() : "0");

        return commandData;
    }

    public void SetCommandData(CutsceneCommandData commandData)
    {
        var prefabName = commandData.GetParam(PlayCustomMapAnimation.Params.PrefabName.ToString());
        var duration = commandData.GetParam(PlayCustomMapAnimation.Params.Duration.ToString());

        FillAnimationsDropdown();
        // Refilled first so the saved name is matched against the enum names.
        animations.value = CutsceneEditorUIHelper.GetDropdownIndex(animations, prefabName);

        this.duration.text = duration;
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
