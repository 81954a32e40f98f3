// Stand-in for the app store's in-app purchases (Google Play Billing and the App Store, which the
// real game reaches through Unity IAP). There is no store here: every purchase is answered unpaid,
// as a failed payment (not a cancel by the player). Only a test's own call (SetPaying) makes the
// store pay; a new engine run (Engine.Reset) makes it answer unpaid again.
using System;
using UnityEngine;
using UnityEngine.Headless;

namespace Store
{
    /// <summary>
    /// The store: buys a product by its id and answers whether it was paid.
    /// </summary>
    public static class AppStore
    {
        private static bool s_Paying;

        static AppStore()
        {
            Engine.Resetting += () => s_Paying = false;
        }

        /// <summary>For tests only: makes the store pay (true) or answer unpaid (false).</summary>
        public static void SetPaying(bool paying)
        {
            s_Paying = paying;
        }

        /// <summary>Buys the product; onPaid gets true if it was paid.</summary>
        public static void Purchase(string productId, Action<bool> onPaid)
        {
            Debug.Log("Store purchase of " + productId + (s_Paying ? ": paid" : ": not paid"));
            onPaid(s_Paying);
        }
    }
}
