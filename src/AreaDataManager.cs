using System.Collections.Generic;

/// <summary>
/// The areas of the café (collection "Areas"), read when the manager is made; lookups return the
/// first match or null.
/// </summary>
public class AreaDataManager
{
    public AreaDataCollection areaDataCollection;

    private string path = "Areas";

    public AreaDataManager()
    {
        areaDataCollection = JsonSupport.LoadFromResources<AreaDataCollection>("AssetLoader/Collections/" + path);
    }

    public AreaData GetAreaById(int id)
    {
        return areaDataCollection.areaList.Find(a => a.id == id);
    }

    public AreaData GetAreaByTemplateName(string templateName)
    {
        return areaDataCollection.areaList.Find(a => a.templateName == templateName);
    }

    public List<AreaData> GetAreaList()
    {
        return areaDataCollection.areaList;
    }
}
