/*
 * Holds the row container, Add and Save buttons, and the group name field for the command list.
 */
using UnityEngine;
using UnityEngine.UI;

public class CSETaskCommandListContainerView : MonoBehaviour
{
    public GameObject content;
    public Button addButton;
    public Button saveButton;
    public InputField taskCommandGroupName;
}
