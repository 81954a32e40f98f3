/*
 * Starts the services the test scene needs. Awake makes assets load from Resources, ensures a
 * quest requirement controller exists and initialises the injected data managers in a fixed order.
 * Start enables the global singleton managers and waits for each one to report activation in turn.
 * It then enables skin, quest and task type services, waits for the quest managers, and removes
 * the curtain that hides the scene until then.
 */
using com.calnero.core.assetloader;
using com.calnero.localization;
using com.calnero.managers;
using com.calnero.core.objective;
using com.calnero.puzzlecafe;
using FluxCore;
using FluxCore.DataGenerator;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using com.calnero.quests;

public class CutsceneTestSceneLoader : MonoBehaviour
{
    [Inject] private TaskCommandController taskCommandController;
    [Inject] private ItemDataManager itemDataManager;
    [Inject] private AreaLoader areaLoader;
    [Inject] private CutsceneDataManager cutsceneDataManager;
    [Inject] private TaskCommandDataManager taskCommandDataManager;
    [Inject] private SkinSetDataManager skinSetDataManager;
    [Inject] private CharacterInfoManager characterInfoManager;
    [Inject] private DialogManager _dialogManager;
    [Inject] private EpisodeDataManager _episodeDataManager;

    public GameObject curtain;

    private void Awake()
    {
        // Set before the Init calls below run.
        AssetLoaderService.AssetLoader = ScriptableObject.CreateInstance<ResourcesAssetLoader>();

        ItemInteractionManager.Instance.Init();
        
        // Set only if missing; Start assigns a new one again before waiting on QuestManager.
        if (QuestManager.Instance.requirementController == null)
            QuestManager.Instance.requirementController = new RequirementController();

        itemDataManager.Init();
        cutsceneDataManager.Init();
        taskCommandDataManager.Init();
        taskCommandController.Init();
        skinSetDataManager.Init();
        characterInfoManager.Init();
        _episodeDataManager.Init();
    }


    /// <summary>
    /// Declared as IEnumerator, so Unity runs Start as a coroutine and each yield pauses it.
    /// </summary>
    private IEnumerator Start()
    {
        ConnectionManager.Instance.enabled = true;
        TimeManager.Instance.enabled = true;
        FluxManager.Instance.enabled = true;
        LogManager.Instance.enabled = true;
        DataManager.Instance.enabled = true;
        LocalizationManager.Instance.enabled = true;
        GameConfigurationManager.Instance.enabled = true;
        
        // Each wait finishes before the next begins, so activation goes in this order.
        yield return StartCoroutine(FluxManager.WaitForActivation());
        yield return StartCoroutine(LogManager.WaitForActivation());
        yield return StartCoroutine(DataManager.WaitForActivation());
        yield return StartCoroutine(TimeManager.WaitForActivation());

        SkinInfoManager.Instance.enabled = true;
        // The SkinInfoManager is enabled only after the four waits above have finished.
        yield return SkinInfoManager.WaitForActivation();
        
        QuestManager.Instance.enabled = true;
        TaskTypeService.Instance.enabled = true;
        QuestManager.Instance.requirementController = new RequirementController();
        yield return StartCoroutine(QuestManager.WaitForActivation());
        
        yield return ExtendedQuestManager.WaitForActivation();
        // The curtain is removed only after every wait has finished; if any manager never
        // activates, it stays.
        Destroy(curtain);
    }
}
