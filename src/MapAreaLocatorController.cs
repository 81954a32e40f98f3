/*
 * Builds two lookup tables for an area's locators once, in Awake: one keyed by locator group type
 * and one keyed by locator type. For every enum value it looks up a transform named after that
 * value with FindDeepChild and lists the matching components beneath it. When no transform is
 * found it stores an empty list, so every defined value has an entry. The getters return the
 * stored lists themselves, so a change a caller makes to a returned list changes the index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MapAreaLocatorController : MonoBehaviour
{
    public Dictionary<LocatorTypeDefinitions.LocatorGroupTypes, List<MapLocatorGroupComponent>> mapLocatorGroupDict = new Dictionary<LocatorTypeDefinitions.LocatorGroupTypes, List<MapLocatorGroupComponent>>();
    public Dictionary<LocatorTypeDefinitions.LocatorTypes, List<MapLocator>> mapLocatorDict = new Dictionary<LocatorTypeDefinitions.LocatorTypes, List<MapLocator>>();

    private void Awake()
    {
        IndexLocatorGroups();
        IndexLocators();
    }

    private void IndexLocatorGroups()
    {
        foreach (LocatorTypeDefinitions.LocatorGroupTypes type in Enum.GetValues(typeof(LocatorTypeDefinitions.LocatorGroupTypes)))
        {
            var locatorGroupList = new List<MapLocatorGroupComponent>();

            Transform locatorGroupTransform = gameObject.transform.FindDeepChild(type.ToString());
            if (locatorGroupTransform != null)
            {
                // GetComponentsInChildren without an argument skips inactive objects, so groups
                // that are inactive at Awake are left out.
                locatorGroupList.AddRange(locatorGroupTransform.GetComponentsInChildren<MapLocatorGroupComponent>());
            }

            // Add throws on an existing key, so this relies on running only once per component.
            mapLocatorGroupDict.Add(type, locatorGroupList);
        }
    }

    private void IndexLocators()
    {
        foreach (LocatorTypeDefinitions.LocatorTypes type in Enum.GetValues(typeof(LocatorTypeDefinitions.LocatorTypes)))
        {
            var locatorList = new List<MapLocator>();

            Transform locatorTransform = gameObject.transform.FindDeepChild(type.ToString());
            if (locatorTransform != null)
            {
                locatorList.AddRange(locatorTransform.GetComponentsInChildren<MapLocator>());
            }

            mapLocatorDict.Add(type, locatorList);
        }
    }

    public List<MapLocatorGroupComponent> GetLocatorGroupList(LocatorTypeDefinitions.LocatorGroupTypes type)
    {
        if (mapLocatorGroupDict.ContainsKey(type))
        {
            return mapLocatorGroupDict[type];
        }

        // Only reached for a value outside the enum's defined values; this new list is not stored.
        return new List<MapLocatorGroupComponent>();
    }

    public MapLocator GetLocator(LocatorTypeDefinitions.LocatorTypes type, string name) 
    {
        if (mapLocatorDict.ContainsKey(type))
        {
            foreach (var locator in mapLocatorDict[type])
            {
                // Matches on the GameObject name and returns the first hit in list order.
                if (locator.gameObject.name == name)
                {
                    return locator;
                }
            }
        }

        return null;
    }

    public List<MapLocator> GetLocators(LocatorTypeDefinitions.LocatorTypes type)
    {
        if (mapLocatorDict.ContainsKey(type))
        {
            return mapLocatorDict[type];
        }

        return new List<MapLocator>();
    }
}
