using System.Collections.Generic;
using FluxCore.Social;

namespace FluxCore
{
    /// <summary>
    /// The social accounts of the vendors the player can sign in with, one each.
    /// </summary>
    public class SocialApiManager : SingletonComponent<SocialApiManager>
    {
        private readonly Dictionary<VendorType, SocialApi> _socialApis = new Dictionary<VendorType, SocialApi>
        {
            { VendorType.FACEBOOK, new SocialApi(VendorType.FACEBOOK) },
            { VendorType.VendorHuawei, new SocialApi(VendorType.VendorHuawei) }
        };

        /// <summary>The vendor's account, or null for a vendor without one (VendorNone).</summary>
        public SocialApi getSocialApi(VendorType vendorType)
        {
            SocialApi socialApi;
            return _socialApis.TryGetValue(vendorType, out socialApi) ? socialApi : null;
        }
    }
}
