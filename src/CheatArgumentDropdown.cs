using System.Collections.Generic;

/// <summary>
/// A choice among options; until one is picked, the default is the selected one.
/// </summary>
public class CheatArgumentDropdown : CheatArgument
{
    public List<string> Options;
    public int Default;
    public int? Selected;

    /// <summary>The text of the selected option.</summary>
    public string GetSelected()
    {
        return Options[Selected ?? Default];
    }
}
