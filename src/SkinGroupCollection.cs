/*
 * A ScriptableObject holding each item's list of skins, looked up by item id. If an item has no
 * group, the lookup logs an error and returns a newly built default group of three skins. The
 * default group is not stored, so each miss builds it again.
 */
using System;
using System.Collections.Generic;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using UnityEngine;

[Serializable]
public class SkinGroup
{
    public int itemId;

    public List<SkinInfo> skinList = new List<SkinInfo>();

    public SkinInfo GetSkinInfo(int index)
    {
        // Returns the first skin with a matching index, or null after logging an error.
        SkinInfo info = skinList.Find(skinInfo => skinInfo.index == index);

        if (info == null)
            Debug.LogError("Skin Info not found for item : " + itemId + " , index : " + index);

        return info;
    }
}

public class SkinGroupCollection : ScriptableObject, ISerializationCallbackReceiver
{
    public List<SkinGroup> skinGroups = new List<SkinGroup>();

    public SkinGroup GetSkinGroup(int itemId)
    {
        SkinGroup skinGroup = skinGroups.Find(skinGroup => skinGroup.itemId == itemId);

        if (skinGroup == null)
        {
            Debug.LogError("Skin Group Info not found for item : " + itemId);

            skinGroup = new SkinGroup()
            {
                itemId = itemId,
                skinList = new List<SkinInfo>
                {
                    new SkinInfo()
                    {
                        // Default names are the item id plus a one-based suffix: item 42 gets
                        // "42_1" for index 0, "42_2" for index 1 and "42_3" for index 2.
                        index = 0, name = itemId + "_1", price = new ExchangeData()
                        {
                            Type = ExchangeType.VirtualItem, SubType = (int)ScoreType.Coin, Value = -10
                        }
                    },
                    new SkinInfo()
                    {
                        index = 1, name = itemId + "_2", price = new ExchangeData()
                        {
                            Type = ExchangeType.VirtualItem, SubType = (int)ScoreType.Coin, Value = -10
                        }
                    },
                    new SkinInfo()
                    {
                        index = 2, name = itemId + "_3", price = new ExchangeData()
                        {
                            Type = ExchangeType.VirtualItem, SubType = (int)ScoreType.Coin, Value = -10
                        }
                    },
                }
            };
        }

        return skinGroup;
    }

    /// <summary>
    /// Both serialization callbacks do nothing.
    /// </summary>
    public void OnAfterDeserialize()
    {
    }

    public void OnBeforeSerialize()
    {
    }
}
