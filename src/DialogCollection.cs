/*
 * Holds the dialogs list and an id lookup cache built from it, trimming ids both when storing and
 * when looking up.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class DialogCollection : ScriptableObject, ISerializationCallbackReceiver
{

    public List<Dialog> Dialogs = new List<Dialog>();

    [JsonIgnore]
    private Dictionary<string, Dialog> CacheDictionary = new Dictionary<string, Dialog>();

    public DialogCollection() { }
    public DialogCollection(List<Dialog> list)
    {
        Dialogs = list;
        OnAfterDeserialize();
    }

    public Dialog GetDialogById(string id)
    {
        id = id.Trim();
        // The dictionary indexer throws KeyNotFoundException for an unknown id.
        return CacheDictionary[id.Trim()];
    }


    #region deserialization

    public void OnBeforeSerialize()
    {
    }

    public void OnAfterDeserialize()
    {
        foreach (var dialog in Dialogs)
        {
            // A later dialog with the same trimmed id replaces an earlier one.
            CacheDictionary[dialog.id.Trim()] = dialog;
        }
    }
    #endregion
}
