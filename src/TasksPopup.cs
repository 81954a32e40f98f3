using System.Collections;
using System.Collections.Generic;
using com.calnero.localization;
using com.calnero.quests;
using FluxCore;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The task list and the cookbook, one tab each. The tasks tab has a row (TaskItem) for each
/// active quest, whose buttons work once the popup's enter animation is over; seeing the list
/// accepts the new quests. The cookbook lists the foods, unlocked or locked, and offers the food
/// of the popup's data to unlock, which closes the popup and runs the data's onUnlock.
/// </summary>
public class TasksPopup : BasePopup
{
    public const string TasksTab = "TasksTab";
    public const string CookbookTab = "CookbookTab";

    [Inject]
    private ExtendedQuestManager _extendedQuestManager;

    [Inject]
    private DiContainer _container;

    [SerializeField]
    private Button CloseButton;

    [SerializeField]
    private Button TasksTabButton;

    [SerializeField]
    private Button CookbookTabButton;

    [SerializeField]
    private GameObject TasksTabContent;

    [SerializeField]
    private GameObject CookbookTabContent;

    [SerializeField]
    private Transform TaskItemRoot;

    [SerializeField]
    private TaskItem TaskItemPrefab;

    [SerializeField]
    private Transform FoodItemRoot;

    /// <summary>
    /// A food row, copied for each food: an "Icon" Image, a "Name" Text and an "UnlockButton".
    /// </summary>
    [SerializeField]
    private GameObject FoodItemTemplate;

    private readonly List<TaskItem> _taskItems = new List<TaskItem>();
    private bool _isShown;

    private TasksPopupData TasksData
    {
        get { return Data as TasksPopupData; }
    }

    public override void PlayShowAnimation(System.Action callback = null)
    {
        base.PlayShowAnimation(() =>
        {
            _isShown = true;
            if (callback != null)
            {
                callback();
            }
        });
    }

    private IEnumerator Start()
    {
        CloseButton.onClick.AddListener(Close);
        TasksTabButton.onClick.AddListener(() => { ShowTab(TasksTab); });
        CookbookTabButton.onClick.AddListener(() => { ShowTab(CookbookTab); });
        ShowTab(TasksData != null && TasksData.tab != null ? TasksData.tab : TasksTab);

        foreach (ActiveQuest activeQuest in _extendedQuestManager.GetActiveQuests(QuestStateType.Active, QuestStateType.Accepted, QuestStateType.Completed))
        {
            TaskItem taskItem = Instantiate(TaskItemPrefab, TaskItemRoot);
            taskItem.name = "TaskItem_" + activeQuest.Id;
            _container.InjectGameObject(taskItem.gameObject);
            taskItem.Init(activeQuest, this);
            taskItem.PlayEnterAnimation();
            _taskItems.Add(taskItem);
        }

        yield return FoodManager.WaitForActivation();
        FillCookbook();

        // The rows have run their Start, which turns their buttons off, by the next frame.
        yield return null;
        yield return new WaitUntil(() => _isShown);
        SetInteraction(interactable: true);
    }

    private void ShowTab(string tab)
    {
        TasksTabContent.SetActive(tab == TasksTab);
        CookbookTabContent.SetActive(tab == CookbookTab);
        if (tab == TasksTab)
        {
            foreach (ActiveQuest activeQuest in _extendedQuestManager.GetActiveQuests(QuestStateType.Active))
            {
                SingletonComponent<QuestManager>.Instance.AcceptQuest(activeQuest);
            }
        }
    }

    private void FillCookbook()
    {
        FoodItemTemplate.SetActive(false);
        FoodManager foodManager = FoodManager.Instance;
        List<FoodInfo> foods = new List<FoodInfo>(foodManager.GetFoods());
        foods.Sort((x, y) => x.Order.CompareTo(y.Order));
        foreach (FoodInfo food in foods)
        {
            FoodInfo foodInfo = food;
            GameObject row = Instantiate(FoodItemTemplate, FoodItemRoot);
            row.name = "Food_" + foodInfo.Id;
            Image icon = row.transform.Find("Icon").GetComponent<Image>();
            bool isUnlocked = foodManager.IsUnlocked(foodInfo.Id);
            icon.sprite = isUnlocked ? foodManager.GetSpriteOfFood(foodInfo) : foodManager.GetLockedSpriteOfFood(foodInfo);
            row.transform.Find("Name").GetComponent<Text>().text = SingletonComponent<LocalizationManager>.Instance.GetLocalizedString(foodInfo.Name);
            Button unlockButton = row.transform.Find("UnlockButton").GetComponent<Button>();
            unlockButton.gameObject.SetActive(!isUnlocked && TasksData != null && TasksData.foodId == foodInfo.Id);
            unlockButton.onClick.AddListener(() =>
            {
                foodManager.AddTaskUnlockedFood(foodInfo.Id);
                Close();
                if (TasksData.onUnlock != null)
                {
                    TasksData.onUnlock();
                }
            });
            row.SetActive(true);
        }
    }

    public void Close()
    {
        PopupManager.Hide(this);
    }

    public void SetInteraction(bool interactable)
    {
        CloseButton.interactable = interactable;
        foreach (TaskItem taskItem in _taskItems)
        {
            if (taskItem != null)
            {
                taskItem.SetInteraction(interactable);
            }
        }
    }
}
