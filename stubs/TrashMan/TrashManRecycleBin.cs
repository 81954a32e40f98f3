// Stand-in for the TrashMan object pooling library: the recycle bin of one prefab.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the inactive instances of one prefab for TrashMan. Instances keep the prefab's name.
/// Instances destroyed elsewhere (with their parent, or by a scene change) are skipped.
/// </summary>
[System.Serializable]
public class TrashManRecycleBin
{
    /// <summary>The prefab this bin makes instances of.</summary>
    public GameObject prefab;

    /// <summary>How many inactive instances initialize makes ready.</summary>
    public int instancesToPreallocate = 5;

    private readonly Stack<GameObject> m_Pooled = new Stack<GameObject>();
    private readonly HashSet<GameObject> m_PooledSet = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);

    /// <summary>
    /// Fills the bin up to instancesToPreallocate inactive instances.
    /// </summary>
    public void initialize()
    {
        DropDestroyed();
        while (m_Pooled.Count < instancesToPreallocate)
        {
            GameObject go = NewInstance();
            if (go == null)
            {
                return;
            }
            go.SetActive(false);
            Push(go);
        }
    }

    /// <summary>
    /// Empties the bin, destroying the instances in it when asked to.
    /// </summary>
    public void clearBin(bool shouldDestroyAllManagedObjects)
    {
        while (m_Pooled.Count > 0)
        {
            GameObject go = m_Pooled.Pop();
            if (shouldDestroyAllManagedObjects && go != null)
            {
                TrashMan.UnregisterInstance(go);
                Object.Destroy(go);
            }
        }
        m_PooledSet.Clear();
    }

    /// <summary>
    /// A pooled instance, or a new one when the bin is empty. The caller places and activates it.
    /// </summary>
    internal GameObject spawn()
    {
        while (m_Pooled.Count > 0)
        {
            GameObject go = m_Pooled.Pop();
            m_PooledSet.Remove(go);
            if (go != null)
            {
                return go;
            }
        }
        return NewInstance();
    }

    internal void despawn(GameObject go)
    {
        go.SetActive(false);
        if (!m_PooledSet.Contains(go))
        {
            Push(go);
        }
    }

    private GameObject NewInstance()
    {
        if (prefab == null)
        {
            return null;
        }
        GameObject go = Object.Instantiate(prefab);
        go.name = prefab.name;
        TrashMan.RegisterInstance(go, this);
        return go;
    }

    private void Push(GameObject go)
    {
        m_Pooled.Push(go);
        m_PooledSet.Add(go);
    }

    /// <summary>
    /// Forgets pooled instances that were destroyed elsewhere.
    /// </summary>
    private void DropDestroyed()
    {
        GameObject[] pooled = m_Pooled.ToArray();
        m_Pooled.Clear();
        m_PooledSet.Clear();
        for (int i = pooled.Length - 1; i >= 0; i--)
        {
            if (pooled[i] != null)
            {
                Push(pooled[i]);
            }
        }
    }
}
