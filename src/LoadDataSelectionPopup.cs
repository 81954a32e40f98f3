/// <summary>
/// DataSelectionPopup as shown for a local save that differs from the save server's; its view is
/// Prefabs/Popups/LoadDataSelectionPopup.
/// </summary>
public class LoadDataSelectionPopup : DataSelectionPopup
{
}
