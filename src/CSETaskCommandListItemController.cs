/*
 * Shows one task command as a row labelled with the command's ToString. Its edit, remove, up and
 * down clicks are forwarded to containerController, which the list container sets when it creates
 * the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class CSETaskCommandListItemController : MonoBehaviour
{
    public Button editButton;
    public Button removeButton;
    public Button upButton;
    public Button downButton;
    public Text text;

    public CSETaskCommandListContainerController containerController;
    public TaskCommandData commandData;

    private void Start()
    {
        editButton.onClick.AddListener(OnEditButtonClicked);
        removeButton.onClick.AddListener(OnRemoveButtonClicked);
        upButton.onClick.AddListener(OnUpButtonClicked);
        downButton.onClick.AddListener(OnDownButtonClicked);
    }

    private void OnDownButtonClicked()
    {
        containerController.ItemDown(this);
    }

    private void OnUpButtonClicked()
    {
        containerController.ItemUp(this);
    }

    private void OnRemoveButtonClicked()
    {
        containerController.DeleteCommandItem(this);
    }

    private void OnEditButtonClicked()
    {
        containerController.EditCommandItem(this);
    }

    /// <summary>
    /// The list container's save reads commandData from each row, so this replaces what the row
    /// contributes to the group.
    /// </summary>
    public void SetCommandData(TaskCommandData commandData)
    {
        this.commandData = commandData;
        SetText();
    }

    private void SetText()
    {
        // With no data the label keeps its previous text.
        if (commandData == null)
            return;

        text.text = commandData.ToString();
    }

}
