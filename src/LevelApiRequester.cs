/*
 * Convenience layer over ContentLevelHelper that builds Level records and query filters from
 * string inputs and logs every failure with Unity's Debug.LogError. ContentApiData, at the end, is
 * the type-and-itemId envelope that ContentApiRequester serializes.
 */
using Match3.Internal;
using System;
using System.Collections.Generic;
using System.Linq;

public class LevelApiRequester
{
    readonly ContentLevelHelper _backendApi = new ContentLevelHelper();

    public LevelApiRequester()
    {

    }

    public void Create(string levelNo, string type, string group, string owner, string difficulty, Match3.LevelData data, Action<Level> callback)
    {
        // levelNo must be an integer string, or int.Parse throws. The name is derived from it, so
        // "12" gives "level12", and status is always 1.
        Level level = new Level(int.Parse(levelNo), owner, "level" + levelNo, type, group, 1, difficulty, data);

        _backendApi.Post(level, callback, UnityEngine.Debug.LogError);
    }

    public void Read(string levelNo, string type, string group, string owner, string difficulty, Action<List<Level>> callback)
    {
        // Each non-empty filter adds a name and then a value, matching the pair reading in
        // AddQueryList; for example, giving only type "main" yields ["type", "main"].
        List<string> queryList = new List<string>();

        if (!string.IsNullOrEmpty(levelNo))
        {
            queryList.Add("levelNo");
            queryList.Add(levelNo);
        }
        if (!string.IsNullOrEmpty(owner))
        {
            queryList.Add("owner");
            queryList.Add(owner);
        }
        if (!string.IsNullOrEmpty(type))
        {
            queryList.Add("type");
            queryList.Add(type);
        }
        if (!string.IsNullOrEmpty(group))
        {
            queryList.Add("group");
            queryList.Add(group);
        }
        if (!string.IsNullOrEmpty(difficulty))
        {
            queryList.Add("difficulty");
            queryList.Add(difficulty);
        }

        // With no filters, the array is empty and the whole list is requested.
        _backendApi.Get(callback, UnityEngine.Debug.LogError, queryList.ToArray());
    }

    public void Read(int id, Action<Level> callback)
    {
        _backendApi.Get(id, callback, UnityEngine.Debug.LogError);
    }

    public void Update(int id, Level data, Action<Level> callback)
    {
        _backendApi.Put(id, data, callback, UnityEngine.Debug.LogError);
    }
}

public class ContentApiData<T>
{
    public string type;
    public string itemId;
    public T data;

    public ContentApiData()
    {

    }

    public ContentApiData(string type, string itemId, T data)
    {
        this.type = type;
        this.itemId = itemId;
        this.data = data;
    }
}
