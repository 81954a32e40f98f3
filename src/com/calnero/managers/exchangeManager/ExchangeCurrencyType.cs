using com.calnero.managers.inventoryManager;

namespace com.calnero.managers.exchangeManager
{
    /// <summary>
    /// Subtypes of ExchangeType.CURRENCY: coins, the same subtype as ScoreType.Coin.
    /// </summary>
    public enum ExchangeCurrencyType
    {
        COIN = (int)ScoreType.Coin
    }
}
