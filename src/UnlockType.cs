/// <summary>
/// Kinds of things the player unlocks; the subtype says which one (a BoosterType number ...).
/// </summary>
public enum UnlockType
{
    Booster = 1
}
