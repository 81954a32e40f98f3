/*
 * Holds the Inspector references the cutscene list controller reads: the content parent, the three
 * buttons and the user name field.
 */
using UnityEngine;
using UnityEngine.UI;

public class CSECutsceneListContainerView : MonoBehaviour
{
    public GameObject content;
    public Button addButton;
    public Button pasteButton;
    public Button listButton;
    public InputField userName;

	void Start()
    {
    }

    void Update()
    {
    }
}
