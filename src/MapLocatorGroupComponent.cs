/*
 * Groups the MapLocators of one spot, taken from the serialized list or, when that list is empty,
 * from every descendant including inactive ones, and answers which kinds of locator it holds.
 * Reservation calls and IsReserved act only on its ReservableMapLocator entries. GetMoveLocation
 * picks a random locator to move a character to.
 */
using com.calnero.sounds;
using FluxCore;
using PuzzleCafe;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapLocatorGroupComponent : MonoBehaviour
{
    public List<MapLocator> LocatorList = new List<MapLocator>();
    public IItemVisualBase ItemVisual;

    private void Awake()
    {
        if (LocatorList.Count == 0)
        {
            MapLocator[] locatorArray = gameObject.GetComponentsInChildren<MapLocator>(true);
            LocatorList = new List<MapLocator>(locatorArray);
        }
    }

    public void SetVisible(bool visible)
    {
        if (LocatorList == null) return;

        foreach (MapLocator locator in LocatorList)
        {
            if (visible)
            {
                locator.Show();
            }
            else
            {
                locator.Hide();
            }
        }
    }

    public bool IsActive()
    {
        // Uses activeInHierarchy, so a group under an inactive parent counts as inactive.
        return gameObject.activeInHierarchy;
    }

    public void ReserveAll(CharacterControl character) {
        LocatorList.FindAll(l => l is ReservableMapLocator).ForEach(l => (l as ReservableMapLocator).Reserve(character));
    }

    public void RelaseAll(CharacterControl character) {
        LocatorList.FindAll(l => l is ReservableMapLocator).ForEach(l => (l as ReservableMapLocator).Relase(character));
    }
    public bool HasSitLocator() {
        return LocatorList.Any(l => l is ItemSitMapLocator);
    }
    public bool HasStandLocator() {
        return LocatorList.Any(l => l is ItemStandMapLocator);
    }
    public bool HasWalkLocator() {
        return LocatorList.Any(l => l is IdleWalkMapLocator);
    }

    public ItemSitMapLocator GetSitLocator() {
        return LocatorList.Find(l => l is ItemSitMapLocator) as ItemSitMapLocator;
    }

    public ItemPreSitMapLocator GetPreSitLocator() {
        return LocatorList.Find(l=>l is ItemPreSitMapLocator) as ItemPreSitMapLocator;
    }

    public Transform GetMoveLocation() {
        // Kinds are tried in the order sit, stand, walk; when a sit locator exists, the target is
        // a pre-sit locator, not the seat. For example, a group with one sit, two pre-sit and one
        // stand locator returns one of the two pre-sit transforms.
        if (HasSitLocator()) {
            return LocatorList.FindAll(l => l is ItemPreSitMapLocator).GetRandomElement().transform;
        }
        if (HasStandLocator()) {
            return LocatorList.FindAll(l => l is ItemStandMapLocator).GetRandomElement().transform;
        }
        if (HasWalkLocator()) {
            return LocatorList.FindAll(l => l is IdleWalkMapLocator).GetRandomElement().transform;
        }

        // A group with none of these kinds logs its hierarchy path and returns null.
        Debug.LogError("No locator found for: " + transform.GetHierarchyPath());


        return null;
    }

    public bool IsReserved() {
        foreach (var locator in LocatorList) {
            if (locator is ReservableMapLocator && (locator as ReservableMapLocator).IsReserved()) {
                return true;
            }
        }

        return false;
    }
}
