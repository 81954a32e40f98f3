namespace com.calnero.sounds
{
    /// <summary>
    /// Told by SoundManager when music is turned on or off.
    /// </summary>
    public interface IMusicToggleSubscriber : ISubscriber
    {
        void MusicToggle(bool enabled);
    }
}
