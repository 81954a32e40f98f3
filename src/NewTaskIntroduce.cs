/*
 * Shows a popup introducing the currently active quests and completes the step when the popup
 * calls back.
 */
using com.calnero.puzzlecafe;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using com.calnero.quests;

public class NewTaskIntroduce : CutsceneCommand
{

    [Inject]
    ExtendedQuestManager _extendedQuestManager;

    [Inject]
    PopupManager _popupManager;

    /// <summary>
    /// Static, so the prefab is loaded from Resources once and then shared by every instance of
    /// this command.
    /// </summary>
    public static TaskIntroducePopup TaskIntroducePopupPrefab;


    public override void Start()
    {

        base.Start();
        List<ActiveQuest> activeQuests = _extendedQuestManager.GetActiveQuests(QuestStateType.Active);

        if (TaskIntroducePopupPrefab == null) {
            TaskIntroducePopupPrefab = Resources.Load<TaskIntroducePopup>("Prefabs/TaskIntroduce/TaskIntroducePopup");
        }
        TaskIntroducePopup taskIntroducePopup = Object.Instantiate(TaskIntroducePopupPrefab, _popupManager.DefaultCanvas);
        // The list holds the quests that are in the Active state at the moment Start runs.
        taskIntroducePopup.Init(activeQuests, () => Complete());



    }


    public override void Complete()
    {
        base.Complete();
    }

    public override CutsceneCommandResponse GetCommandResponse()
    {
        return null;
    }

    public override void ProcessCommandData()
    {
        if (commandData == null) return;
        
    }
}
