using System;
using System.Collections;
using System.Collections.Generic;
using com.calnero.managers;
using FluxCore.DataProcessing.AdvancedStorage;
using UnityEngine;

namespace FluxCore
{
    /// <summary>
    /// Signs in to the game's servers with the app user id kept in PlayerPrefs "FluxAppUserID"
    /// (taken from the remote save, or new, on a first start) and serves the settings in
    /// Resources/FluxSettings. A remote save under another app user id is an app user id conflict,
    /// reported with the remote id once someone listens.
    /// </summary>
    public class FluxManager : BaseManager<FluxManager>
    {
        private const string AppUserIdKey = "FluxAppUserID";
        private const string SettingsPath = "FluxSettings";

        public event Action<string> OnFluxAppuidConflict;

        public FluxClient client;

        private Dictionary<string, string> _settings;

        protected override bool IsUseAssetLoader { get { return false; } }

        protected override IEnumerator InitializeManager()
        {
            RemoteSave remote = RemoteSave.Load();
            string remoteAppUserId = remote != null ? remote.AppUserId : null;
            if (!HasLocalAPPUID())
            {
                PlayerPrefs.SetString(AppUserIdKey, string.IsNullOrEmpty(remoteAppUserId) ? Guid.NewGuid().ToString("N") : remoteAppUserId);
            }
            client = new FluxClient(GetLocalAPPUID());
            SetManagerReady();

            if (!string.IsNullOrEmpty(remoteAppUserId) && remoteAppUserId != GetLocalAPPUID())
            {
                yield return new WaitUntil(() => OnFluxAppuidConflict != null);
                OnFluxAppuidConflict(remoteAppUserId);
            }
        }

        public bool HasLocalAPPUID()
        {
            return PlayerPrefs.HasKey(AppUserIdKey);
        }

        public string GetLocalAPPUID()
        {
            return PlayerPrefs.GetString(AppUserIdKey);
        }

        /// <summary>The app user id of the signed-in session; empty before sign-in.</summary>
        public string GetFluxAppUID()
        {
            return client != null ? client.GetStringAppUserId() : string.Empty;
        }

        /// <summary>The setting's value, or the default when it is not set.</summary>
        public string getSettings(string key, string defaultValue)
        {
            if (_settings == null)
            {
                _settings = JsonSupport.LoadFromResources(SettingsPath, new Dictionary<string, string>());
            }
            string value;
            return _settings.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>The player's test group: "A", "B", "C"... from the "TestGroup" setting.</summary>
        public string getTestGroup()
        {
            return getSettings("TestGroup", "A");
        }

        public string getVersion()
        {
            return Application.version;
        }

        public override void AddDelegate(ISubscriber subscriber)
        {
        }

        public override void RemoveDelegate(ISubscriber subscriber)
        {
        }
    }
}
