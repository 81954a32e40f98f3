using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Describes class of a user defined character.
/// contains characters properities. 
/// </summary>
[Serializable]
public class CharacterInfo
{
    public string Id;
    public string Name;
    public string TemplateName;
    public int Order;
    public bool IsUnlockable;
    public bool IsCustomer;
    public int Age;
    public string Job;
    public string Zodiac;
    public string Likes;
    public string Dislikes;
    public string Motto;
    public string Description;
}

/// <summary>
/// Handles a data collection of users character definitions.
/// </summary>
public class CharacterInfoCollection : ScriptableObject, ISerializationCallbackReceiver
{
    public List<CharacterInfo> Characters = new List<CharacterInfo>();

    [JsonIgnore]
    public Dictionary<string, CharacterInfo> CharacterDic = new Dictionary<string, CharacterInfo>();

    /// <summary>
    /// Rebuilds the Id lookup after Unity deserializes; a duplicate Id keeps the last entry.
    /// </summary>
    public void OnAfterDeserialize()
    {
        foreach (CharacterInfo info in Characters)
        {
            CharacterDic[info.Id] = info;
        }
    }

    public void OnBeforeSerialize() { }
}
