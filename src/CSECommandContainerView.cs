/*
 * Holds the type dropdown, panel placeholder and two buttons the command editor uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class CSECommandContainerView : MonoBehaviour
{
    public Dropdown commandTypeDropdown;
    public GameObject infoUIContainer;
    public Button saveButton;
    public Button addButton;
}
