using System;
using System.Collections;
using com.calnero.core.assetloader;
using UnityEngine;

namespace com.calnero.managers
{
    /// <summary>
    /// A singleton manager that activates when enabled: it waits until it can initialize, then runs
    /// InitializeManager, which calls SetManagerReady when the manager is ready for use.
    /// </summary>
    public abstract class BaseManager<T> : SingletonComponent<T> where T : MonoBehaviour
    {
        private bool _isReady;
        private bool _isActivating;

        /// <summary>Managers that read collections wait for the asset loader.</summary>
        protected virtual bool IsUseAssetLoader { get { return true; } }

        protected virtual bool CanInitialize()
        {
            return !IsUseAssetLoader || AssetLoaderService.AssetLoader != null;
        }

        protected virtual IEnumerator InitializeManager()
        {
            SetManagerReady();
            yield break;
        }

        protected void SetManagerReady()
        {
            _isReady = true;
        }

        public bool IsReady()
        {
            return _isReady;
        }

        /// <summary>True while a collection read through the asset loader has not called back.</summary>
        protected bool IsWaitingAnyAsset()
        {
            return AssetLoaderService.AssetLoader.IsLoading();
        }

        protected void ReadCollection<C>(string name, Action<C> callback) where C : ScriptableObject
        {
            AssetLoaderService.AssetLoader.ReadCollection(name, callback);
        }

        protected virtual void LoadFluxData()
        {
        }

        /// <summary>Reads the manager's flux data again, once the data manager holds other data.</summary>
        public void ReloadFluxData()
        {
            LoadFluxData();
        }

        protected virtual void SaveFluxData(bool isImmediate)
        {
        }

        protected void Save()
        {
            SaveFluxData(false);
        }

        public abstract void AddDelegate(ISubscriber subscriber);

        public abstract void RemoveDelegate(ISubscriber subscriber);

        protected virtual void OnEnable()
        {
            if (!_isReady && !_isActivating)
            {
                StartCoroutine(Activate());
            }
        }

        /// <summary>Starts on the next frame, so a manager made by its binding is injected first.</summary>
        private IEnumerator Activate()
        {
            _isActivating = true;
            yield return null;
            yield return new WaitUntil(CanInitialize);
            yield return StartCoroutine(InitializeManager());
            _isActivating = false;
        }

        /// <summary>Waits until the manager (created if need be) is ready.</summary>
        public static IEnumerator WaitForActivation()
        {
            var manager = Instance as BaseManager<T>;
            while (!manager.IsReady())
            {
                yield return null;
            }
        }

        public static IEnumerator WaitForActivation(Action callback)
        {
            yield return WaitForActivation();
            callback();
        }

        public static bool IsManagerActiveAndReady()
        {
            var manager = Instance as BaseManager<T>;
            return manager.isActiveAndEnabled && manager.IsReady();
        }
    }
}
