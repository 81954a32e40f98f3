/*
 * Shows the commands of one cutscene as items built from a prefab, with commandItemList kept in
 * the same order as the items under the content object. Items call back here to move, delete, edit
 * and paste; edits go to the command editor, whose OnCommandSaved updates the item being edited or
 * adds a new one. Saving rebuilds the cutscene's commands from the items in display order, stores
 * them through the data handler, then adds or refreshes the cutscene list entry. EditCutscene or
 * NewCutscene must run before saving, as they set the cutscene data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class CSECommandListContainerController : MonoBehaviour
{
    private string path = "Prefabs/CutsceneEditor/CutsceneCommandListItem";
    /// <summary>
    /// Static, so one copied command is shared by all instances and stays after the list is
    /// cleared.
    /// </summary>
    static public CutsceneCommandData CopiedCommandData;

    [Inject]
    CutsceneDataManager cutsceneDataManager;
    [Inject]
    CSECutsceneDataHandler cutsceneDataHandler;
    [Inject]
    PromtOverlay promtOverlay;

    public CSECommandListContainerView view;
    public CSECommandContainerController commandContainer;
    public CSECutsceneListContainerController cutsceneContainer;

    List<CSECommandListItemController> commandItemList = new List<CSECommandListItemController>();
    CutsceneData cutsceneData;
    CSECommandListItemController currentEditCommandItem;

    // Start is called before the first frame update
    void Start()
    {
        view.gameObject.SetActive(false);
        view.addButton.onClick.AddListener(OnAddButtonClicked);
        view.saveButton.onClick.AddListener(OnSaveButtonClicked);
        view.pasteButton.onClick.AddListener(OnPasteButtonClicked);
        commandContainer.OnCommandSaved += OnCommandSaved;
    }

    public void ItemDown(CSECommandListItemController listItemController) 
    {
        int index = listItemController.gameObject.transform.GetSiblingIndex();
        int count = listItemController.gameObject.transform.parent.childCount;
        // Example: with 4 items, index 3 is already last and stays; index 1 moves to 2.
        if (index < count-1) 
        {
            int newIndex = index + 1;

            listItemController.gameObject.transform.SetSiblingIndex(newIndex);

            // The list is reordered with the hierarchy index so saving writes commands in display
            // order; this relies on every child of content being a list item.
            commandItemList.Remove(listItemController);
            commandItemList.Insert(newIndex, listItemController);
        }
    }

    public void ItemUp(CSECommandListItemController listItemController) 
    {      
        int index = listItemController.gameObject.transform.GetSiblingIndex();
        int count = listItemController.gameObject.transform.parent.childCount;

        if (index > 0)
        {
            int newIndex = index - 1;

            listItemController.gameObject.transform.SetSiblingIndex(newIndex);

            commandItemList.Remove(listItemController);
            commandItemList.Insert(newIndex, listItemController);
        }

    }

    public void DeleteCommandItem(CSECommandListItemController commandItem)
    {
        // An item not in the list is ignored, so deleting the same item twice does nothing the
        // second time.
        if(commandItemList.Contains(commandItem))
        {
            commandItemList.Remove(commandItem);
            Destroy(commandItem.gameObject);
        }
    }

    public void EditCommandItem(CSECommandListItemController commandItem) 
    {
        currentEditCommandItem = commandItem;
        commandContainer.EditCommand(commandItem.commandData);
    }

    public void EditCutscene(CutsceneData cutsceneData) 
    {
        view.gameObject.SetActive(true);

        // Clear resets cutsceneData to null, so the new data is assigned only after it.
        Clear();
        foreach (var commandData in cutsceneData.commandDataList)
        {
            CreateCommandListItem(commandData);
        }
        this.cutsceneData = cutsceneData;

        view.cutsceneName.text = cutsceneData.name;        
    }

    public void NewCutscene() 
    {
        view.gameObject.SetActive(true);

        Clear();
        cutsceneData = new CutsceneData();
    }

    void OnCommandSaved(CutsceneCommandData commandData, bool forceAdd) 
    {
        // Add always creates an item; Save creates one only when nothing is being edited, and the
        // new item then becomes the edit target, so a later Save updates it.
        if (currentEditCommandItem == null || forceAdd)
        {
            commandData.id = GenerateNewCommandId();
            CSECommandListItemController listItemController = CreateCommandListItem(commandData);
            currentEditCommandItem = listItemController;
        }
        else 
        {
            // The old id is kept so an edit does not renumber the command; requirements are not
            // reloaded, so the row keeps what was typed.
            commandData.id = currentEditCommandItem.commandData.id;
            currentEditCommandItem.SetCommandData(commandData, false);
        }
    }

    CSECommandListItemController CreateCommandListItem(CutsceneCommandData commandData)
    {
        var commandItemUI = Resources.Load(path);
        GameObject commandItemGo = Instantiate(commandItemUI, view.content.gameObject.transform) as GameObject;

        CSECommandListItemController listItemController = commandItemGo.GetComponent<CSECommandListItemController>();
        listItemController.containerController = this;
        listItemController.SetCommandData(commandData, true);
        commandItemList.Add(listItemController);

        return listItemController;
    }

    public CSECommandListItemController CreateCopiedCommandItem(int index)
    {
        CutsceneCommandData commandData = new CutsceneCommandData(CopiedCommandData);
        CSECommandListItemController listItemController = CreateCommandListItem(commandData);
        // Unity clamps a sibling index past the end, so pasting after the last item appends it;
        // the list entry then moves to the index the item really got.
        listItemController.transform.SetSiblingIndex(index);
        commandItemList.Remove(listItemController);
        commandItemList.Insert(listItemController.transform.GetSiblingIndex(), listItemController);
        // The copy is already counted with its source's id, which is at most the current maximum,
        // so max+1 is still unused; SetText then redraws the label from the final data.
        commandData.id = GenerateNewCommandId();
        listItemController.SetText();
        return listItemController;
    }

    int GenerateNewCommandId() 
    {
        // Example: ids 2, 7 and 4 give 8; an empty list gives 1.
        int maxId = 0;
        foreach (var commandItem in commandItemList)
        {
            if (commandItem.commandData.id > maxId)
            {
                maxId = commandItem.commandData.id;
            }
        }
        return maxId+1;
    }

    void OnAddButtonClicked()
    {
        commandContainer.CreateNewCommand();
        currentEditCommandItem = null;
    }

    void OnSaveButtonClicked()
    {
        // Each item first writes its requirements text into its params, then its data is added in
        // display order.
        cutsceneData.commandDataList.Clear();
        foreach (var commandListItem in commandItemList)
        {
            commandListItem.UpdateRequirements();
            cutsceneData.commandDataList.Add(commandListItem.commandData);
        }

        cutsceneData.name = view.cutsceneName.text;

        // Existence is checked before saving so a success can tell a new cutscene, which is added
        // to the list, from an existing one, which is refreshed.
        cutsceneDataHandler.IsExist(cutsceneData).Then((exists) => 
        {
            cutsceneDataHandler.SaveOrUpdate(cutsceneData, (success) => 
            {
                if (success)
                {
                    if (!exists)
                    {
                        cutsceneContainer.AddCutsceneItem(cutsceneData);
                    }
                    else
                    {
                        cutsceneContainer.Refresh(cutsceneData);
                    }
                }
            });
        });    
    }

    void OnPasteButtonClicked()
    {
        if (CopiedCommandData != null)
        {
            CutsceneCommandData commandData = new CutsceneCommandData(CopiedCommandData);
            commandData.id = GenerateNewCommandId();
            CreateCommandListItem(commandData);
        }
    }

    void Clear()
    {
        commandContainer.view.gameObject.SetActive(false);
        commandContainer.Clear();

        // Copied to an array because DeleteCommandItem removes from commandItemList, and changing
        // a List during a foreach over it throws.
        CSECommandListItemController[] commandItems = commandItemList.ToArray();
        foreach (var item in commandItems)
        {
            DeleteCommandItem(item);
        }

        view.cutsceneName.text = "Enter Cutscene Name";
        cutsceneData = null;
        currentEditCommandItem = null;
    }
}
