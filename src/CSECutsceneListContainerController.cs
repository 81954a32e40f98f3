/*
 * Lists a user's cutscenes in the editor and routes add, paste, edit and delete requests between
 * the list items, the command list editor and the cutscene data handler. Start keeps add and paste
 * disabled until the list button is clicked with a non-empty user name. That click stores the
 * user, refreshes task data from remote and loads the list asynchronously. Each item is a prefab
 * instance under the view's content and holds a back-reference to this controller, which its
 * buttons call. CopiedCutsceneData is a static slot shared with the items: an item's copy button
 * fills it, and paste opens it in the command editor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CSECutsceneListContainerController : MonoBehaviour
{
    [Inject]
    private CutsceneDataManager cutsceneDataManager;

    [Inject]
    private CSECutsceneDataHandler cutsceneDataHandler;

    [Inject]
    private CSETaskDataHandler taskDataHandler;

    /// <summary>
    /// Holds every item this controller created; Refresh and DeleteCutsceneItem act only on items
    /// found here.
    /// </summary>
    private List<CSECutsceneListItemController> cutsceneItemList = new List<CSECutsceneListItemController>();

    /// <summary>
    /// Static, so it is shared by all instances and stays set until another copy replaces it.
    /// </summary>
    public static CutsceneData CopiedCutsceneData;

    /// <summary>
    /// Loaded through Resources.Load, so the prefab must sit under a Resources folder at this
    /// relative path.
    /// </summary>
    private string path = "Prefabs/CutsceneEditor/CutsceneListItem";

    public CSECutsceneListContainerView view;

    public CSECommandListContainerController commandListController;

    /// <summary>
    /// Set to the item most recently added through AddCutsceneItem or opened through
    /// EditCutsceneItem.
    /// </summary>
    private CSECutsceneListItemController currentEditCutsceneItem;

    private void Start()
    {
        // Add and paste stay disabled until OnListButtonClicked runs with a user name.
        view.addButton.interactable = false;
        view.pasteButton.interactable = false;
        view.userName.text = cutsceneDataManager.GetUser();
        view.addButton.onClick.AddListener(OnAddButtonClicked);
        view.pasteButton.onClick.AddListener(OnPasteButtonClicked);
        view.listButton.onClick.AddListener(OnListButtonClicked);
    }

    private void OnAddButtonClicked()
    {
        commandListController.NewCutscene();
    }

    private void OnPasteButtonClicked()
    {
        // Paste does nothing until some item's copy button has filled CopiedCutsceneData.
        if (CopiedCutsceneData != null) commandListController.EditCutscene(CopiedCutsceneData);
    }

    private void OnListButtonClicked()
    {
        // An empty name field leaves everything as it was, with add and paste still disabled.
        if (!String.IsNullOrEmpty(view.userName.text))
        {
            cutsceneDataManager.SetUser(view.userName.text);
            // The task data refresh is not waited for; the list load starts right after it.
            taskDataHandler.UpdateDataFromRemote();
            LoadCutsceneList();
            
            view.addButton.interactable = true;
            view.pasteButton.interactable = true;
        }
    }

    private void LoadCutsceneList()
    {
        // Items appear only when the List promise resolves; if it never resolves, the name field
        // and list button stay usable.
        cutsceneDataHandler.List().Then(
            (List<ContentApiData<CutsceneData>> cutsceneList) =>
            {
                foreach (var cutsceneData in cutsceneList)
                {
                    // Each entry wraps its cutscene in data, and only that inner object is given
                    // to the item.
                    cutsceneItemList.Add(CreateCutsceneListItem(cutsceneData.data));
                }

                // Locking the name field and list button once the list has loaded means it loads
                // only once per screen, so items are not added twice; a failed load can be retried.
                view.listButton.interactable = false;
                view.userName.interactable = false;
            });
    }

    /// <summary>
    /// Appends a new item and marks it current, without checking whether an item with the same name
    /// already exists.
    /// </summary>
    public void AddCutsceneItem(CutsceneData cutsceneData)
    {
        currentEditCutsceneItem = CreateCutsceneListItem(cutsceneData);
        cutsceneItemList.Add(currentEditCutsceneItem);
    }

    /// <summary>
    /// Marks the item current and opens its cutscene data in the command list editor.
    /// </summary>
    public void EditCutsceneItem(CSECutsceneListItemController cutsceneItem)
    {
        currentEditCutsceneItem = cutsceneItem;
        commandListController.EditCutscene(cutsceneItem.cutsceneData);
    }

    public void DeleteCutsceneItem(CSECutsceneListItemController cutsceneItem)
    {
        // Items not in the list are ignored, and a listed item is removed and destroyed only after
        // the handler reports success, so on failure it stays.
        if (cutsceneItemList.Contains(cutsceneItem))
        {
            cutsceneDataHandler.Delete(cutsceneItem.cutsceneData, (success) =>
            {
                if (success)
                {
                    cutsceneItemList.Remove(cutsceneItem);
                    Destroy(cutsceneItem.gameObject);
                }
            });
        }
    }

    private CSECutsceneListItemController CreateCutsceneListItem(CutsceneData cutsceneData)
    {
        // The prefab is loaded again on every call and instantiated as a child of the view's
        // content.
        var cutsceneItemPrefab = Resources.Load(path);
        var cutsceneItemGObject = GameObject.Instantiate(cutsceneItemPrefab, view.content.gameObject.transform) as GameObject;
        var cutsceneItem = cutsceneItemGObject.GetComponent<CSECutsceneListItemController>();

        cutsceneItem.SetCutsceneData(cutsceneData);
        cutsceneItem.containerController = this;

        // Switching the scroll view's object off and on again makes it re-enable with the new
        // child in place; GetComponentInParent also checks the content object itself.
        var scrollRect = view.content.GetComponentInParent<ScrollRect>();
        scrollRect.gameObject.SetActive(false);
        scrollRect.gameObject.SetActive(true);

        return cutsceneItem;
    }

    /// <summary>
    /// Items are matched by cutscene name, so when names are duplicated every matching item
    /// receives the new data.
    /// </summary>
    public void Refresh(CutsceneData cutsceneData)
    {
        foreach (var cutsceneItem in cutsceneItemList)
        {
            if (cutsceneItem.cutsceneData.name == cutsceneData.name)
            {
                cutsceneItem.SetCutsceneData(cutsceneData);
            }
        }
    }
}
