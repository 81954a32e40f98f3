using System.Collections.Generic;

/// <summary>
/// The tutorials flux data, kept under "Tutorial": the names of the completed tutorials.
/// </summary>
public class FluxTutorialData : SerializableData
{
    public List<string> completedTutorials = new List<string>();
}
