/*
 * Reads, saves and deletes task command groups through a content API requester, under a type name
 * built from a fixed prefix and the current user, with each group keyed by its name. Each request
 * shows a waiting overlay through FreezeUI and starts a five second timer; a reply calls
 * UnfreezeUI, which cancels it, while FreezeTimeout resolves the held promise with false. The held
 * promise is a single field, so a request started while another is pending replaces it. Start
 * creates the requester, so requests must come after it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RSG;
using Newtonsoft.Json;
using Zenject;

class CSETaskDataHandler : MonoBehaviour
{
    [Inject]
    PromtOverlay promptOverlay;
    [Inject]
    CutsceneDataManager cutsceneDataManager;
    [Inject]
    TaskCommandDataManager taskDataManager;

    /// <summary>
    /// With user "u", GetApiTypeName returns "TaskCommandGroupEditor-u".
    /// </summary>
    public const string dataTypeName = "TaskCommandGroupEditor";

    ContentApiRequester<TaskCommandGroupData> requester;
    /// <summary>
    /// Set by FreezeUI and cleared by UnfreezeUI; null for reads, which the timeout therefore
    /// cannot settle.
    /// </summary>
    Promise<bool> freezePromise;

    /// <summary>
    /// ContextMenu entries appear in the component's inspector menu in the Unity editor, for trying
    /// requests by hand.
    /// </summary>
    [ContextMenu("GetList")]
    void GetList() 
    {
        List().Then((result) => 
        {
            Debug.Log("get list result");
        });
    }

    [ContextMenu("TestSave")]
    void TestSave() 
    {
        Dictionary<string, string> paramDict = new Dictionary<string, string>();
        paramDict.Add("s", "s");

        TaskCommandGroupData taskCommandGroupData = new TaskCommandGroupData();
        taskCommandGroupData.name = "sample-test-1";
        taskCommandGroupData.commandDataList.Add(new TaskCommandData()
        {
            commandType = typeof(SetItemVisualState),
            id = 1,
            paramDict = paramDict
        });

        // TestUpdate uses the same name, so whether this creates or asks to overwrite depends only
        // on what the remote store holds.
        SaveOrUpdate(taskCommandGroupData, (success) => 
        {
            if (success)
            {
                Debug.Log("save update list result success");
            }
            else
            {
                Debug.Log("save update list result fail");
            }
        });
    }
    
    [ContextMenu("TestUpdate")]
    void TestUpdate() 
    {
        Dictionary<string, string> paramDict = new Dictionary<string, string>();
        paramDict.Add("s", "s");

        TaskCommandGroupData taskCommandGroupData = new TaskCommandGroupData();
        taskCommandGroupData.name = "sample-test-1";
        taskCommandGroupData.commandDataList.Add(new TaskCommandData()
        {
            commandType = typeof(SetItemVisualState),
            id = 1,
            paramDict = paramDict
        });

        SaveOrUpdate(taskCommandGroupData, (success) => 
        {
            if (success)
            {
                Debug.Log("update list result success");
            }
            else
            {
                Debug.Log("update list result fail");
            }
        });
    }

    [ContextMenu("TestDelete")]
    void TestDelete() 
    {
        TaskCommandGroupData taskCommandGroupData = new TaskCommandGroupData();
        taskCommandGroupData.name = "sample-test-1";
        taskCommandGroupData.commandDataList.Add(new TaskCommandData()
        {
            commandType = typeof(SetItemVisualState),
            id = 1
        });

        // The callback runs only after Yes on the confirmation prompt and the delete reply or
        // timeout.
        Delete(taskCommandGroupData, (success) => 
        {
            if (success)
            {
                Debug.Log("delete success");
            }
            else
            {
                Debug.Log("delete fail");
            }
        });
    }

    void Start()
    {
        if (requester == null)
        {
            requester = new ContentApiRequester<TaskCommandGroupData>();
        }
    }

    public string GetApiTypeName()
    {
        // Needs the injected cutscene data manager for the user, so injection must be done first.
        return GetApiTypePrefix() + cutsceneDataManager.GetUser();
    }

    public static string GetApiTypePrefix()
    {
        return dataTypeName + "-";
    }

    public IPromise<List<ContentApiData<TaskCommandGroupData>>> List()
    {
        Promise<List<ContentApiData<TaskCommandGroupData>>> listPromise = new Promise<List<ContentApiData<TaskCommandGroupData>>>();
        FreezeUI(null);
        // Reads with no name; if the reply is not valid JSON, DeserializeObject throws before
        // Resolve and UnfreezeUI, so the timeout warning appears.
        requester.Read(GetApiTypeName(), null, (json) => 
        {
            List<ContentApiData<TaskCommandGroupData>> result = JsonConvert.DeserializeObject< List<ContentApiData<TaskCommandGroupData>> >(json);
            listPromise.Resolve(result);
            UnfreezeUI();
        });

        return listPromise;
    } 

    public IPromise<List<TaskCommandGroupData>> UpdateDataFromRemote() 
    {
        Promise<List<TaskCommandGroupData>> listPromise = new Promise<List<TaskCommandGroupData>>();
        List().Then((result) => 
        {
            List<TaskCommandGroupData> commandListDataCollection = new List<TaskCommandGroupData>();
            foreach (ContentApiData<TaskCommandGroupData> apiData in result)
            {
                commandListDataCollection.Add(apiData.data);
            }

            // The task data manager gets the remote groups before this promise resolves, so its
            // handlers see the manager already updated.
            taskDataManager.ForceUpdateDataCollection(commandListDataCollection);
            listPromise.Resolve(commandListDataCollection);
        });

        return listPromise;
    }

    public IPromise<bool> IsExist(TaskCommandGroupData taskCommandGroupData)
    {
        Promise <bool> promise = new Promise<bool>();
        // Not given to FreezeUI: a timeout only closes the prompt and the check never settles, so
        // an unanswered check is not taken for a missing set.
        FreezeUI(null);
        // Reads by name, and only the number of entries in the reply is used.
        requester.Read(GetApiTypeName(), taskCommandGroupData.name, (json) => 
        {
            List<ContentApiData<Match3.LevelData>> contentApiData = JsonConvert.DeserializeObject< List<ContentApiData<Match3.LevelData>> >(json);
            UnfreezeUI();

            // Any entry in the reply means the name exists; an empty array means it does not.
            if(contentApiData.Count > 0)
            {
                promise.Resolve(true);
            }
            else
            {
                promise.Resolve(false);
            }
        });

        return promise;
    }

    /// <summary>
    /// An existing name needs a Yes/No confirmation before it is overwritten; a new name is created
    /// directly. The callback is never called on "No" or when the existence check gets no answer.
    /// </summary>
    public void SaveOrUpdate(TaskCommandGroupData taskCommandGroupData, System.Action<bool> callback) 
    {
        IsExist(taskCommandGroupData)
            .Then((exist) => 
            {
                if (exist)
                {
                    // The callback gets a result only after Yes and the update reply or the
                    // timeout.
                    promptOverlay.SetButtonTexts("Yes", "No", string.Empty).SetButtonActions(
                    onOk: () =>
                    {
                        UpdateSave(taskCommandGroupData).Then((success) => 
                        {
                            if (callback != null) 
                            {
                                callback(success);
                            }
                        });
                    },
                    onCancel: () =>
                    {
                        promptOverlay.Close();
                    },
                    onExtra: null).Show("update için emin misiniz", PromptType.Dual);
                }
                else 
                {
                    Save(taskCommandGroupData).Then((success) => 
                    {
                        if (callback != null) 
                        {
                            callback(success);
                        }
                    });
                }       
            });
    }

    IPromise<bool> Save(TaskCommandGroupData taskCommandGroupData)
    {
        Promise <bool> promise = new Promise<bool>();
        FreezeUI(promise);
        // The reply content is not read; any reply within the timeout counts as success.
        requester.Create(GetApiTypeName(), taskCommandGroupData.name, taskCommandGroupData, (result) => 
        {
            // A reply after the timeout finds the promise resolved false and the warning shown.
            if (promise.CurState != PromiseState.Pending)
            {
                return;
            }
            UnfreezeUI();
            promptOverlay.SetOk().Show("saved.", PromptType.Single);
            promise.Resolve(true);
        });

        return promise;
    }

    IPromise<bool> UpdateSave(TaskCommandGroupData taskCommandGroupData)
    {
        Promise <bool> promise = new Promise<bool>();
        // Same timeout handling as Save, but sends the group as an update of the named entry.
        FreezeUI(promise);
        requester.Update(GetApiTypeName(), taskCommandGroupData.name, taskCommandGroupData, (result) => 
        {
            if (promise.CurState != PromiseState.Pending)
            {
                return;
            }
            UnfreezeUI();
            promptOverlay.SetOk().Show("updated.", PromptType.Single);
            promise.Resolve(true);
        });

        return promise;
    }

    public void Delete(TaskCommandGroupData taskCommandGroupData, System.Action<bool> callback) 
    {
        IsExist(taskCommandGroupData)
            .Then((exist) => 
            {
                if (exist)
                {
                    promptOverlay.SetButtonTexts("Yes", "No", string.Empty).SetButtonActions(
                    onOk: () =>
                    {
                        DoDelete(taskCommandGroupData).Then((success) => 
                        {
                            if (callback != null)
                            {
                                callback(success);
                            }
                        });
                    },
                    onCancel: () =>
                    {
                        promptOverlay.Close();
                    },
                    onExtra: null).Show("silmek istediginize emin misiniz?", PromptType.Dual);
                }
                else
                {
                    // A missing group only shows a notice, and the callback is not called.
                    promptOverlay.SetOk().Show("bulunamadi.", PromptType.Single);
                }
            });          
    }

    IPromise<bool> DoDelete(TaskCommandGroupData taskCommandGroupData)
    {
        Promise <bool> promise = new Promise<bool>();
        FreezeUI(promise);
        requester.Delete(GetApiTypeName(), taskCommandGroupData.name, (result) => 
        {
            if (promise.CurState != PromiseState.Pending)
            {
                return;
            }
            Debug.Log("Delete result:" + result);
            // UnfreezeUI closes the overlay, so the result prompt is shown after it, as in Save and
            // UpdateSave.
            UnfreezeUI();
            promptOverlay.SetOk().Show("deleted.", PromptType.Single);
            promise.Resolve(true);
        });

        return promise;
    }

    void FreezeUI(Promise<bool> promise) 
    {
        freezePromise = promise;
        // Invoke calls FreezeTimeout by name after five seconds unless CancelInvoke stops it;
        // CancelInvoke by name cancels every pending timer for that method.
        Invoke("FreezeTimeout", 5);
        promptOverlay.Show("Waiting..", PromptType.None);
    }

    void UnfreezeUI()
    {
        freezePromise = null;
        CancelInvoke("FreezeTimeout");
        promptOverlay.Close();
    }

    /// <summary>
    /// Runs when no answer arrives within five seconds. It resolves the pending promise with false
    /// and warns that the last action may have failed; a late answer to a save or delete is then
    /// left unused.
    /// </summary>
    void FreezeTimeout()
    {
        if (freezePromise != null)
        {
            // For reads the field is null and nothing resolves; only the prompt changes.
            freezePromise.Resolve(false);
        }
        promptOverlay.Close();
        // The waiting overlay is closed before the warning is shown on the same prompt.
        promptOverlay.SetOk().Show("Serverdan beklenen cevap gelmedi. Son yaptiginiz islem basarisiz olmus olabilir.", PromptType.Single);
    }
}
