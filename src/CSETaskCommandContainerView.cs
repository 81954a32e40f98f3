/*
 * Holds the dropdown, slot and Save button the task command panel controller drives.
 */
using UnityEngine;
using UnityEngine.UI;

public class CSETaskCommandContainerView : MonoBehaviour
{
    public Dropdown commandTypeDropdown;
    public GameObject infoUIContainer;
    public Button saveButton;   
}
