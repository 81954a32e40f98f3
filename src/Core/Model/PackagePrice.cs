namespace Core.Model
{
    /// <summary>
    /// A package's price in one currency: a store currency ("USD") or an in-game one ("#COIN").
    /// The price is what the bank shows; an in-game payment charges the sale price.
    /// </summary>
    public class PackagePrice
    {
        public string currency;
        public double? price;
        public double? salePrice;
    }
}
