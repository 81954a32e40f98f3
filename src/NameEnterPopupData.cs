/// <summary>
/// Settings for NameEnterPopup. A required entry (the story's) cannot be closed without a name; an
/// optional one (from the settings) shows the current name and can be closed unchanged.
/// </summary>
public class NameEnterPopupData : PopupData
{
	public bool IsRequired;

	public NameEnterPopupData(string name, bool IsRequired = true) : base(name)
	{
		this.IsRequired = IsRequired;
	}
}
