/*
 * Formats arrays and dictionaries as brace-wrapped, comma-separated text, returning "null" for a
 * null argument; an int array 1, 2 gives "{1, 2}" and a dictionary gives "{key:value, ...}".
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class DebugUtils
{
    public static string ToString(Array array)
    {
        if (array == null)
        {
            return "null";
        }

        return "{" + string.Join(", ", array.Cast<object>().Select(o => o.ToString()).ToArray()) + "}";
    }

    public static string ToString<TKey, TValue>(Dictionary<TKey, TValue> dict)
    {
        if (dict == null)
        {
            return "null";
        }

        return "{" + string.Join(", ", dict.Select(kvp => kvp.Key.ToString() + ":" + kvp.Value.ToString()).ToArray()) + "}";
    }
}
