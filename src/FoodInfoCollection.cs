/*
 * Asset that lists foods. After Unity deserializes it, FoodDic is filled from the list, keyed by
 * Id; if an Id appears twice, the later entry is kept.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class FoodInfoCollection : ScriptableObject, ISerializationCallbackReceiver
{
    public List<FoodInfo> Foods = new List<FoodInfo>();
    [JsonIgnore] public Dictionary<string, FoodInfo> FoodDic = new Dictionary<string, FoodInfo>();
    #region ISerializationCallbackReceiver Impl
    public void OnAfterDeserialize()
    {
        foreach(var food in Foods)
        {
            FoodDic[food.Id] = food;
        }
    }

    public void OnBeforeSerialize()
    {

    }
    #endregion
}
