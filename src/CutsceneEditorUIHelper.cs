using UnityEngine.UI;

public class CutsceneEditorUIHelper
{
    /// <summary>
    /// Returns the first index whose text matches. With no match it returns dd.options.Count, which
    /// is one past the last option.
    /// </summary>
    public static int GetDropdownIndex(Dropdown dd, string value)
    {
        int index = 0;
        foreach (var et in dd.options)
        {
            if (et.text == value)
            {
                break;
            }
            index++;
        }

        return index;
    }
}
