using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// CSELocatorSelection controller is responsible for populating all three dropdowns and returning locator data on request.
/// </summary>
public class CSELocatorSelectionController : MonoBehaviour {
    
    [Inject]
    private AreaDataManager areaDataManager;

    [Inject]
    private LocatorLoader locatorLoader;

    public Dropdown areaDropdown;

    public Dropdown locatorTypeDropdown;

    public Dropdown locatorDropdown;
    
    /// <summary>
    /// Listeners are invoked only for real selections, index 0 being the "None" entry in every
    /// dropdown.
    /// </summary>
    public System.Action<AreaData> OnAreaChangedAction;

    public System.Action<LocatorTypeDefinitions.LocatorTypes> OnLocatorTypeChangedAction;

    public System.Action<LocatorData> OnLocatorChangedAction;
    
    void Start() {
        FillAreaDropdown();
        FillLocatorTypeDropdown();

        areaDropdown.onValueChanged.AddListener(OnAreaChanged);
        locatorTypeDropdown.onValueChanged.AddListener(OnLocatorTypeChanged);
        locatorDropdown.onValueChanged.AddListener(OnLocatorChanged);
    }

    void OnAreaChanged(int index) {
        if (index > 0) {
            if (OnAreaChangedAction != null) {
                AreaData area = areaDataManager.GetAreaByTemplateName(areaDropdown.options[areaDropdown.value].text);
                OnAreaChangedAction.Invoke(area);
            }
            // Changing the area resets the type list to None and clears the locators of the old
            // area, so the user must pick a type again before locators load.
            FillLocatorTypeDropdown();
            OnLocatorTypeChanged(locatorTypeDropdown.value);
        } else {
            // Choosing None for area clears the locators, but the type dropdown keeps its value.
            locatorDropdown.ClearOptions();
        }
    }

    void OnLocatorTypeChanged(int index) {
        if (index > 0) {
            FillLocatorDropdown();
            // The option text is the enum name written by FillLocatorTypeDropdown, so parsing it
            // back gives the same value.
            LocatorTypeDefinitions.LocatorTypes locatorType = (LocatorTypeDefinitions.LocatorTypes)Enum.Parse(typeof(LocatorTypeDefinitions.LocatorTypes), locatorTypeDropdown.options[locatorTypeDropdown.value].text);
            
            if (OnLocatorTypeChangedAction != null) {
                OnLocatorTypeChangedAction.Invoke(locatorType);
            }
        } else {
			locatorDropdown.ClearOptions();
			if (OnLocatorTypeChangedAction != null) {
                // None is reported so listeners can clear any previous type selection.
                OnLocatorTypeChangedAction.Invoke(LocatorTypeDefinitions.LocatorTypes.None);
            }
        }
    }

    void OnLocatorChanged(int index) {
        if (index > 0) {
			if (OnLocatorChangedAction != null) {
                OnLocatorChangedAction.Invoke(GetLocatorData());
            }
        }
    }

    /// <summary>
    /// Fills the area dropdown with all available area(s)
    /// </summary>
	private void FillAreaDropdown() {
		areaDropdown.ClearOptions();
		List<Dropdown.OptionData> list = new List<Dropdown.OptionData>();
        // "None" is always index 0 so the change handlers can treat index 0 as no selection.
        list.Add(new Dropdown.OptionData() { text = "None" });
        foreach (AreaData areaData in areaDataManager.GetAreaList()) {
            list.Add(new Dropdown.OptionData() { text = areaData.templateName });
        }
		areaDropdown.AddOptions(list);
    }

    /// <summary>
    /// Fills the locator type dropdown by checking all available Locator Type(s)
    /// </summary>
    private void FillLocatorTypeDropdown() {
        locatorTypeDropdown.ClearOptions();
		List<Dropdown.OptionData> list = new List<Dropdown.OptionData>();
        list.Add(new Dropdown.OptionData() { text = "None" });
        foreach (LocatorTypeDefinitions.LocatorTypes locatorType in Enum.GetValues(typeof(LocatorTypeDefinitions.LocatorTypes))) {
            // None is added by hand first, so the enum's own None is skipped to avoid a duplicate.
            if (locatorType != LocatorTypeDefinitions.LocatorTypes.None) {
                list.Add(new Dropdown.OptionData() { text = locatorType.ToString() });
            }
        }
        locatorTypeDropdown.AddOptions(list);
    }

    /// <summary>
    /// Fills the locator dropdown by checking all the available locator(s) based on selected value of area and type dropdown
    /// </summary>
    private void FillLocatorDropdown() {
        // Expects a real type; with the area at None no area is found and only "None" is listed.
        AreaData areaData = areaDataManager.GetAreaByTemplateName(areaDropdown.options[areaDropdown.value].text);
        LocatorTypeDefinitions.LocatorTypes locatorType = (LocatorTypeDefinitions.LocatorTypes)Enum.Parse(typeof(LocatorTypeDefinitions.LocatorTypes), locatorTypeDropdown.options[locatorTypeDropdown.value].text);

        List<MapLocator> locatorList = areaData != null ? locatorLoader.GetLocators(areaData.id, locatorType) : new List<MapLocator>();
        
        locatorDropdown.ClearOptions();
		List<Dropdown.OptionData> list = new List<Dropdown.OptionData>();
        list.Add(new Dropdown.OptionData() { text = "None" });
        if (locatorList.Count > 0) {
            foreach (MapLocator locator in locatorList) {
                list.Add(new Dropdown.OptionData() { text = locator.gameObject.name });
            }
        }
        locatorDropdown.AddOptions(list);
    }

    /// <summary>
    /// Gets the locator data.
    /// </summary>
    /// <returns>The locator data.</returns>
    public LocatorData GetLocatorData() {
        // Valid only after all three dropdowns hold real selections, otherwise the area lookup or
        // the parse may fail.
        return new LocatorData() {
            areaId = areaDataManager.GetAreaByTemplateName(areaDropdown.options[areaDropdown.value].text).id,
            locatorType = (LocatorTypeDefinitions.LocatorTypes)Enum.Parse(typeof(LocatorTypeDefinitions.LocatorTypes), locatorTypeDropdown.options[locatorTypeDropdown.value].text),
            name = locatorDropdown.options[locatorDropdown.value].text,
        };
    }

    public void SetLocatorData(LocatorData locatorData) {
        FillAreaDropdown();
        // Setting value raises onValueChanged, so OnAreaChanged refills the type list before it is
        // set below.
        areaDropdown.value = CutsceneEditorUIHelper.GetDropdownIndex(areaDropdown, areaDataManager.GetAreaById(locatorData.areaId).templateName);


        FillLocatorTypeDropdown();
        locatorTypeDropdown.value = CutsceneEditorUIHelper.GetDropdownIndex(locatorTypeDropdown, locatorData.locatorType.ToString());

        // Called by hand so the locator list is filled even when setting the value did not change
        // it and raised no event.
        OnLocatorTypeChanged(locatorTypeDropdown.value);
        locatorDropdown.value = CutsceneEditorUIHelper.GetDropdownIndex(locatorDropdown, locatorData.name);
    }

    public GameObject GetGameObject() {
        return this.gameObject;
    }
}
