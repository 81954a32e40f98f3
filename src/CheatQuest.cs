/*
 * Cheat that moves quest progress to a chosen quest. Prepare registers a quest id field, an
 * IncludeQuest toggle, a Start button, and one button per episode that jumps to that episode's
 * last quest. Apply jumps to the typed id, then hides the cheat popup and loads MainScene. The
 * buttons jump at once, without closing the popup or loading the scene.
 */
using System.Collections.Generic;
using System.Linq;
using FluxCore;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using com.calnero.localization;
using com.calnero.managers.cheatManager;
using com.calnero.managers.inventoryManager;
using com.calnero.quests;

public class CheatQuest : BaseCheat
{
    [Inject]
    EpisodeDataManager episodeDataManager;

    [Inject] private PopupManager _popupManager;
    [Inject] private LoadingManager _loadingManager;
    public override void Prepare()
    {
        this.SetIntArgument("QuestIdSet", 0);
        this.SetBoolArgument("IncludeQuest", false);
        this.SetButtonArgument("Start", () => { JumpToQuest(29); });
        // Each lambda captures its own iteration's pair. Two episodes with the same localized name
        // produce the same key, and the later one replaces the earlier.
        foreach (KeyValuePair<int, int> pair in SingletonComponent<ExtendedQuestManager>.Instance.EpisodeLastQuest)
        {
            var episodeName = SingletonComponent<LocalizationManager>.Instance.GetLocalizedString(episodeDataManager.GetEpisodeById(pair.Key).name);
            this.SetButtonArgument("End Of " + episodeName, () => { JumpToQuest(pair.Value); });
        }
    }

    public override void ApplyCheat()
    {
        int? questId = this.GetIntArgument("QuestIdSet");
        // No value means the field text did not parse. Only the jump is skipped, and the popup
        // still closes and the scene still loads.
        if (questId.HasValue)
        {
            JumpToQuest(questId.Value);
        }
        
        _popupManager.Hide<CheatPopup>();
        _loadingManager.Load("MainScene");
    }

    private void JumpToQuest(int questId)
    {
        List<int> backTraceQuests = SingletonComponent<ExtendedQuestManager>.Instance.GetBackTraceQuests(questId,
            this.GetBoolArgument("IncludeQuest").HasValue ? this.GetBoolArgument("IncludeQuest").Value : false);

        List<ActiveQuest> activeQuests = SingletonComponent<QuestManager>.Instance.activeQuestCollection.GetActiveQuests();
        // Walks backwards so that, if deactivation removes entries from the returned list, the
        // indices still to visit stay valid.
        for (int i = activeQuests.Count - 1; i >= 0; i--)
        {
            ActiveQuest quest = activeQuests[i];
            SingletonComponent<QuestManager>.Instance.DeactivateQuest(quest.Id);
        }

        SingletonComponent<ExtendedQuestManager>.Instance.ActivateNextQuest(backTraceQuests);
        // ToList takes a snapshot, because completing and re-accepting quests can change the
        // collection during the loop.
        foreach (var activeQuest in SingletonComponent<QuestManager>.Instance.activeQuestCollection.GetActiveQuests().ToList())
        {
            SingletonComponent<QuestManager>.Instance.CompleteQuest(activeQuest);
            SingletonComponent<QuestManager>.Instance.AcceptQuest(activeQuest);
        }
    }
}
