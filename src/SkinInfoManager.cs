/*
 * Ties the static skin definitions to the player's saved unlock and selection state.
 * Initialization reads the SkinGroups collection, waits until no asset is still loading, and loads
 * unlock and selection data from the "Skin" flux data. It then marks itself ready. Each unlock or
 * selection change updates the in-memory SkinUnlockInfo and is saved back to the flux data right
 * away. Definition lookups go to the collection; state queries go to SkinUnlockInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.calnero.managers;
using com.calnero.managers.exchangeManager;
using UnityEngine;

[Serializable]
public class SkinInfo
{
    /// <summary>
    /// Matched by SkinGroup.GetSkinInfo, so it need not equal the list position.
    /// </summary>
    public int index;

    public string name;

    public ExchangeData price;
}

public class SkinInfoManager : BaseManager<SkinInfoManager>
{
    private SkinGroupCollection skinGroupCollection;

    private SkinUnlockInfo skinUnlockInfo;

    private string skinGroupInfoPath = "AssetLoader/Collections/SkinGroups";

    private string skinUnlockInfoPath = "SkinUnlockInfo";

    protected override IEnumerator InitializeManager()
    {
        ReadCollection<SkinGroupCollection>("SkinGroups", (collection) => { skinGroupCollection = collection; });

        // The collection arrives in a callback, so the manager must not report ready until loading
        // is done.
        yield return new WaitWhile(IsWaitingAnyAsset);

        LoadFluxData();

        SetManagerReady();
    }
    
    protected override void LoadFluxData()
    {
        // A fresh instance is created first, so missing stored data leaves default state.
        skinUnlockInfo = new SkinUnlockInfo();
        
        var data = FluxCore.SingletonComponent<FluxCore.DataGenerator.DataManager>.Instance.GetFluxData<FluxSkinData>("Skin");

        if (data != null)
        {
            skinUnlockInfo.unlockInfo = SkinUnlockInfo.CreateCopyOfUnlockInfo(data.unlockInfo);
            skinUnlockInfo.selectionInfo = SkinUnlockInfo.CreateCopyOfSelectionInfo(data.selectionInfo);
        }
    }

    protected override void SaveFluxData(bool isImmediate)
    {
        FluxSkinData data = FluxCore.SingletonComponent<FluxCore.DataGenerator.DataManager>.Instance.GetFluxData<FluxSkinData>(
            "Skin");

        if (data != null)
        {
            // In-memory state reaches the flux store only here, through SyncFluxData.
            data.unlockInfo = SkinUnlockInfo.CreateCopyOfUnlockInfo(skinUnlockInfo.unlockInfo);

            data.selectionInfo = SkinUnlockInfo.CreateCopyOfSelectionInfo(skinUnlockInfo.selectionInfo);

            FluxCore.SingletonComponent<FluxCore.DataGenerator.DataManager>.Instance.SyncFluxData("Skin", data, false);
        }
    }

    public void UnlockSkin(int itemId, int skinIndex)
    {
        skinUnlockInfo.UnlockSkin(itemId, skinIndex);

        Save();
    }

    public void SetSkinSelected(int itemId, int skinIndex)
    {
        skinUnlockInfo.SetSkinSelected(itemId, skinIndex);

        Save();
    }

    public int GetSelectedSkin(int itemId)
    {
        return skinUnlockInfo.GetSkinSelected(itemId);
    }

    public SkinGroup GetSkinGroup(int itemId)
    {
        return skinGroupCollection.GetSkinGroup(itemId);
    }

    public SkinInfo GetSkinInfo(int itemId, int index)
    {
        SkinInfo info = null;

        SkinGroup group = skinGroupCollection.GetSkinGroup(itemId);

        // The collection never returns null for a missing group; it substitutes a default one.
        // info can still be null when the index is absent.
        if (group != null)
        {
            info = group.GetSkinInfo(index);
        }

        return info;
    }

    public bool IsSkinUnlocked(int itemId, int skinIndex)
    {
        return skinUnlockInfo.IsSkinUnlocked(itemId, skinIndex);
    }

    public bool IsItemSkinned(int itemId)
    {
        return skinUnlockInfo.IsItemSkinned(itemId);
    }

    public List<int> GetSkinUnlockedItemList()
    {
        List<int> itemlist = new List<int>();

        // Keys are item ids stored as strings; Int32.Parse throws on a non-numeric key.
        foreach (var item in skinUnlockInfo.unlockInfo)
        {
            itemlist.Add(Int32.Parse(item.Key));
        }

        return itemlist;
    }

    public bool IsFirstSkinUnlocked()
    {
        // True once any item has an unlock entry.
        return skinUnlockInfo.unlockInfo.Count > 0;
    }

    /// <summary>
    /// Subscribers are not supported; both delegate methods throw.
    /// </summary>
    public override void AddDelegate(ISubscriber subscriber)
    {
        throw new System.NotImplementedException();
    }

    public override void RemoveDelegate(ISubscriber subscriber)
    {
        throw new System.NotImplementedException();
    }
}
