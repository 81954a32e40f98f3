/*
 * Unity helpers that change one coordinate of a transform and keep the rest, find a descendant by
 * name at any depth, and build a slash-separated path of names for a transform.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TransformExtensions
{
    public static void SetPositionX(this Transform transform, float x)
    {
        // position returns a copy of the Vector3, so the copy is changed and written back;
        // assigning transform.position.x directly does not compile.
        Vector3 position = transform.position;
        position.x = x;
        transform.position = position;
    }

    public static void SetPositionY(this Transform transform, float y)
    {
        Vector3 position = transform.position;
        position.y = y;
        transform.position = position;
    }

    public static void SetLocalPositionZ(this Transform transform, float z)
    {
        // Unlike the X and Y setters, Z is changed in local space.
        Vector3 position = transform.localPosition;
        position.z = z;
        transform.localPosition = position;
    }

    public static void SetAnchoredPositionY(this RectTransform transform, float y)
    {
        transform.anchoredPosition = new Vector2(transform.anchoredPosition.x, y);
    }

    /// <summary>The first descendant with the name, searching depth first; null if none.</summary>
    public static Transform FindDeepChild(this Transform parent, string name)
    {
        // Depth first: if child A holds a descendant B named "X" and a later child C is also named
        // "X", B is returned.
        foreach (Transform child in parent)
        {
            if (child.name == name)
                return child;
            Transform found = child.FindDeepChild(name);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>The names from the root down to this transform, joined by '/'.</summary>
    public static string GetHierarchyPath(this Transform transform)
    {
        var names = new List<string>();
        // Each name goes in front, so Canvas above Panel above Button gives "Canvas/Panel/Button".
        for (Transform t = transform; t != null; t = t.parent)
            names.Insert(0, t.name);
        return string.Join("/", names);
    }
}
