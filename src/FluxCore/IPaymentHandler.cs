using System.Collections.Generic;
using Core.Model;

namespace FluxCore
{
    /// <summary>
    /// The game's side of a purchase, used by FluxPaymentManager: it prices and charges in-game
    /// ("#" currency) packages, refunds a failed one, and gives what a paid package holds.
    /// </summary>
    public interface IPaymentHandler
    {
        /// <summary>Extra values logged with the purchase; may be null.</summary>
        Dictionary<string, object> createExtra(Package package);

        void failPayment(Package package = null, PackagePrice price = null);

        PackageInfo fillInGamePackageInfo(Package package);

        bool makeInGamePayment(Package package, PackagePrice price);

        bool settlePayment(Package package);
    }
}
