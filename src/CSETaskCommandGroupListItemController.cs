/*
 * Shows one task command group as a row labelled with the group's ToString. Its edit and remove
 * buttons are forwarded to containerController, which CSETaskCommandGroupListContainerController
 * sets when it creates the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class CSETaskCommandGroupListItemController : MonoBehaviour
{
    public Button editButton;
    public Button removeButton;
    public Text text;

    public CSETaskCommandGroupListContainerController containerController;
    public TaskCommandGroupData commandGroupData;

    private void Start()
    {
        editButton.onClick.AddListener(OnEditButtonClicked);
        removeButton.onClick.AddListener(OnRemoveButtonClicked);
    }

    private void OnRemoveButtonClicked()
    {
        containerController.DeleteTaskCommandGroupItem(this);
    }

    private void OnEditButtonClicked()
    {
        containerController.EditTaskCommandGroupItem(this);
    }

    public void SetTaskCommandGroupData(TaskCommandGroupData data)
    {
        commandGroupData = data;
        SetText();
    }

    private void SetText()
    {
        // With no data the label keeps its previous text.
        if (commandGroupData == null)
            return;

        text.text = commandGroupData.ToString();
    }

}
