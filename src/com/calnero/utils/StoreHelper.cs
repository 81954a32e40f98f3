using UnityEngine;

namespace com.calnero.utils
{
    public static class StoreHelper
    {
        /// <summary>Opens the game's page in the platform's store.</summary>
        public static void OpenStoreLink()
        {
            Application.OpenURL("market://details?id=" + Application.identifier);
        }
    }
}
