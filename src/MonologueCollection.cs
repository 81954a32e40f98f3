/*
 * Unity serializes the list; after loading, the dictionary is filled from it by name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Every monologue, looked up by name.
/// </summary>
public class MonologueCollection : ScriptableObject, ISerializationCallbackReceiver
{
    public List<Monologue> Monologues = new List<Monologue>();

    [JsonIgnore]
    public Dictionary<string, Monologue> MonologuesDictionary = new Dictionary<string, Monologue>();

    public void OnAfterDeserialize()
    {
        foreach (Monologue monologue in Monologues)
        {
            // Indexer assignment, so a repeated name keeps the last monologue instead of throwing.
            MonologuesDictionary[monologue.Name] = monologue;
        }
    }

    public void OnBeforeSerialize() { }
}
