/// <summary>
/// Target state of a map item visual; the names are stored in the task command data.
/// </summary>
public enum MapItemVisualStates
{
    Visible,
    Invisible,
    DestroyVisual
}
