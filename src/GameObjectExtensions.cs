using System.Linq;
using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>Orders the children by local z, so the one with the highest z is drawn last, on top.</summary>
    public static void SortChildren(this GameObject gameObject)
    {
        var children = gameObject.transform.Cast<Transform>().OrderBy(t => t.localPosition.z).ToList();
        for (int i = 0; i < children.Count; i++)
            children[i].SetSiblingIndex(i);
    }
}
