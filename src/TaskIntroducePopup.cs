using System;
using System.Collections.Generic;
using com.calnero.localization;
using com.calnero.quests;
using FluxCore;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Introduces new quests, one row each with the quest's icon and name. OK accepts them, closes
/// the popup and calls back.
/// </summary>
public class TaskIntroducePopup : MonoBehaviour
{
    [SerializeField]
    private SpriteCollection TaskIconCollection;

    [SerializeField]
    private Transform QuestRoot;

    /// <summary>
    /// A quest row, copied for each quest: an "Icon" Image and a "Name" Text.
    /// </summary>
    [SerializeField]
    private GameObject QuestTemplate;

    [SerializeField]
    private Button OkButton;

    private List<ActiveQuest> _activeQuests;
    private Action _onClose;

    public void Init(List<ActiveQuest> activeQuests, Action onClose)
    {
        _activeQuests = activeQuests;
        _onClose = onClose;
        QuestTemplate.SetActive(false);
        foreach (ActiveQuest activeQuest in activeQuests)
        {
            GameObject row = Instantiate(QuestTemplate, QuestRoot);
            row.name = "Quest_" + activeQuest.Id;
            row.transform.Find("Icon").GetComponent<Image>().sprite = TaskIconCollection.GetSprite("task_" + activeQuest.Id);
            row.transform.Find("Name").GetComponent<Text>().text = SingletonComponent<LocalizationManager>.Instance.GetLocalizedString(activeQuest.questInfo.Name);
            row.SetActive(true);
        }
    }

    private void Start()
    {
        OkButton.onClick.AddListener(OnOkClick);
    }

    private void OnOkClick()
    {
        foreach (ActiveQuest activeQuest in _activeQuests)
        {
            SingletonComponent<QuestManager>.Instance.AcceptQuest(activeQuest);
        }
        Destroy(gameObject);
        _onClose();
    }
}
