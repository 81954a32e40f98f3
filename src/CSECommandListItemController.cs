/*
 * One row in a cutscene's command list: shows a command's text and an editable requirement list,
 * and forwards its buttons to the list container, which must be assigned before any button is
 * used. Requirements live in the command's params under a reserved key; UpdateRequirements writes
 * the field into them and SetRequirements reads them back.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CSECommandListItemController : MonoBehaviour
{
    public Button editButton;
    public Button removeButton;
    public Button upButton;
    public Button downButton;
    public Button copyButton;
    public Button pasteButton;
    public Text text;
    public InputField requirements;
    public CSECommandListContainerController containerController;
    public CutsceneCommandData commandData;

    // Start is called before the first frame update
    void Start()
    {
        editButton.onClick.AddListener(OnEditButtonClicked);
        removeButton.onClick.AddListener(OnRemoveButtonClicked);
        upButton.onClick.AddListener(OnUpButtonClicked);
        downButton.onClick.AddListener(OnDownButtonClicked);

        copyButton.onClick.AddListener(OnCopyButtonClicked);
        pasteButton.onClick.AddListener(OnPasteButtonClicked);
    }

    void OnDownButtonClicked() 
    {
        containerController.ItemDown(this);
    }

    void OnUpButtonClicked() 
    {
        containerController.ItemUp(this);
    }

    void OnRemoveButtonClicked() 
    {
        containerController.DeleteCommandItem(this);
    }

    void OnEditButtonClicked() 
    {
        containerController.EditCommandItem(this);
    }

    void OnPasteButtonClicked()
    {
        containerController.CreateCopiedCommandItem(transform.GetSiblingIndex()+1);
    }

    void OnCopyButtonClicked()
    {
        // Stores a newly constructed instance in the shared static slot rather than this row's own
        // data object.
        CSECommandListContainerController.CopiedCommandData = new CutsceneCommandData(commandData);
    }

    public void UpdateRequirements() 
    {
        // An empty field removes the key, so a saved command carries it only when requirements
        // were entered.
        if (!string.IsNullOrEmpty(requirements.text))
        {
            commandData.AddParam(CutsceneCommandData.ReservedParam.RequirementList.ToString(), requirements.text);
        }
        else 
        {
            commandData.RemoveParam(CutsceneCommandData.ReservedParam.RequirementList.ToString());
        }
    }

    public List<int> GetRequirements() 
    {
        if (!string.IsNullOrEmpty(requirements.text))
        {
            // Example: "3,5" gives [3, 5]; an empty or non numeric part, as in "3,,5", makes
            // int.Parse throw.
            return requirements.text.Split(',').Select(int.Parse).ToList();
        }
        return new List<int>();
    }

    public void SetCommandData(CutsceneCommandData commandData, bool setRequirements) 
    {
        this.commandData = commandData;
        SetText();
        // Callers pass false when updating from the editor so the requirements typed in the row
        // are kept.
        if (setRequirements)
        {
            SetRequirements();
        }
    }

    public void SetText()
    {
        if (commandData == null)
        {
            return;
        }
        text.text = commandData.ToString();
    }

    void SetRequirements()
    {
        var requirementList = commandData.GetParam(CutsceneCommandData.ReservedParam.RequirementList.ToString());
        // A null or empty value becomes an empty field.
        requirements.text = string.IsNullOrEmpty(requirementList) ? string.Empty : requirementList;
    }
}
