/*
 * Drives the cutscene test scene. Its buttons play a cutscene by name, run a task command group,
 * advance to a quest, reload data for a user, or return to the editor or reload this scene. Start
 * loads every area and refreshes cutscene data from assets. QuickPlayData carries data from the
 * editor's play button across the scene load. The first Update plays it and returns to the editor
 * when it finishes.
 */
using System;
using com.calnero.puzzlecafe;
using RSG;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

public class CutsceneTestCanvasController : MonoBehaviour
{
    [Inject] private AreaLoader areaLoader;
    [Inject] private AreaDataManager areaDataManager;
    [Inject] private LocatorLoader locatorLoader;
    [Inject] private CutsceneManager cutsceneManager;
    [Inject] private TaskCommandController taskCommandController;
    [Inject] private CutsceneDataManager cutsceneDataManager;
    [Inject] private TaskCommandDataManager taskCommandDataManager;
    [Inject] private CSECutsceneDataHandler cutsceneDataHandler;
    [Inject] private CSETaskDataHandler taskDataHandler;
    [Inject] private ExtendedQuestManager extendedQuestManager;

    /// <summary>
    /// Static, so it survives the scene load; Update clears it after the first frame.
    /// </summary>
    public static CutsceneData QuickPlayData;
    
    public Text cutsceneId;
    public Button playCutsceneButton;
    
    public Text taskGroupId;
    public Button playTaskGroupButton;
    
    public Text questId;
    public Button progressToQuestButton;
    
    public Button loadCutsceneEditorButton;
    public Button reloadSceneButton;

    public InputField dataUserName;
    public Button loadCutsceneDataButton;

    void Start()
    {
        dataUserName.text = cutsceneDataManager.GetUser();
        // Asset data is refreshed on every start; remote data is loaded only through the load
        // button.
        cutsceneDataManager.RefreshCutsceneDataFromAssets();
        loadCutsceneDataButton.onClick.AddListener(OnLoadCutsceneDataButtonClicked);
        
        playCutsceneButton.onClick.AddListener(OnClickPlayCutscene);
        playTaskGroupButton.onClick.AddListener(OnClickPlayTaskGroup);
        loadCutsceneEditorButton.onClick.AddListener(OnClickLoadCutsceneEditor);
        reloadSceneButton.onClick.AddListener(OnClickReloadScene);
        progressToQuestButton.onClick.AddListener(OnProgressToQuest);
        
        PrepareAreas();
    }
    
    void Update()
    {
        // Update does its work once. Whether or not data was set, it clears the field and disables
        // this component, so later frames skip it.
        if (QuickPlayData != null)
        {
            cutsceneManager.PlayCutSceneByData(QuickPlayData).Then(() =>
            {
                SceneManager.LoadScene("CutsceneEditorSceneFixed");
            });
        }

        QuickPlayData = null;
        this.enabled = false;
    }

    private void OnProgressToQuest()
    {
        // The quest id text is parsed with int.Parse, which throws on text that is not a whole
        // number. The cutscenes returned for that quest are handed to the area loader to execute
        // their task command progress.
        var backTracedCutScenes = extendedQuestManager.GetBackTraceCutScenes(int.Parse(questId.text), true);
        areaLoader.ExecuteTaskCommandProgress(backTracedCutScenes);
    }

    private void OnLoadCutsceneDataButtonClicked()
    {
        if (!String.IsNullOrEmpty(dataUserName.text))
        {
            cutsceneDataManager.SetUser(dataUserName.text);
            // The task data refresh starts only after the cutscene data update has resolved.
            cutsceneDataHandler.UpdateDataFromRemote().Then(data =>
            {
                taskDataHandler.UpdateDataFromRemote();
            });
        }
    }

    private void PrepareAreas()
    {
        // Loads every area in the collection up front.
        foreach (var areaData in areaDataManager.areaDataCollection.areaList)
        {
            areaLoader.LoadArea(areaData);
        }
    }

    public void OnClickLoadCutsceneEditor()
    {
        SceneManager.LoadScene("CutsceneEditorSceneFixed");
    }

    public void OnClickReloadScene()
    {
        SceneManager.LoadScene("CutsceneTestScene");
    }

    public void OnClickPlayCutscene()
    {
        if (!String.IsNullOrEmpty(cutsceneId.text))
        {
            // The button stays disabled while the cutscene plays and is enabled again when the
            // play promise resolves.
            playCutsceneButton.interactable = false;
            cutsceneManager.PlayCutsceneByName(cutsceneId.text).Then(() =>
            {
                playCutsceneButton.interactable = true;
            });
        }
    }

    public void OnClickPlayTaskGroup()
    {
        if (!String.IsNullOrEmpty(taskGroupId.text))
        {
            var taskCommandList = taskCommandController.GetTaskCommandListOfGroup(taskGroupId.text);
            // The group's commands are set to execute instantly before the group runs; the button
            // is enabled again when the run resolves.
            TaskCommandController.SetExecuteInstantly(taskCommandList, true);
            playTaskGroupButton.interactable = false;
            TaskCommandController.ExecuteCommandGroup(taskCommandList).Then(() =>
            {
                playTaskGroupButton.interactable = true;
            });
        }
    }
}
