// Stand-in for the TrashMan object pooling library: spawning and despawning through recycle bins.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Headless;

/// <summary>
/// Pools GameObjects per prefab. spawn takes an instance from the prefab's recycle bin (making a
/// bin on first use and a new instance when the bin is empty), places it and activates it;
/// despawn deactivates an instance and puts it back in its bin, and destroys objects that no bin
/// made. The bins are dropped when the engine resets.
/// </summary>
public static class TrashMan
{
    private static readonly Dictionary<int, TrashManRecycleBin> s_BinsByPrefab = new Dictionary<int, TrashManRecycleBin>();
    private static readonly Dictionary<string, TrashManRecycleBin> s_BinsByName = new Dictionary<string, TrashManRecycleBin>();
    private static readonly Dictionary<int, TrashManRecycleBin> s_BinsByInstance = new Dictionary<int, TrashManRecycleBin>();

    static TrashMan()
    {
        Engine.Resetting += Clear;
    }

    /// <summary>
    /// An instance of the prefab at the given position and rotation, active.
    /// </summary>
    public static GameObject spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        if (prefab == null)
        {
            return null;
        }
        TrashManRecycleBin bin;
        if (!s_BinsByPrefab.TryGetValue(prefab.GetInstanceID(), out bin))
        {
            bin = new TrashManRecycleBin { prefab = prefab, instancesToPreallocate = 0 };
            manageRecycleBin(bin);
        }
        GameObject go = bin.spawn();
        go.transform.position = position;
        go.transform.rotation = rotation;
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Deactivates the object and returns it to its bin; an object no bin made is destroyed.
    /// Null is ignored.
    /// </summary>
    public static void despawn(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        TrashManRecycleBin bin;
        if (s_BinsByInstance.TryGetValue(go.GetInstanceID(), out bin))
        {
            bin.despawn(go);
        }
        else
        {
            Object.Destroy(go);
        }
    }

    /// <summary>
    /// The bin of the prefab with this name, or null.
    /// </summary>
    public static TrashManRecycleBin recycleBinForGameObjectName(string gameObjectName)
    {
        TrashManRecycleBin bin;
        return gameObjectName != null && s_BinsByName.TryGetValue(gameObjectName, out bin) ? bin : null;
    }

    /// <summary>
    /// The bin of this prefab (or of the prefab this instance came from), or null.
    /// </summary>
    public static TrashManRecycleBin recycleBinForGameObject(GameObject go)
    {
        if (go == null)
        {
            return null;
        }
        TrashManRecycleBin bin;
        if (s_BinsByPrefab.TryGetValue(go.GetInstanceID(), out bin) || s_BinsByInstance.TryGetValue(go.GetInstanceID(), out bin))
        {
            return bin;
        }
        return null;
    }

    /// <summary>
    /// Takes charge of a bin and preallocates its instances. A second bin for the same prefab is
    /// refused with an error.
    /// </summary>
    public static void manageRecycleBin(TrashManRecycleBin recycleBin)
    {
        if (recycleBin == null || recycleBin.prefab == null)
        {
            return;
        }
        int prefabId = recycleBin.prefab.GetInstanceID();
        if (s_BinsByPrefab.ContainsKey(prefabId))
        {
            Debug.LogError("Cannot manage the recycle bin because there is already a GameObject with the name (" + recycleBin.prefab.name + ") being managed");
            return;
        }
        s_BinsByPrefab[prefabId] = recycleBin;
        s_BinsByName[recycleBin.prefab.name] = recycleBin;
        recycleBin.initialize();
    }

    /// <summary>Called by a bin for each instance it makes.</summary>
    internal static void RegisterInstance(GameObject go, TrashManRecycleBin bin)
    {
        s_BinsByInstance[go.GetInstanceID()] = bin;
    }

    /// <summary>Called by a bin for each instance it destroys.</summary>
    internal static void UnregisterInstance(GameObject go)
    {
        s_BinsByInstance.Remove(go.GetInstanceID());
    }

    private static void Clear()
    {
        s_BinsByPrefab.Clear();
        s_BinsByName.Clear();
        s_BinsByInstance.Clear();
    }
}
