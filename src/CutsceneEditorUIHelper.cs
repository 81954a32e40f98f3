using UnityEngine.UI;

public class CutsceneEditorUIHelper
{
    /// <summary>
    /// Returns the first index whose text matches. With no match it returns dropdown.options.Count, which
    /// is one past the last option.
    /// </summary>
    public static int GetDropdownIndex(Dropdown dropdown, string value)
    {
        int index = 0;
        foreach (var option in dropdown.options)
        {
            if (option.text == value)
            {
                break;
            }
            index++;
        }

        return index;
    }
}
