using UnityEngine;

public static class TorrerenGameObjectExtensions
{
    /// <summary>The bounds that enclose every collider of the object and its children.</summary>
    public static Bounds GetMaxBoundsByCollider(GameObject gameObject)
    {
        Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
        if (colliders.Length == 0)
            return new Bounds(gameObject.transform.position, Vector3.zero);
        Bounds bounds = colliders[0].bounds;
        foreach (Collider collider in colliders)
            bounds.Encapsulate(collider.bounds);
        return bounds;
    }
}
