using System.Collections.Generic;
using com.calnero.managers;
using UnityEngine;
using Zenject;

namespace com.calnero.sounds
{
    /// <summary>
    /// Sound effects and the sound and music settings, which are kept in PlayerPrefs and on by
    /// default. With no audio device here, a played sound is written to the log. Music is played
    /// by the scenes themselves; they subscribe to be told when it is turned on or off.
    /// </summary>
    public class SoundManager : BaseManager<SoundManager>
    {
        private const string SoundEnableKey = "SoundEnable";
        private const string MusicEnableKey = "MusicEnable";

        [Inject] private SoundToggleSignal _soundToggleSignal;
        [Inject] private MusicToggleSignal _musicToggleSignal;

        private readonly List<IMusicToggleSubscriber> _musicSubscribers = new List<IMusicToggleSubscriber>();

        protected override bool IsUseAssetLoader { get { return false; } }

        public bool SoundEnable
        {
            get { return PlayerPrefs.GetInt(SoundEnableKey, 1) == 1; }
            set
            {
                if (value == SoundEnable)
                {
                    return;
                }
                PlayerPrefs.SetInt(SoundEnableKey, value ? 1 : 0);
                if (_soundToggleSignal != null)
                {
                    _soundToggleSignal.Fire(value);
                }
            }
        }

        public bool MusicEnable
        {
            get { return PlayerPrefs.GetInt(MusicEnableKey, 1) == 1; }
            set
            {
                if (value == MusicEnable)
                {
                    return;
                }
                PlayerPrefs.SetInt(MusicEnableKey, value ? 1 : 0);

                // Destroyed objects that did not cancel their subscription are dropped.
                _musicSubscribers.RemoveAll(s => s is Object && (Object)s == null);
                foreach (IMusicToggleSubscriber subscriber in _musicSubscribers.ToArray())
                {
                    subscriber.MusicToggle(value);
                }
                if (_musicToggleSignal != null)
                {
                    _musicToggleSignal.Fire(value);
                }
            }
        }

        /// <summary>Plays the sound effect with this id, unless sound is off.</summary>
        public void PlaySound(string id, bool loop = false)
        {
            if (!SoundEnable)
            {
                return;
            }
            Debug.Log("Sound " + id + (loop ? " (loop)" : ""));
        }

        public override void AddDelegate(ISubscriber subscriber)
        {
            var musicSubscriber = subscriber as IMusicToggleSubscriber;
            if (musicSubscriber != null && !_musicSubscribers.Contains(musicSubscriber))
            {
                _musicSubscribers.Add(musicSubscriber);
            }
        }

        public override void RemoveDelegate(ISubscriber subscriber)
        {
            _musicSubscribers.Remove(subscriber as IMusicToggleSubscriber);
        }
    }
}
