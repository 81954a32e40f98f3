using System.Collections;
using System.Collections.Generic;
using FluxCore;
using FluxCore.DataGenerator;
using FluxCore.DataProcessing.AdvancedStorage;
using com.calnero.quests;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

public class OfflineConflictResolver : SingletonComponent<OfflineConflictResolver>
{
    [Inject]
    private PopupManager popupManager;
    [Inject]
    private FluxManager fluxManager;
    [Inject]
    private DataManager dataManager;
    [Inject]
    private LoadingManager loadingManager;

    #region Unity Lifecycle
    private void Start()
    {
        // Subscribed in Start with no matching unsubscribe, so the handlers stay attached for this
        // object's lifetime.
        fluxManager.OnFluxAppuidConflict += OnAppuidConflict;
        DataManager.DataSelectionFunction += OnDataConflict;
    }
    #endregion

    #region Conflict Callbacks
    private void OnDataConflict(Dictionary<string, SerializableData> localData, Dictionary<string, SerializableData> remoteData, System.Action<bool> callback)
    {
        // The callback is only invoked once the main scene is active and no cutscene runs; a
        // chosen saved game is then put in play.
        callback += PlayChosenData;
        StartCoroutine(WaitScene(() =>
        {
            popupManager.Show<LoadDataSelectionPopup>(new LoadDataSelectionPopupData("LoadDataSelectionPopup", localData, remoteData, callback));
        }));
    }

    /// <summary>
    /// After the saved game is chosen, the game goes on from it as a restart would: the managers
    /// that keep a copy of the data, or a timer on it, read it again and the café loads again on it.
    /// </summary>
    private void PlayChosenData(bool isLocalChosen)
    {
        if (!isLocalChosen)
        {
            SingletonComponent<QuestManager>.Instance.ReloadFluxData();
            SingletonComponent<SkinInfoManager>.Instance.ReloadFluxData();
            SingletonComponent<LifeManager>.Instance.ReloadFluxData();
            loadingManager.Load("MainScene");
        }
    }

    private void OnAppuidConflict(string appuid)
    {
        // Upload stops at once, even before the data manager is ready, so this device's data
        // never reaches the other user's save.
        dataManager.enableSendData = false;

        string localAppuuidText = SingletonComponent<FluxManager>.Instance.HasLocalAPPUID() ? SingletonComponent<FluxManager>.Instance.GetLocalAPPUID() : "no id found";
        LogManager.sendLogErrorEvent("OnAppuidConflict. Online Id: " + appuid + ", Local Id: " + localAppuuidText);

        StartCoroutine(WaitScene(() =>
        {
            // Clearing the stored user id before the popup means the next launch starts without
            // the clashing local id.
            PlayerPrefs.DeleteKey("FluxAppUserID");
            popupManager.Show<ConfirmationPopup>(new ConfirmationPopupData(
                "ConfirmationPopup",
                "ui.popup.confirmation.appuid.conflict.restart.title",
                "ui.popup.confirmation.appuid.conflict.restart.definition",
                null,
                () => { Application.Quit(); },
                "ui.popup.confirmation.appuid.conflict.button.ok",
                null, string.Empty, false, null, null, null
            ));
        }));
    }
    #endregion
    // We wait for the main scene and any running cutscene to avoid overlapping while waiting for the user response.
    private IEnumerator WaitScene(System.Action callback)
    {
        yield return new WaitUntil(() => { return SceneManager.GetActiveScene().name == "MainScene" && !CutsceneManager.Instance.IsAnyCutsceneRunning(); });
        callback.Invoke();
    }
}
