/*
 * Represents one row of the cutscene list and shows the cutscene's text. Edit and remove are
 * forwarded to the container controller that created the row, which must set containerController
 * before any button is used. Copy fills the container's static paste slot. Play passes the data to
 * the test scene through a static field and then loads that scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

public class CSECutsceneListItemController : MonoBehaviour
{
    public Button editButton;
    public Button removeButton;
    public Button copyButton;
    public Button playButton;
    public Text text;
    public CSECutsceneListContainerController containerController;

    public CutsceneData cutsceneData;

    void Start()
    {
        editButton.onClick.AddListener(OnEditButtonClicked);
        removeButton.onClick.AddListener(OnRemoveButtonClicked);
        copyButton.onClick.AddListener(OnCopyButtonClicked);
        playButton.onClick.AddListener(OnPlayButtonClicked);
    }

    private void OnRemoveButtonClicked()
    {
        containerController.DeleteCutsceneItem(this);
    }

    private void OnEditButtonClicked()
    {
        containerController.EditCutsceneItem(this);
    }

    private void OnCopyButtonClicked()
    {
        // The copy gets a new name with "Copy" appended, for example "Intro" becomes "IntroCopy".
        // Its commands are copies with the same ids, so editing the copy leaves the source as it is.
        var cutsceneData = new CutsceneData();
        cutsceneData.name = this.cutsceneData.name+"Copy";
        this.cutsceneData.commandDataList.ForEach(commandData =>
        {
            cutsceneData.commandDataList.Add(new CutsceneCommandData(commandData) { id = commandData.id });
        });

        CSECutsceneListContainerController.CopiedCutsceneData = cutsceneData;
    }

    private void OnPlayButtonClicked()
    {
        CutsceneTestCanvasController.QuickPlayData = cutsceneData;
        // Loading by name needs this scene in the build settings; the test scene's controller
        // plays QuickPlayData in its first Update.
        SceneManager.LoadScene("CutsceneTestScene");
    }

    public void SetCutsceneData(CutsceneData cutsceneData)
    {
        this.cutsceneData = cutsceneData;
        SetText();
    }

    private void SetText()
    {
        // Null data leaves the label showing whatever text it had before.
        if (cutsceneData == null)
        {
            return;
        }
        text.text = cutsceneData.ToString();
    }
}
