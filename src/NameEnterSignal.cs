using Zenject;

/// <summary>
/// Fired with the player's name once it is entered and saved; the name-entry cutscene step waits
/// for it.
/// </summary>
public class NameEnterSignal : Signal<NameEnterSignal, string>
{
}
