/*
 * Lists, saves, updates and deletes cutscene data through a content API requester, and returns RSG
 * promises. Entries are stored under a per-user type name. Saving and deleting first check whether
 * the named cutscene exists, and ask the user to confirm before overwriting or removing it. Each
 * request shows a waiting overlay and schedules FreezeTimeout five seconds later, and the reply
 * clears it. Write requests hand their promise to FreezeUI so the timeout can resolve it false.
 * Their reply handlers ignore a reply that arrives after the promise has settled. The requester is
 * created in Start, so these methods need Start to have run first.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RSG;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

/// <summary>
/// Cutscene editor save/update utility.
/// </summary>
internal class CSECutsceneDataHandler : MonoBehaviour {

    [Inject]
    private PromtOverlay promptOverlay;

    [Inject]
    private CutsceneDataManager cutsceneDataManager;
    
    public const string dataTypeName = "CutsceneEditor";

    /// <summary>
    /// Every remote call in this class goes through this one instance.
    /// </summary>
    private ContentApiRequester<CutsceneData> requester;

    /// <summary>
    /// Holds the promise that FreezeTimeout resolves false. FreezeUI sets it, passing null for
    /// reads, and UnfreezeUI clears it. Only one is held, so a second FreezeUI call while another
    /// request is waiting replaces it.
    /// </summary>
    private Promise<bool> freezePromise;
    
    [ContextMenu("GetList")]
    void GetList() {
        List()
            .Then((List<ContentApiData<CutsceneData>> result) => {
                Debug.Log("get list result");
            });
    }
    
    /// <summary>
    /// Context-menu check that sends a one-command cutscene named sample-test-1 through
    /// SaveOrUpdate. A first run saves it; once it exists, running this or TestUpdate brings up the
    /// update prompt instead.
    /// </summary>
    [ContextMenu("TestSave")]
    void TestSave() {
        Dictionary<string, string> paramDict = new Dictionary<string, string>();
        paramDict.Add("s", "s");
        CutsceneData cutsceneData = new CutsceneData();
        cutsceneData.name = "sample-test-1";
        cutsceneData.commandDataList.Add(new CutsceneCommandData() { id = 1, commandType = typeof(CameraToPoint), paramDict = paramDict });
        SaveOrUpdate(cutsceneData, (bool success) => {
            if (success) {
                Debug.Log("save update list result success");
            }
            else {
                Debug.Log("save update list result fail");
            }
        });
    }
    
    [ContextMenu("TestUpdate")]
    void TestUpdate() {
        Dictionary<string, string> paramDict = new Dictionary<string, string>();
        paramDict.Add("s", "s");
        CutsceneData cutsceneData = new CutsceneData();
        cutsceneData.name = "sample-test-1";
        cutsceneData.commandDataList.Add(new CutsceneCommandData() { id = 1, commandType = typeof(CameraZoomTo), paramDict = paramDict });
        SaveOrUpdate(cutsceneData, (bool success) => {
            if (success) {
                Debug.Log("update list result success");
            }
            else {
                Debug.Log("update list result fail");
            }
        });
    }
    
    /// <summary>
    /// DoDelete sends only the name, so the command added here only fills out the object.
    /// </summary>
    [ContextMenu("TestDelete")]
    void TestDelete() {
        CutsceneData cutsceneData = new CutsceneData();
        cutsceneData.name = "sample-test-1";
        cutsceneData.commandDataList.Add(new CutsceneCommandData() { id = 1, commandType = typeof(CameraToPoint) });
        Delete(cutsceneData, (bool success) => {
            if (success) {
                Debug.Log("delete success");
            }
            else {
                Debug.Log("delete fail");
            }
        });
    }
    
    // Use this for initialization
    void Start() {
        if (requester == null) {
            requester = new ContentApiRequester<CutsceneData>();
        }
    }

    /// <summary>
    /// The type name is the prefix plus the current user. For example, user "u1" gives
    /// "CutsceneEditor-u1", so each user's cutscenes sit under their own type.
    /// </summary>
    public string GetApiTypeName() {
		return GetApiTypePrefix() + cutsceneDataManager.GetUser();
    }

	public static string GetApiTypePrefix() {
		return "CutsceneEditor-";
	}

    public IPromise<List<ContentApiData<CutsceneData>>> List() {
        Promise<List<ContentApiData<CutsceneData>>> listPromise = new Promise<List<ContentApiData<CutsceneData>>>();
        // No promise is passed here, so a timeout only shows the warning and listPromise stays
        // pending.
        FreezeUI(null);
        requester.Read(GetApiTypeName(), null, (string json) => {
            List<ContentApiData<CutsceneData>> cutsceneDataList = JsonConvert.DeserializeObject<List<ContentApiData<CutsceneData>>>(json);
            // The promise resolves before the overlay closes, so Then handlers such as
            // UpdateDataFromRemote run while the overlay is still up.
            listPromise.Resolve(cutsceneDataList);
            UnfreezeUI();
        });
        return listPromise;
    }

	/// <summary>
	/// Takes the data out of each listed entry and replaces the manager's collection with that
	/// list, then resolves with the same list. It settles only if List settles.
	/// </summary>
	public IPromise<List<CutsceneData>> UpdateDataFromRemote() {
		Promise<List<CutsceneData>> listPromise = new Promise<List<CutsceneData>>();
		List().Then((List<ContentApiData<CutsceneData>> result) => {
			List<CutsceneData> list = new List<CutsceneData>();
			foreach (ContentApiData<CutsceneData> contentData in result)
			{
				list.Add(contentData.data);
			}
			
			cutsceneDataManager.ForceUpdateDataCollection(list);
			
			listPromise.Resolve(list);
		});
		return listPromise;
	}

    public IPromise<bool> IsExist(CutsceneData cutsceneData) {
        Promise<bool> promise = new Promise<bool>();
        // Not given to FreezeUI: a timeout only closes the overlay and the check never settles, so
        // an unanswered check is not taken for a missing cutscene.
        FreezeUI(null);
        requester.Read(GetApiTypeName(), cutsceneData.name, (string json) => {
            List<ContentApiData<Match3.LevelData>> resultList = JsonConvert.DeserializeObject<List<ContentApiData<Match3.LevelData>>>(json);
            
            UnfreezeUI();

            // Only the number of entries is used: any entry returned for this name counts as
            // existing.
            if (resultList.Count > 0) {
                promise.Resolve(true);
            }
            else {
                promise.Resolve(false);
            }
        });
        return promise;
    }

    /// <summary>
    /// If the cutscene exists, a Yes/No prompt appears. Yes runs UpdateSave, and No closes the
    /// prompt without ever calling the callback. A missing cutscene is saved straight away. The
    /// callback may be null, and it receives false when the timeout fires first.
    /// </summary>
    public void SaveOrUpdate(CutsceneData cutsceneData, Action<bool> callback) {
        IsExist(cutsceneData).Then((bool exist) => {
            if (exist) {
                promptOverlay.SetButtonTexts("Yes", "No", string.Empty)
                             .SetButtonActions(() => {
                                UpdateSave(cutsceneData).Then((bool success) => {
                                    if (callback != null) {
                                        callback.Invoke(success);
                                    }
                                });
                             }, () => {
                                promptOverlay.Close();
                             }, null)
                             .Show("update için emin misiniz", PromptType.Dual);
            }
            else {
                Save(cutsceneData).Then((bool success) => {
                    if (callback != null) {
                        callback.Invoke(success);
                    }
                });
            }
        });
    }

    /// <summary>
    /// A successful reply closes the waiting overlay, shows "saved." and resolves true. The reply
    /// text itself is not checked.
    /// </summary>
    private IPromise<bool> Save(CutsceneData cutsceneData) {
		Promise<bool> promise = new Promise<bool>();
        FreezeUI(promise);
        requester.Create(GetApiTypeName(), cutsceneData.name, cutsceneData, (string result) => {
            // A reply after the timeout finds the promise resolved false and the warning shown.
            if (promise.CurState != PromiseState.Pending) {
                return;
            }
            UnfreezeUI();
            promptOverlay.SetOk().Show("saved.", PromptType.Single);
			promise.Resolve(true);
        });
		return promise;
    }

    private IPromise<bool> UpdateSave(CutsceneData cutsceneData) {
		Promise<bool> promise = new Promise<bool>();
        FreezeUI(promise);
        // After the update, the prompt offers "Play Now". That option hands this data to
        // CutsceneTestCanvasController.QuickPlayData and loads the test scene.
        requester.Update(GetApiTypeName(), cutsceneData.name, cutsceneData, (string result) => {
            if (promise.CurState != PromiseState.Pending) {
                return;
            }
            UnfreezeUI();
            promptOverlay.SetButtonTexts("Okay", "Play Now", string.Empty)
                         .SetButtonActions(() => {
							promptOverlay.Close();
                         }, () => {
                            CutsceneTestCanvasController.QuickPlayData = cutsceneData;
                            SceneManager.LoadScene("CutsceneTestScene");
                         }, null)
                         .Show("updated.", PromptType.Dual);
			promise.Resolve(true);
        });
		return promise;
    }

    /// <summary>
    /// Uses the same existence check as SaveOrUpdate. When nothing is found, a not-found message is
    /// shown and the callback is never called.
    /// </summary>
    public void Delete(CutsceneData cutsceneData, Action<bool> callback) {
        IsExist(cutsceneData).Then((bool exist) => {
            if (exist) {
                 promptOverlay.SetButtonTexts("Yes", "No", string.Empty)
                              .SetButtonActions(() => {
                                DoDelete(cutsceneData).Then((bool success) => {
                                    if (callback != null) {
                                        callback.Invoke(success);
                                    }
                                });
                              }, () => {
                                promptOverlay.Close();
                              }, null)
                              .Show("silmek istediginize emin misiniz?", PromptType.Dual);
            }
            else {
                promptOverlay.SetOk().Show("bulunamadi.", PromptType.Single);
            }
        });
    }

    private IPromise<bool> DoDelete(CutsceneData cutsceneData) {
        Promise<bool> promise = new Promise<bool>();
        FreezeUI(promise);
        // The reply is only logged, so any reply that arrives before the timeout resolves true.
        requester.Delete(GetApiTypeName(), cutsceneData.name, (string result) => {
            if (promise.CurState != PromiseState.Pending) {
                return;
            }
            Debug.Log("Delete result:"+ result);
            UnfreezeUI();
            promptOverlay.SetOk().Show("deleted.", PromptType.Single);
			promise.Resolve(true);
        });
		return promise;
    }

    private void FreezeUI(Promise<bool> promise) {
        freezePromise = promise;
        // Invoke calls FreezeTimeout by name on this behaviour after five seconds, unless
        // UnfreezeUI cancels it first.
        Invoke("FreezeTimeout", 5);
        promptOverlay.Show("Waiting..");
    }

    private void UnfreezeUI() {
        freezePromise = null;
        // CancelInvoke cancels every pending FreezeTimeout on this behaviour, including any queued
        // by earlier FreezeUI calls.
        CancelInvoke("FreezeTimeout");
        promptOverlay.Close();
    }

    private void FreezeTimeout() {
       // If the reply comes later, the promise has already been resolved false by this call, and
       // the reply is left unused.
       if (freezePromise != null) {
           freezePromise.Resolve(false);
       }
       // The waiting overlay is closed first so the warning replaces it.
       promptOverlay.Close();
       promptOverlay.SetOk().Show("Serverdan beklenen cevap gelmedi. Son yaptiginiz islem basarisiz olmus olabilir.", PromptType.Single);
    }
}
