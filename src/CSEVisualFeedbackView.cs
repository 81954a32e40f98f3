/*
 * Holds the item dropdown that the visual feedback controller fills and listens to.
 */
using UnityEngine;
using UnityEngine.UI;

public class CSEVisualFeedbackView : MonoBehaviour
{
    public Dropdown itemDropdown;
}
