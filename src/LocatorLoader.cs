/*
 * Keeps one instantiated locator controller per area, keyed by the area's template name.
 * LoadLocators clones the area's locator prefab, names the clone and stores its
 * MapAreaLocatorController. The lookups resolve an area id through the injected AreaDataManager,
 * find the stored controller and pass the query to it. For an area that was never loaded, the list
 * lookups return new empty lists and the single lookups return null.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class LocatorLoader
{
	public const string postFix = "_Locators";

	[Inject]
	private AreaDataManager areaDataManager;

	private Dictionary<string, MapAreaLocatorController> mapLocatorGroupDict = new Dictionary<string, MapAreaLocatorController>();

	public void Init()
	{
	}

	public void LoadLocators(AreaData area)
	{
		// For example, templateName "Kitchen" gives an object named "Kitchen_Locators".
		string locatorName = area.templateName + postFix;
		GameObject locator = area.GetLocator();
		if (locator == null)
		{
			Debug.LogWarning("Locator not found for area : " + area.templateName);
			return;
		}
		GameObject locatorObject = Object.Instantiate(locator);
		locatorObject.name = locatorName;
		// The indexer overwrites, so loading the same area again replaces the stored controller,
		// and the earlier clone stays in the scene untracked.
		mapLocatorGroupDict[area.templateName] = locatorObject.GetComponent<MapAreaLocatorController>();
	}

	public MapAreaLocatorController GetLocatorGroup(AreaData area)
	{
		if (mapLocatorGroupDict != null && mapLocatorGroupDict.ContainsKey(area.templateName))
		{
			return mapLocatorGroupDict[area.templateName];
		}
		return null;
	}

	public List<MapLocatorGroupComponent> GetLocatorGroupList(int areaId, LocatorTypeDefinitions.LocatorGroupTypes type)
	{
		// Needs areaDataManager to be injected before this is called.
		AreaData area = areaDataManager.GetAreaById(areaId);
		MapAreaLocatorController locatorGroup = GetLocatorGroup(area);
		if (locatorGroup != null)
		{
			return locatorGroup.GetLocatorGroupList(type);
		}
		return new List<MapLocatorGroupComponent>();
	}

	public MapLocator GetLocator(LocatorData locatorData)
	{
		AreaData area = areaDataManager.GetAreaById(locatorData.areaId);
		MapAreaLocatorController locatorGroup = GetLocatorGroup(area);
		if (locatorGroup != null)
		{
			return locatorGroup.GetLocator(locatorData.locatorType, locatorData.name);
		}
		return null;
	}

	public List<MapLocator> GetLocators(int areaId, LocatorTypeDefinitions.LocatorTypes type)
	{
		AreaData area = areaDataManager.GetAreaById(areaId);
		MapAreaLocatorController locatorGroup = GetLocatorGroup(area);
		if (locatorGroup != null)
		{
			return locatorGroup.GetLocators(type);
		}
		return new List<MapLocator>();
	}
}
