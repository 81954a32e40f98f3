using Zenject;

/// <summary>
/// Fired with the pet's name once it is entered and saved; the pet-name cutscene step waits for
/// it.
/// </summary>
public class PetNameEnterSignal : Signal<PetNameEnterSignal, string>
{
}
