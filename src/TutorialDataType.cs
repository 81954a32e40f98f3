/// <summary>
/// The tutorials whose completion is kept: booster tutorials in the puzzle, booster claims on the
/// map and booster-use hints before a level.
/// </summary>
public enum TutorialDataType
{
    None,
    HammerTutorial,
    RainbowHammerTutorial,
    BoosterHammerClaim,
    BoosterRainbowClaim,
    BoosterRainbowHammerClaim,
    BoosterBombFireworkClaim,
    BoosterDoublePlaneClaim,
    BoosterRainbowUse,
    BoosterBombFireworkUse,
    BoosterDoublePlaneUse
}
