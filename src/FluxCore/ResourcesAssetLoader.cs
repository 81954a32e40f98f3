using System;
using UnityEngine;

namespace FluxCore
{
    /// <summary>
    /// Reads data collections from Resources/AssetLoader/Collections/&lt;name&gt; and hands them over
    /// on a later frame, after OnAfterDeserialize has run. Reads in flight count as loading.
    /// </summary>
    public class ResourcesAssetLoader : ScriptableObject
    {
        public const string CollectionsPath = "AssetLoader/Collections/";

        private static int _pendingReads;

        public bool IsLoading()
        {
            return _pendingReads > 0;
        }

        public void ReadCollection<T>(string name, Action<T> callback)
        {
            _pendingReads++;
            ResourceRequest request = Resources.LoadAsync<TextAsset>(CollectionsPath + name);
            request.completed += operation =>
            {
                _pendingReads--;
                var text = request.asset as TextAsset;
                if (text == null)
                {
                    Debug.LogError("Collection not found: " + name);
                    callback(default(T));
                    return;
                }
                callback(JsonSupport.LoadFromString<T>(text.text));
            };
        }
    }
}
