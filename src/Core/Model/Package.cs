using System.Collections.Generic;

namespace Core.Model
{
    /// <summary>
    /// A package of the bank, as the payment manager reads it from its data: what it gives, what it
    /// costs, and how the bank shows it. A store package has a store product id and a price in a
    /// store currency; an in-game package has a price in a "#" currency.
    /// </summary>
    public class Package
    {
        public int? id;
        public string productId;
        /// <summary>starter_pack, pack or coin.</summary>
        public string category;
        public int displayOrder;
        /// <summary>JSON of BankPackageAppData: badges, sprite and title.</summary>
        public string appData;
        public List<PackageItem> items = new List<PackageItem>();
        public List<PackagePrice> prices = new List<PackagePrice>();
    }
}
