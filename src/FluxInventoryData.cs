using System.Collections.Generic;

/// <summary>
/// The player's inventory flux data, kept under "Inventory": scores by their type number as a
/// string, coins under "1", and boosters by their BoosterType number as a string.
/// </summary>
public class FluxInventoryData : SerializableData
{
    public Dictionary<string, int> Score = new Dictionary<string, int>();
    public Dictionary<string, int> Booster = new Dictionary<string, int>();
}
