using System.Globalization;

namespace Core.Model
{
    /// <summary>
    /// A package's price as the bank shows it.
    /// </summary>
    public class PackageInfo
    {
        public bool availableToPurchase;
        public string isoCurrencyCode;
        public decimal localizedPrice;

        /// <summary>
        /// An in-game ("#") price is the bare amount, e.g. "2500"; a store price is followed by its
        /// currency, e.g. "4.99 USD".
        /// </summary>
        public string localizedPriceString
        {
            get
            {
                string amount = localizedPrice.ToString(CultureInfo.InvariantCulture);
                if (string.IsNullOrEmpty(isoCurrencyCode) || isoCurrencyCode.Contains("#"))
                {
                    return amount;
                }
                return amount + " " + isoCurrencyCode;
            }
        }
    }
}
