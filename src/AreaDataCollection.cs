using System.Collections.Generic;

/// <summary>
/// The café's areas, in the order they open.
/// </summary>
public class AreaDataCollection
{
    public List<AreaData> areaList = new List<AreaData>();
}
