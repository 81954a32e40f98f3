using FluxCore;

namespace com.calnero.core.assetloader
{
    /// <summary>
    /// Holds the loader that managers read their collections through; the scene loaders set it, and
    /// a Resources loader stands in until they do.
    /// </summary>
    public static class AssetLoaderService
    {
        private static ResourcesAssetLoader _assetLoader;

        public static ResourcesAssetLoader AssetLoader
        {
            get
            {
                if (_assetLoader == null)
                {
                    _assetLoader = UnityEngine.ScriptableObject.CreateInstance<ResourcesAssetLoader>();
                }
                return _assetLoader;
            }
            set { _assetLoader = value; }
        }
    }
}
