namespace Match3
{
    /// <summary>
    /// The boosters. The numbers are their booster inventory and unlock subtypes; the names go into
    /// configuration and localization keys.
    /// </summary>
    public enum BoosterType
    {
        None = 0,
        Hammer = 1,
        Rainbow = 2,
        RainbowHammer = 3,
        BombAndFirework = 4,
        DoublePlanes = 5
    }
}
