namespace Match3
{
    /// <summary>
    /// Obstacle kinds. The number after a family name is its stage: the hits it still takes, so a
    /// hit turns stage n into stage n - 1 and stage 1 is the last. The walls sit between squares.
    /// </summary>
    public enum ObstacleType
    {
        None,
        WallUp,
        WallDown,
        WallLeft,
        WallRight,
        Biscuit1,
        Biscuit2,
        Biscuit3,
        Box1,
        Box2,
        Box3,
        Box4,
        Box5,
        Chain1,
        Chain2,
        Barrel1,
        Barrel2,
        Barrel3,
        Stone1,
        Stone2,
        Stone3,
        Candle1,
        Candle2,
        Coconut1,
        Coconut2,
        Coconut3,
        IceCube1,
        IceCube2,
        BreadsterDouble1,
        BreadsterDouble2,
        BreadsterSingle,
        Honey1,
        Honey2,
        Honey3,
        Honey4,
        Honey5,
        Honey6,
        IceCream1,
        Jam1
    }
}
