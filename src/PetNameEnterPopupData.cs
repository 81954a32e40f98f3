/// <summary>
/// Settings for PetNameEnterPopup.
/// </summary>
public class PetNameEnterPopupData : PopupData
{
	public PetNameEnterPopupData(string name) : base(name)
	{
	}
}
