namespace Match3
{
    /// <summary>
    /// What a touch on the board does in the debug build; only Swap lets swipes swap drops.
    /// </summary>
    public enum DebugActionMode
    {
        Swap,
        Hammer,
        RainbowHammer,
        Plane,
        FireworkH,
        FireworkV,
        Bomb,
        Rainbow,
        RandomDrop,
        Obstacle,
        IceCube,
        Chain,
        Coconut,
        Stone,
        Barrel,
        BreadsterDouble,
        BreadsterSingle,
        Honey,
        Almond,
        Candle,
        IceCream,
        WallLeft,
        WallRight,
        WallBottom,
        WallUp,
        Jam
    }
}
