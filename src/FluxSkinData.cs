using System.Collections.Generic;

/// <summary>
/// The skins flux data, kept under "Skin": unlocked skin indexes and the selected one, by item id
/// as a string.
/// </summary>
public class FluxSkinData : SerializableData
{
    public Dictionary<string, List<int>> unlockInfo = new Dictionary<string, List<int>>();
    public Dictionary<string, int> selectionInfo = new Dictionary<string, int>();
}
