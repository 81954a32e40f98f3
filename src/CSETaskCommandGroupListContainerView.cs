/*
 * Holds the row container, Add and List buttons, and the user name field for the group list.
 */
using UnityEngine;
using UnityEngine.UI;

public class CSETaskCommandGroupListContainerView : MonoBehaviour
{
    public GameObject content;
    public Button addButton;
    public Button listButton;
    public InputField userName;
}
