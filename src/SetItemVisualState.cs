/*
 * A task command that applies one visual command to a map item. It turns the area and item ids
 * into templates through the data managers, finds the loaded map area and then the item within it,
 * and hands itself and the parameter dictionary to the item's visual controller, returning that
 * promise. Data comes either from command parameters through ProcessCommandData or directly from
 * SetData. A missing area or item gives a rejected promise, and an item with no controller
 * resolves at once.
 */
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine;
using com.calnero.puzzlecafe;
using Zenject;

public class SetItemVisualState : TaskCommand
{
	public enum Params
	{
		ItemId,
		AreaId,
		MapItemVisualState,
		VisualCommandType,
	}

    [Inject]
	AreaDataManager areaDataManager;
    [Inject]
	ItemDataManager itemDataManager;
	[Inject]
	AreaLoader areaLoader;

	public Data data;

	public class Data
	{
		public string itemId;
		public string areaId;
		public MapItemVisualStates visualState;
		public VisualCommandTypes commandType;
		public Dictionary<string, string> parameters;
	}

	/// <summary>
	/// Returns this so it can be chained straight into Execute.
	/// </summary>
	public SetItemVisualState SetData(Data data)
	{
		this.data = data;
		return this;
	}

	public override IPromise Execute()
	{
		// Replaces data only when commandData is set, so data given through SetData is used when
		// commandData is null.
		ProcessCommandData();

		// Ids are kept as strings and parsed here; a non-numeric id throws instead of rejecting
		// the promise.
		var area = areaDataManager.GetAreaById(int.Parse(data.areaId));
		var mapItem = itemDataManager.GetItemById(int.Parse(data.itemId));
		var mapArea = areaLoader.GetMapArea(area.templateName);
        
        if(mapArea == null)
        {
            return Promise.Rejected(new Exception("Cannot found area " + area.templateName));
        }
		var mapItemBase = mapArea.GetMapItem(mapItem.templateName);
		if(mapItemBase == null)
		{
			return Promise.Rejected(new Exception("Cannot found item " + mapItem.templateName));
		}
        
        if(mapItemBase.VisualController)
        {
			return mapItemBase.VisualController.ExecuteVisualCommand(this, data.parameters);
        }
        else
        {
            return Promise.Resolved();
        }
        
	}

	/// <summary>
	/// Two command types count as repair: CompleteRepair and SetRepairIndex.
	/// </summary>
	public static bool IsRepairCommand(VisualCommandTypes command)
	{
		return command == VisualCommandTypes.CompleteRepair || command == VisualCommandTypes.SetRepairIndex;
	}

	public static bool IsSkinCommand(VisualCommandTypes command)
	{
		return command == VisualCommandTypes.SetSkin;
	}

	public static bool IsBaseCommand(VisualCommandTypes command)
	{
		return command == VisualCommandTypes.SetBaseEnable || command == VisualCommandTypes.SetBaseDisable;
	}

	public override void ProcessCommandData()
	{
		if(commandData == null)
		{
			return;
		}

		var data = new Data();

		data.itemId = commandData.GetParam(Params.ItemId.ToString());
		data.areaId = commandData.GetParam(Params.AreaId.ToString());
		data.visualState = (MapItemVisualStates)Enum.Parse(typeof(MapItemVisualStates), commandData.GetParam(Params.MapItemVisualState.ToString()));
		data.commandType = (VisualCommandTypes)Enum.Parse(typeof(VisualCommandTypes), commandData.GetParam(Params.VisualCommandType.ToString()));
		// The whole dictionary is shared by reference, including the ItemId, AreaId and type
		// entries that were already parsed above.
		data.parameters = commandData.paramDict;

		this.data = data;
	}
}
