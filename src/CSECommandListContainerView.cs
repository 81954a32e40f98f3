using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Field holder for the command list panel.
/// </summary>
public class CSECommandListContainerView : MonoBehaviour
{
    public GameObject content;
    public Button addButton;
    public Button saveButton;
    public Button pasteButton;
    public InputField cutsceneName;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {       
    }
}
