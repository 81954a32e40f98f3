/*
 * Asset that holds configuration entries as a serialized list and, once Unity deserializes it,
 * also as a name-to-value dictionary used for lookups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameConfigurationCollection : ScriptableObject, ISerializationCallbackReceiver
{
    public List<GameConfigurationEntity> Settings = new List<GameConfigurationEntity>();

    private Dictionary<string, String> SettingsDic = new Dictionary<string, String>();

    public void OnAfterDeserialize()
    {
        foreach (var setting in Settings)
        {
            // Uses indexer assignment, so a repeated name keeps the value of its last entry
            // instead of throwing.
            SettingsDic[setting.name] = setting.value;
        }
    }

    public void OnBeforeSerialize()
    {
        //nothing
    }
    public string GetConfiguration(String key)
    {
		// Unknown keys give null, which GameConfigurationManager replaces with the caller's
		// default.
		return SettingsDic.ContainsKey(key)  == true ? SettingsDic[key] : null;
    }
}

[System.Serializable]
public class GameConfigurationEntity
{
    public String name;
    public String value;
    public int id;
    public String description;
}
