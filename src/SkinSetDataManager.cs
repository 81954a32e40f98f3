/*
 * Defines a skin set, which has an id, an area and the ids of its member items, and loads the
 * collection of all sets from resources when Init is called. skinSetCollection stays null until
 * Init runs.
 */
using System.Collections.Generic;
using FluxCore.Interfaces;
using FluxCore.Util;
using UnityEngine;
using Zenject;

[System.Serializable]
public class SkinSetData
{
    public int         id;
    public string      name;
    public string      templateName;
    public int         areaId;
    public List<int>   itemIdList = new List<int>();

    public bool HasItem(int itemId)
    {
        // Linear search over the member ids.
        return itemIdList.Contains(itemId);
    }
}

public class SkinSetDataManager
{
    public SkinSetCollection skinSetCollection;
    
    private string path = "Skins";

    //------------------------------------------------------------------------------------------------------------------

    public void Init()
    {
        LoadSkinSetCollection();
    }

    //------------------------------------------------------------------------------------------------------------------
    
    private void LoadSkinSetCollection()
    {
        // The full resource path is "AssetLoader/Collections/Skins".
        skinSetCollection = JsonSupport.LoadFromResources<SkinSetCollection>("AssetLoader/Collections/" + path, null);
    }

    //------------------------------------------------------------------------------------------------------------------
    
    public void Save()
    {
    }
}
