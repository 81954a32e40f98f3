/*
 * Prepares a cutscene editing scene by initializing its data managers and then loading every area
 * once asset bundles are ready. Awake installs a resource-based asset loader and runs the manager
 * Init calls in sequence. The Start coroutine waits for the asset bundle manager, then passes each
 * AreaData in the area collection to the area loader.
 */
using com.calnero.puzzlecafe;
using com.calnero.quests;
using FluxCore;
using Calnero.AssetBundles.ConditionalLoader;
using System.Collections;
using UnityEngine;
using Zenject;

public class CutsceneEditorSceneLoader : MonoBehaviour {

    
    [Inject]    private TaskCommandController taskCommandController;
    [Inject]    private ItemDataManager itemDataManager;
    [Inject]    private AreaLoader areaLoader;
    [Inject]    private CutsceneDataManager cutsceneDataManager;
    [Inject]    private TaskCommandDataManager taskCommandDataManager;
    [Inject]    private SkinSetDataManager skinSetDataManager;
    [Inject]    private AreaDataManager areaDataManager;
    [Inject]    private CharacterInfoManager characterInfoManager;
    [Inject]    private AssetBundleManager assetBundleManager;
    [Inject]    private DialogManager _dialogManager;
	
	void Awake ()
	{
        // Installed ahead of the Init calls, so it is already in place for any of them that uses
        // the shared asset loader.
        com.calnero.core.assetloader.AssetLoaderService.AssetLoader = ScriptableObject.CreateInstance<ResourcesAssetLoader>();

        SingletonComponent<ItemInteractionManager>.Instance.Init();
        SingletonComponent<QuestManager>.Instance.requirementController = new RequirementController();
        itemDataManager.Init();
        cutsceneDataManager.Init();
        taskCommandDataManager.Init();
        taskCommandController.Init();
        skinSetDataManager.Init();
        characterInfoManager.Init();
	}

    IEnumerator Start()
    {
        // This check runs once per frame, and if the bundle manager never reports ready, no area
        // is loaded.
        yield return new WaitWhile(() =>assetBundleManager.IsReady()==false);
        foreach (AreaData areaData in areaDataManager.areaDataCollection.areaList)
        {
            areaLoader.LoadArea(areaData);
        }
    }
}
