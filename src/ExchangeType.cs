/// <summary>
/// The store an exchange goes to. The files name the score store (coins, stars, lives) and the
/// booster store under several names; the names of one store share its value, so the bank, the
/// rewards, the lives and the prices all reach the same numbers.
/// </summary>
public enum ExchangeType
{
    Score = 1,
    SCORE = Score,
    /// <summary>In-game currency of the bank packages: coins.</summary>
    CURRENCY = Score,
    /// <summary>Level rewards: coins and stars.</summary>
    EXTERNAL = Score,
    /// <summary>Lives.</summary>
    Dynamic = Score,
    /// <summary>Task prices in stars.</summary>
    BUY = Score,
    /// <summary>Skin prices in coins.</summary>
    VirtualItem = Score,

    Booster = 2,
    BOOSTER = Booster,
    INTERNAL_INVENTORY = Booster,

    /// <summary>Items of the editor's data templates; no store takes them.</summary>
    Item = 3
}
