using System.Collections.Generic;

/// <summary>
/// The unlocks flux data, kept under "Unlock": unlocked subtypes by UnlockType name.
/// </summary>
public class FluxUnlockData : SerializableData
{
    public Dictionary<string, List<int>> unlocked = new Dictionary<string, List<int>>();
}
