using UnityEngine;

/// <summary>
/// Editor panel for the StartMatch3 command, which takes no parameters: it builds command data
/// holding only the type and ignores loaded data.
/// </summary>
public class StartMatch3InfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController {
    
    public CutsceneCommandData GetCommandData() {
        return new CutsceneCommandData() {
            commandType = typeof(StartMatch3)
        };
    }
    
    public void SetCommandData(CutsceneCommandData commandData) {
    }

    public GameObject GetGameObject() {
        return this.gameObject;
    }
    
}
