using UnityEngine;

/// <summary>
/// data structure for keeping visitor character spawn information.
/// </summary>
public class CharacterKeepData
{
    /// <summary>
    /// Spawn spot, Y rotation and idle cutscene name for a visitor.
    /// </summary>
    public MapLocator Locator;
    public float Rotation;
    public string CutsceneName;

    public CharacterKeepData(MapLocator locator, float rotation, string cutsceneName)
    {
        Locator = locator;
        Rotation = rotation;
        CutsceneName = cutsceneName;
    }
}
