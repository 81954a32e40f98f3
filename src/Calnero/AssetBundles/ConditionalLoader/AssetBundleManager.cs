using System;
using System.Collections.Generic;
using UnityEngine;

namespace Calnero.AssetBundles.ConditionalLoader
{
    /// <summary>
    /// Hands out asset bundles by name. Nothing is downloaded here: a bundle reads its assets from
    /// Resources/AssetBundles/&lt;bundle name&gt;/, so art comes as the engine's placeholders. Each
    /// bundle is made once and shared by every requester.
    /// </summary>
    public class AssetBundleManager
    {
        private readonly Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();

        public bool IsReady()
        {
            return true;
        }

        public void GetAssetBundle(string bundleName, Action<AssetBundle> callback, string requester)
        {
            AssetBundle bundle;
            if (!_bundles.TryGetValue(bundleName, out bundle))
            {
                bundle = new AssetBundle();
                bundle.name = bundleName;
                _bundles[bundleName] = bundle;
                Debug.Log("Asset bundle " + bundleName + " loaded for " + requester);
            }
            callback(bundle);
        }
    }
}
