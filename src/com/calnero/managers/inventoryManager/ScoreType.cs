namespace com.calnero.managers.inventoryManager
{
    /// <summary>
    /// Subtypes of the score store. Coins are 1 under every name the files use (Score/1 is coins in
    /// the bank, the level rewards, the prices and the save); stars are 2, so the star cap never
    /// reaches coins; lives are 3, as the bank's life packages give them.
    /// </summary>
    public enum ScoreType
    {
        Coin = 1,
        Coins = Coin,
        COIN = Coin,
        /// <summary>The out-of-moves offer checks its coin price against this.</summary>
        Jewel = Coin,
        Star = 2,
        STAR = Star,
        Life = 3,
        Key = 4
    }
}
