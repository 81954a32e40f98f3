using com.calnero.puzzlecafe;
using System.Collections.Generic;
using Zenject;

/// <summary>
/// Finds where customers sit: the free seats of the chairs at a table and the table's dish spots.
/// </summary>
public class SeatingManager
{
    [Inject]
    private CustomerGroupManager customerGroupManager;

    [Inject]
    private AreaLoader areaLoader;

    [Inject]
    private ItemDataManager itemDataManager;

    /// <summary>
    /// The first table of the area with at least that many free seats, or null.
    /// </summary>
    public TableData FindTable(int areaId, int seatCount)
    {
        return customerGroupManager.GetTables(areaId).Find(t => GetFreeSeats(t).Count >= seatCount);
    }

    /// <summary>
    /// The sit locator groups of the table's chairs that are shown and not reserved, in chair
    /// order.
    /// </summary>
    public List<MapLocatorGroupComponent> GetFreeSeats(TableData table)
    {
        var seats = new List<MapLocatorGroupComponent>();
        foreach (int chairId in table.ChairItemIds)
        {
            var chair = areaLoader.GetItem(itemDataManager.GetItemById(chairId));
            seats.AddRange(chair.VisualController.GetActiveLocatorGroups().FindAll(g => g.HasSitLocator() && !g.IsReserved()));
        }
        return seats;
    }

    public List<ItemDishLocator> GetDishLocators(TableData table)
    {
        var tableItem = areaLoader.GetItem(itemDataManager.GetItemById(table.TableItemId));
        return new List<ItemDishLocator>(tableItem.GetComponentsInChildren<ItemDishLocator>());
    }
}
