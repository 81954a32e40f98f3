using Zenject;

namespace com.calnero.sounds
{
    /// <summary>
    /// Fired by SoundManager when sound effects are turned on or off.
    /// </summary>
    public class SoundToggleSignal : Signal<SoundToggleSignal, bool>
    {
    }
}
