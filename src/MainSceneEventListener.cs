/*
 * Turns quest manager events into completion popups, and cutscene signals into a popup queue lock,
 * in the main scene.
 */
using System.Collections;
using System.Collections.Generic;
using com.calnero.quests;
using UnityEngine;
using Zenject;

public class MainSceneEventListener : MonoBehaviour
{
    [Inject] private ExtendedQuestManager _extendedQuestManager;
    [Inject] private PopupManager _popupManager;
    [Inject] private CutsceneSignal _cutsceneSignal;

    IEnumerator Start()
    {
        _cutsceneSignal += OnCutsceneSignal;
        // The quest manager's events are subscribed only after it becomes active and enabled. The
        // coroutine checks once per frame until then.
        yield return new WaitUntil(() => _extendedQuestManager.isActiveAndEnabled);
        _extendedQuestManager.OnAreaComplete += OnAreaComplete;
        _extendedQuestManager.OnEpisodeComplete += OnEpisodeComplete;
    }

    private void OnDestroy()
    {
        if (_extendedQuestManager != null)
        {
            _cutsceneSignal -= OnCutsceneSignal;
            _extendedQuestManager.OnAreaComplete -= OnAreaComplete;
            _extendedQuestManager.OnEpisodeComplete -= OnEpisodeComplete;
        }
    }

    private void OnEpisodeComplete(int episodeId, ActiveQuest quest)
    {
        // Episode and area completion open the same popup type and differ only in the key passed
        // to Init. Both show the quest's rewards.
        _popupManager.Show<EpisodeCompletePopup>().Init(EpisodeCompletePopup.EpisodeKey, quest.GetRewards());
    }

    private void OnAreaComplete(int areaId, ActiveQuest quest)
    {
        _popupManager.Show<EpisodeCompletePopup>().Init(EpisodeCompletePopup.AreaKey, quest.GetRewards());
    }

    private void OnCutsceneSignal(bool isStarted)
    {
        if (isStarted)
        {
            // Both branches use the key "cutscene", so the end of a cutscene removes the lock its
            // start added.
            _popupManager.AddQueueLock("cutscene");
        }
        else
        {
            _popupManager.RemoveQueueLock("cutscene");
        }
    }
}
