/*
 * Plays one random background clip in the main scene and mutes or restores it by volume. It
 * follows the sound manager's music setting at start, then its toggle callbacks after registering
 * as a delegate.
 */
using System.Collections.Generic;
using com.calnero.sounds;
using UnityEngine;

public class MainSceneSounds : MonoBehaviour, com.calnero.sounds.IMusicToggleSubscriber
{
    private SoundManager _soundManager;
    private static float DefaultMusicVolume = 1;
    [SerializeField] private List<AudioClip> Clips;
    [SerializeField] private AudioSource BackgroundMusic;


    private void Awake()
    {
        _soundManager = FluxCore.SingletonComponent<SoundManager>.Instance;
    }

    private void Start()
    {
        _soundManager.AddDelegate(this);
        BackgroundMusic.clip = Clips.GetRandomElement();
        // Playback always starts. A disabled music setting only sets the volume to zero, so
        // turning music on resumes mid-track rather than restarting.
        BackgroundMusic.Play();
        if (_soundManager.MusicEnable)
        {
            BackgroundMusic.volume = DefaultMusicVolume;
        }
        else
        {
            BackgroundMusic.volume = 0;
        }
    }

    public void MusicToggle(bool enabled)
    {
        if (enabled)
        {
            BackgroundMusic.volume = DefaultMusicVolume;
        }
        else
        {
            BackgroundMusic.volume = 0;
        }
    }

    void OnDestroy()
    {
        _soundManager.RemoveDelegate(this);
    }

    public void Subscribe()
    {
    }

    public void CancelSubscription()
    {
    }
}
