/// <summary>
/// Why a vendor connection asks the player to choose between device data and remote data.
/// </summary>
public enum SelectionPopUpTypes
{
    MERGE,
    SWITCH,
    PROBLEM
}
