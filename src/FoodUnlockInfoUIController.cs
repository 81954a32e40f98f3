/*
 * Editor panel that builds or shows a food unlock task command through a dropdown of food names.
 * GetCommandData turns the chosen name back into the food's id for the FoodId param.
 * SetCommandData does the reverse, refilling the list and selecting the food by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class FoodUnlockInfoUIController : MonoBehaviour, ITaskCommandInfoUIController
{
    [Inject]
    private FoodManager foodManager;

    public Dropdown foods;

    void Start()
    {
        FillFoodsDropdown();
    }

    void FillFoodsDropdown()
    {
        foods.ClearOptions();
        var options = new List<Dropdown.OptionData>();

        foreach (FoodInfo food in foodManager.GetFoods())
        {
            options.Add(new Dropdown.OptionData()
            {
                text = food.Name
            });
        }
        foods.AddOptions(options);
    }

    public TaskCommandData GetCommandData()
    {
        TaskCommandData taskCommandData = new TaskCommandData();

        taskCommandData.commandType = typeof(FoodUnlock);
        // The dropdown holds names, not ids, so the selected text is mapped back through a name
        // search.
        string foodName = foods.options[foods.value].text;
        taskCommandData.AddParam(FoodUnlock.Params.FoodId.ToString(), GetFoodInfoByName(foodName).Id);

        return taskCommandData;
    }

    public void SetCommandData(TaskCommandData commandData)
    {
        string foodId = commandData.GetParam(FoodUnlock.Params.FoodId.ToString());

        // Refilled before selecting, so the index refers to the current food list.
        FillFoodsDropdown();
        foods.value = CutsceneEditorUIHelper.GetDropdownIndex(foods, foodManager.GetFood(foodId).Name);
    }

    private FoodInfo GetFoodInfoByName(string name)
    {
        // Linear scan: with duplicate names the first match wins, and null is returned when none
        // matches.
        foreach (FoodInfo foodInfo in foodManager.GetFoods())
        {
            if (foodInfo.Name == name)
            {
                return foodInfo;
            }
        }
        return null;
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
