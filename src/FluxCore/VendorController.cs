using System;
using UnityEngine;

namespace FluxCore
{
    /// <summary>
    /// Connects the player to a vendor account (Facebook, Huawei...). The vendors' sign-in always
    /// refuses here, so the player stays signed out; the refusal is logged and onDone runs so the
    /// game goes on.
    /// </summary>
    public static class VendorController
    {
        /// <summary>No sign-in screen is shown either way, so isSilent changes nothing here.</summary>
        public static void StartVendorConnection(VendorType vendorType, bool isSilent, Action onDone)
        {
            Debug.Log("Vendor connection refused: " + vendorType + " sign-in stays signed out.");
            if (onDone != null)
            {
                onDone();
            }
        }
    }
}
