/// <summary>
/// What a SetItemVisualState command changes; the names are stored in the task command data.
/// </summary>
public enum VisualCommandTypes
{
    SetBaseEnable,
    SetBaseDisable,
    SetRepairIndex,
    CompleteRepair,
    SetSkin
}
