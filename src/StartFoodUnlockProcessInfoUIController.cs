/*
 * Editor panel for the StartFoodUnlockProcess command. It fills a dropdown with every food's name
 * and converts between the selected name and the food id stored in the command's FoodId parameter.
 * GetCommandData finds the id by searching foods for the selected name. SetCommandData looks up
 * the stored id and selects that food's name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// StartFoodUnlockProcess command info ui controller.
/// </summary>
public class StartFoodUnlockProcessInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController {

	[Inject]
	private FoodManager foodManager;

	public Dropdown foods;

	private void Start() {
		FillFoodsDropdown();
	}

	private void FillFoodsDropdown() {
		foods.ClearOptions();

		List<Dropdown.OptionData> list = new List<Dropdown.OptionData>();
		foreach (FoodInfo foodInfo in foodManager.GetFoods()) {
			list.Add(new Dropdown.OptionData() { text = foodInfo.Name });
		}
		foods.AddOptions(list);
	}
    
    public CutsceneCommandData GetCommandData() {
		CutsceneCommandData commandData = new CutsceneCommandData();
		commandData.commandType = typeof(StartFoodUnlockProcess);
		string foodName = foods.options[foods.value].text;
		// GetFoodInfoByName returns the first food whose name matches, so the id is recovered
		// through the display name.
		commandData.AddParam(StartFoodUnlockProcess.Params.FoodId.ToString(), GetFoodInfoByName(foodName).Id);
		return commandData;
    }
    
    public void SetCommandData(CutsceneCommandData commandData) {
		string foodId = commandData.GetParam(StartFoodUnlockProcess.Params.FoodId.ToString());

		FillFoodsDropdown();

		// The dropdown is refilled first so the index matches the current food list.
		foods.value = CutsceneEditorUIHelper.GetDropdownIndex(foods, foodManager.GetFood(foodId).Name);
    }

	private FoodInfo GetFoodInfoByName(string name) {
		foreach (FoodInfo foodInfo in foodManager.GetFoods()) {
			if (foodInfo.Name == name) {
				return foodInfo;
			}
		}
		return null;
	}

	public GameObject GetGameObject() {
		return this.gameObject;
	}

}
