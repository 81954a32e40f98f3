/*
 * A task command that parses its string parameters and then either registers a character as a
 * visitor at a map locator with a Y rotation, or removes that visitor. In Sit mode, the locator is
 * the sit locator of the first active locator group on an item looked up by id. In Stand mode, the
 * TargetLocator parameter is JSON for a LocatorData that is found in the scene. Execute reparses
 * the data each time and always returns an already resolved promise.
 */
using UnityEngine;
using RSG;
using System;
using com.calnero.puzzlecafe;
using Zenject;

public class CharacterKeepAfterCutscene : TaskCommand
{
    /// <summary>
    /// Each name is used through ToString as a key into the command's parameter dictionary.
    /// </summary>
    public enum Params
    {
        CharacterName,
        CutsceneName,
        Keep,
        KeepType,
        ItemId,
        TargetLocator,
        RotationY
    }

    public enum KeepType
    {
        Sit = 0,
        Stand
    }

	string characterName;
    bool keep;
    KeepType keepType;

    int itemId;
    MapLocator targetLocator;
    /// <summary>
    /// Read from RotationY only when keep is true; otherwise it keeps its earlier value.
    /// </summary>
    public float rotation;

    /// <summary>
    /// Optional: if the parameter is absent, any earlier value is kept and passed on to AddVisitor.
    /// </summary>
    public string cutsceneName;

    [Inject]
    AreaLoader areaLoader;
    [Inject]
    ItemDataManager itemDataManager;
    [Inject]
    LocatorLoader locatorLoader;
    [Inject]
    CharacterManager characterManager;

	public override void ProcessCommandData()
	{
        // With no command data the fields keep their current values, and Execute acts on them as
        // they are.
        if (commandData == null)
            return;

		characterName = commandData.GetParam(Params.CharacterName.ToString());
        
        if (commandData.HasParam(Params.CutsceneName.ToString()))
        {
            cutsceneName = commandData.GetParam(Params.CutsceneName.ToString());
        }
        // KeepType is parsed even when keep is false, so both keys must be present; GetParam on a
        // missing key throws from the dictionary indexer.
        keep = bool.Parse(commandData.GetParam(Params.Keep.ToString()));
        keepType = (KeepType) Enum.Parse(typeof(KeepType), commandData.GetParam(Params.KeepType.ToString()));

        if (keep)
        {
            if(keepType == KeepType.Sit)
            {
                itemId = int.Parse(commandData.GetParam(Params.ItemId.ToString()));
                var itemData = itemDataManager.GetItemById(itemId);
				var item = areaLoader.GetItem(itemData);
				var mapLocatorGroups = item.VisualController.GetActiveLocatorGroups();
                
                // With no active locator group, only an error is logged; targetLocator keeps its
                // previous value and rotation is still parsed.
                if(mapLocatorGroups.Count > 0)
                {
                    targetLocator = mapLocatorGroups[0].GetSitLocator();
                }
                else
                {
                    Debug.LogError(characterName + " has sit keep on itemId:" + itemId + ". But item is unavailable.");
                }
            } 
            else
            {
                // The parameter holds JSON text that is deserialized into LocatorData, not a plain
                // locator name.
                string targetLocatorName = commandData.GetParam(Params.TargetLocator.ToString());
				LocatorData locData = JsonSupport.LoadFromString<LocatorData>(targetLocatorName);
                
                GameObject locGo = locatorLoader.GetLocator(locData)?.gameObject;
                
                if (locGo == null)
                {
                    Debug.LogError("CharacterKeepAfterCutscene cutscene command , targetLocator :" + targetLocatorName + " not found on the scene");
                    // Returning here also skips the rotation parse below.
                    return;
                }

                targetLocator = locGo.GetComponent<MapLocator>();
            }

            rotation = float.Parse(commandData.GetParam(Params.RotationY.ToString()));
        }

	}

    public override IPromise Execute()
    {
        // Parsing runs on every execution, so changes to commandData take effect the next time
        // Execute runs.
        ProcessCommandData();

        if (keep)
        {
            characterManager.AddVisitor(characterName, targetLocator, rotation, cutsceneName);
		} 
		else
		{
            characterManager.RemoveVisitor(characterName);
		}

        return Promise.Resolved();
    }
}
