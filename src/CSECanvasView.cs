/*
 * Switches the editor between its cutscene canvas and its task command canvas through two toggles,
 * and reloads scenes from two buttons. Entering cutscene mode first refreshes task data from the
 * remote store, and the canvases swap only when that refresh resolves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Zenject;

public class CSECanvasView : MonoBehaviour
{
    [Inject]
    CSETaskDataHandler taskDataHandler;
    public Toggle cutsceneMode;
    public Toggle taskMode;

    public GameObject cutsceneEditorCanvas;
    public GameObject taskCommandEditorCanvas;

    public Button loadCutsceneTestButton;
    public Button reloadEditorButton;


    // Start is called before the first frame update
    void Start()
    {
        cutsceneEditorCanvas.SetActive(true);
        taskCommandEditorCanvas.SetActive(false);
        
        loadCutsceneTestButton.onClick.AddListener(OnLoadCutsceneTestButtonClick);
        reloadEditorButton.onClick.AddListener(OnReloadEditorButtonClick);

        cutsceneMode.onValueChanged.AddListener(OnCutsceneModeClicked);
        taskMode.onValueChanged.AddListener(OnTaskModeClicked);  
    }

    void OnLoadCutsceneTestButtonClick()
    {
        // Scenes load by name, so each name must match a scene in the build settings.
        SceneManager.LoadScene("CutsceneTestScene");
    }

    void OnReloadEditorButtonClick()
    {
        SceneManager.LoadScene("CutsceneEditorSceneFixed");
    }

    void OnTaskModeClicked(bool value)
    {
        cutsceneEditorCanvas.SetActive(!value);
        taskCommandEditorCanvas.SetActive(value);
    }

    void OnCutsceneModeClicked(bool value)
    {
        // If the remote read gets no reply, this promise never resolves and the canvases stay as
        // they were.
        taskDataHandler.UpdateDataFromRemote().Then((data) =>
        {
            cutsceneEditorCanvas.SetActive(value);
            taskCommandEditorCanvas.SetActive(!value);
        });
    }
}
