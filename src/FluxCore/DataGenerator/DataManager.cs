using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.calnero.managers;
using FluxCore.DataProcessing.AdvancedStorage;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace FluxCore.DataGenerator
{
    /// <summary>
    /// Keeps the player's flux data by key in FluxData.json in the data folder and sends it to the
    /// remote save, when there is one, while sending is enabled. A first start with no local save
    /// takes the remote data; a local save that differs from remote data is a conflict, handed to
    /// DataSelectionFunction with a callback that keeps the device data (true) or the remote data
    /// (false). Sending waits for that choice.
    /// </summary>
    public class DataManager : BaseManager<DataManager>
    {
        private const string FileName = "FluxData.json";

        public static event Action<Dictionary<string, SerializableData>, Dictionary<string, SerializableData>, Action<bool>> DataSelectionFunction;

        public bool enableSendData = true;

        private Dictionary<string, SerializableData> _fluxData;
        /// <summary>The remote data while a conflict with it waits for a choice.</summary>
        private Dictionary<string, SerializableData> _remoteData;

        protected override bool IsUseAssetLoader { get { return false; } }

        private Dictionary<string, SerializableData> FluxData
        {
            get
            {
                if (_fluxData == null)
                {
                    LoadFluxData();
                }
                return _fluxData;
            }
        }

        protected override IEnumerator InitializeManager()
        {
            var localData = FluxData;
            SetManagerReady();

            if (_remoteData != null)
            {
                yield return new WaitUntil(() => DataSelectionFunction != null);
                DataSelectionFunction(WithKeysOf(localData, _remoteData), WithKeysOf(_remoteData, localData), ChooseData);
            }
        }

        protected override void LoadFluxData()
        {
            _fluxData = FluxStorage.Read<Dictionary<string, SerializableData>>(FileName);
            RemoteSave remote = RemoteSave.Load();
            bool hasRemoteData = remote != null && remote.FluxData != null && remote.FluxData.Count > 0;
            if (_fluxData == null)
            {
                _fluxData = hasRemoteData ? remote.FluxData : new Dictionary<string, SerializableData>();
            }
            else if (hasRemoteData && !IsSame(_fluxData, remote.FluxData))
            {
                _remoteData = remote.FluxData;
            }
        }

        /// <summary>
        /// The stored data of the key. A key with nothing stored yet gets a new empty object, which
        /// SyncFluxData then saves.
        /// </summary>
        public T GetFluxData<T>(string key) where T : SerializableData, new()
        {
            SerializableData data;
            if (!FluxData.TryGetValue(key, out data))
            {
                data = new T();
                FluxData[key] = data;
            }
            return (T)data;
        }

        /// <summary>
        /// Stores the data under the key and saves it at once, so isImmediate changes nothing here;
        /// it also goes to the remote save unless sending is off or a conflict waits for a choice.
        /// </summary>
        public void SyncFluxData(string key, SerializableData data, bool isImmediate)
        {
            FluxData[key] = data;
            SaveFluxData(isImmediate);
        }

        protected override void SaveFluxData(bool isImmediate)
        {
            FluxStorage.Write(FileName, FluxData);

            RemoteSave remote = RemoteSave.Load();
            if (enableSendData && _remoteData == null && remote != null)
            {
                remote.FluxData = FluxStorage.Copy(FluxData);
                remote.Save();
            }
        }

        private void ChooseData(bool isLocalChosen)
        {
            if (_remoteData == null)
            {
                return;
            }
            if (!isLocalChosen)
            {
                _fluxData = _remoteData;
            }
            _remoteData = null;
            SaveFluxData(true);
        }

        private static bool IsSame(Dictionary<string, SerializableData> local, Dictionary<string, SerializableData> remote)
        {
            return JToken.DeepEquals(JToken.Parse(FluxStorage.Serialize(local)), JToken.Parse(FluxStorage.Serialize(remote)));
        }

        /// <summary>
        /// A copy of the data with an empty entry for each key that only the other side has, so
        /// both sides of a conflict show the same keys.
        /// </summary>
        private static Dictionary<string, SerializableData> WithKeysOf(Dictionary<string, SerializableData> data, Dictionary<string, SerializableData> other)
        {
            var result = FluxStorage.Copy(data);
            foreach (var pair in other.Where(p => !data.ContainsKey(p.Key)))
            {
                result[pair.Key] = (SerializableData)Activator.CreateInstance(pair.Value.GetType());
            }
            return result;
        }

        public override void AddDelegate(ISubscriber subscriber)
        {
        }

        public override void RemoveDelegate(ISubscriber subscriber)
        {
        }
    }
}
