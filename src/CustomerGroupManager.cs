using com.calnero.managers;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The customers' data: the groups, which come in turn, and the tables of each area.
/// </summary>
public class CustomerGroupManager : BaseManager<CustomerGroupManager>
{
    private const string CustomerGroupCollectionPath = "CustomerGroups";
    private const string SeatItemsCollectionPath = "SeatItems";

    private CustomerGroupCollection _customerGroups;
    private SeatItemsCollection _seatItems;
    private int _nextGroupIndex;

    public override void AddDelegate(ISubscriber subscriber)
    {
    }

    public override void RemoveDelegate(ISubscriber subscriber)
    {
    }

    protected override IEnumerator InitializeManager()
    {
        ReadCollection<CustomerGroupCollection>(CustomerGroupCollectionPath, c => _customerGroups = c);
        ReadCollection<SeatItemsCollection>(SeatItemsCollectionPath, c => _seatItems = c);
        yield return new UnityEngine.WaitWhile(IsWaitingAnyAsset);
        SetManagerReady();
    }

    /// <summary>
    /// The groups come in the collection's order, starting over after the last.
    /// </summary>
    public CustomerGroup GetNextGroup()
    {
        CustomerGroup group = _customerGroups.CustomerGroups[_nextGroupIndex];
        _nextGroupIndex = (_nextGroupIndex + 1) % _customerGroups.CustomerGroups.Count;
        return group;
    }

    public List<TableData> GetTables(int areaId)
    {
        return _seatItems.GetTableDataOf(areaId);
    }
}
