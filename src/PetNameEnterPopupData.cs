/// <summary>
/// Settings for PetNameEnterPopup: a required entry.
/// </summary>
public class PetNameEnterPopupData : NameEnterPopupData
{
	public PetNameEnterPopupData(string name) : base(name)
	{
	}
}
