using System.Collections.Generic;

public static class ListExtensions
{
    /// <summary>A random element; the list must not be empty.</summary>
    public static T GetRandomElement<T>(this List<T> list)
    {
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>Removes the element at index and returns it.</summary>
    public static T PopAt<T>(this List<T> list, int index)
    {
        T item = list[index];
        list.RemoveAt(index);
        return item;
    }
}
