// Stand-in for the SerializableDictionary asset (a Dictionary that Unity can serialize).
using System;
using System.Collections.Generic;

/// <summary>
/// A dictionary that a component can hold as a serialized field. Here it is a plain
/// Dictionary, and it is serialized as one: a view gives its entries, and Instantiate copies them.
/// </summary>
[Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
    public SerializableDictionary()
    {
    }

    public SerializableDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary)
    {
    }
}
