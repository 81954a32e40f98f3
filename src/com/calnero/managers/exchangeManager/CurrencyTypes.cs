namespace com.calnero.managers.exchangeManager
{
    /// <summary>
    /// Currencies, as exchange types: gems are the score store, where Score/1 is the one in-game
    /// currency, coins.
    /// </summary>
    public enum CurrencyTypes
    {
        GEM = (int)ExchangeType.Score
    }
}
