/*
 * Base for tab content paired with a Toggle; both hooks are empty until overridden.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseTab : MonoBehaviour
{
    public Toggle Toggle;

    public virtual void OnOpenedByTabClick()
    {
    }

    public virtual void SetInteraction(bool value)
    {
    }
}
