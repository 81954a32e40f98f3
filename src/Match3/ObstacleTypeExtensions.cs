/*
 * Reduces a staged obstacle type to its stage one, so callers can treat every stage of a family
 * alike.
 */
namespace Match3
{
    public static class ObstacleTypeExtensions
    {
        /// <summary>
        /// The first stage of the type's family, e.g. Box1 for Box4; a type without stages is its
        /// own base.
        /// </summary>
        public static ObstacleType GetBaseType(this ObstacleType obstacleType)
        {
            switch (obstacleType)
            {
                case ObstacleType.Biscuit2:
                case ObstacleType.Biscuit3:
                    return ObstacleType.Biscuit1;
                case ObstacleType.Box2:
                case ObstacleType.Box3:
                case ObstacleType.Box4:
                case ObstacleType.Box5:
                    return ObstacleType.Box1;
                // Chain, Candle, IceCube and BreadsterDouble have one later stage each here.
                case ObstacleType.Chain2:
                    return ObstacleType.Chain1;
                case ObstacleType.Barrel2:
                case ObstacleType.Barrel3:
                    return ObstacleType.Barrel1;
                case ObstacleType.Stone2:
                case ObstacleType.Stone3:
                    return ObstacleType.Stone1;
                case ObstacleType.Candle2:
                    return ObstacleType.Candle1;
                case ObstacleType.Coconut2:
                case ObstacleType.Coconut3:
                    return ObstacleType.Coconut1;
                case ObstacleType.IceCube2:
                    return ObstacleType.IceCube1;
                case ObstacleType.BreadsterDouble2:
                    return ObstacleType.BreadsterDouble1;
                // Honey runs to six stages, the longest family here, so Honey6 also gives Honey1.
                case ObstacleType.Honey2:
                case ObstacleType.Honey3:
                case ObstacleType.Honey4:
                case ObstacleType.Honey5:
                case ObstacleType.Honey6:
                    return ObstacleType.Honey1;
                // Every type not listed, stage one included, comes back unchanged; a new later
                // stage that is not added here is therefore its own base.
                default:
                    return obstacleType;
            }
        }
    }
}
