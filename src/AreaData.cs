/*
 * Describes one room by id, name and template name, and loads its room prefab and matching locator
 * prefab from Resources. The prefabs can be loaded one at a time in a blocking call or together in
 * a coroutine, and both paths fill the same cache fields.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AreaData
{
    public int        id;
    public string     name;
    public string     templateName;

    private GameObject _cachedTemplate = null;
    private GameObject _cachedLocator = null;

    /// <summary>
    /// Loads once and caches the result. If the load finds nothing, the cache stays null, so the
    /// next call tries again.
    /// </summary>
    public GameObject GetTemplate()
    {
        if (_cachedTemplate != null)
        {
            return _cachedTemplate;
        }

        _cachedTemplate = Resources.Load<GameObject>("Prefabs/Rooms/" + templateName);

        return _cachedTemplate;
    }

    public GameObject GetLocator()
    {
        if (_cachedLocator != null)
        {
            return _cachedLocator;
        }

        _cachedLocator = Resources.Load<GameObject>("Prefabs/Rooms/Locators/" + templateName + "_Locators");

        return _cachedLocator;
    }

    /// <summary>
    /// Starts both async loads before waiting, so they overlap. It overwrites the caches even if
    /// they are already filled.
    /// </summary>
    public IEnumerator LazyLoadTemplate(Action callback = null)
    {
        var templateRequest = Resources.LoadAsync<GameObject>("Prefabs/Rooms/" + templateName);
        var locatorRequest = Resources.LoadAsync<GameObject>("Prefabs/Rooms/Locators/" + templateName + "_Locators");

        yield return templateRequest;
        yield return locatorRequest;

        _cachedTemplate = templateRequest.asset as GameObject;
        _cachedLocator = locatorRequest.asset as GameObject;

        if (callback != null)
        {
            callback();
        }
    }
}
