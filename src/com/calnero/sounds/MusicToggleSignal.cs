using Zenject;

namespace com.calnero.sounds
{
    /// <summary>
    /// Fired by SoundManager when music is turned on or off.
    /// </summary>
    public class MusicToggleSignal : Signal<MusicToggleSignal, bool>
    {
    }
}
