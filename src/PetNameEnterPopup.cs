using FluxCore.DataGenerator;
using Zenject;

/// <summary>
/// Asks for the pet's name in the story, as NameEnterPopup asks for the player's (always required):
/// the name is saved as the pet's and PetNameEnterSignal fires with it.
/// </summary>
public class PetNameEnterPopup : NameEnterPopup
{
	[Inject]
	private PetNameEnterSignal _petNameEnterSignal;

	protected override void Store(FluxCommonData commonData, string enteredName)
	{
		commonData.PetName = enteredName;
	}

	protected override void Fire(string enteredName)
	{
		_petNameEnterSignal.Fire(enteredName);
	}
}
