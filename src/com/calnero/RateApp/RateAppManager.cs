using com.calnero.utils;
using UnityEngine;

namespace com.calnero.RateApp
{
    /// <summary>
    /// Asks the player for a store rating after a run of good moments: each traced action counts
    /// up when it went well and starts again when it did not. When one reaches RequiredCount the
    /// store page opens, once for good; the counts are kept in PlayerPrefs.
    /// </summary>
    public class RateAppManager
    {
        private const string CountKeyPrefix = "RateApp.";
        private const string RequestedKey = "RateApp.Requested";
        private const int RequiredCount = 3;

        public void TraceTriggerAction(string action, bool isPositive)
        {
            if (PlayerPrefs.GetInt(RequestedKey, 0) == 1)
            {
                return;
            }

            int count = isPositive ? PlayerPrefs.GetInt(CountKeyPrefix + action, 0) + 1 : 0;
            PlayerPrefs.SetInt(CountKeyPrefix + action, count);
            if (count >= RequiredCount)
            {
                PlayerPrefs.SetInt(RequestedKey, 1);
                StoreHelper.OpenStoreLink();
            }
        }
    }
}
