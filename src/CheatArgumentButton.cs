using System;

/// <summary>
/// A button that runs its callback at once, apart from Apply.
/// </summary>
public class CheatArgumentButton : CheatArgument
{
    public Action Callback;
}
