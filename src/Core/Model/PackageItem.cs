namespace Core.Model
{
    /// <summary>
    /// One thing a package gives: a score (coin, life) or a booster (its type number as the code).
    /// </summary>
    public class PackageItem
    {
        public string assetType;
        public string assetCode;
        public double? amount;
    }
}
