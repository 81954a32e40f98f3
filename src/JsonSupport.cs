using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

/// <summary>
/// JSON reading and writing of data collections and command parameters. Objects that implement
/// ISerializationCallbackReceiver get OnAfterDeserialize after a read, nested ones too, as Unity's
/// loader gives them.
/// </summary>
public static class JsonSupport
{
    private static readonly JsonSerializerSettings ReadSettings = new JsonSerializerSettings { ContractResolver = new CallbackContractResolver() };

    public static T LoadFromString<T>(string json)
    {
        return JsonConvert.DeserializeObject<T>(json, ReadSettings);
    }

    /// <summary>The JSON file at a Resources path, or the default when there is none.</summary>
    public static T LoadFromResources<T>(string path, T defaultValue = default(T))
    {
        var text = Resources.Load<TextAsset>(path);
        return text == null ? defaultValue : LoadFromString<T>(text.text);
    }

    public static string Serialize<T>(T data)
    {
        return JsonConvert.SerializeObject(data);
    }

    /// <summary>
    /// Writes a collection where LoadFromResources("AssetLoader/Collections/" + name) reads it, so
    /// the next load returns what was saved.
    /// </summary>
    public static void Save(string name, object data, bool isPretty = true)
    {
        string path = Path.Combine(Application.dataPath, "Resources", "AssetLoader", "Collections", name + ".json");
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, JsonConvert.SerializeObject(data, isPretty ? Formatting.Indented : Formatting.None));
        Resources.UnloadAsset(Resources.Load<TextAsset>("AssetLoader/Collections/" + name));
    }

    /// <summary>
    /// Calls OnAfterDeserialize on each object once it is read: the nested ones first, the root
    /// last.
    /// </summary>
    private class CallbackContractResolver : DefaultContractResolver
    {
        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            JsonObjectContract contract = base.CreateObjectContract(objectType);
            if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
            {
                contract.OnDeserializedCallbacks.Add((o, context) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
            }
            return contract;
        }
    }
}
