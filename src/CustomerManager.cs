using com.calnero.managers;
using FluxCore;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

/// <summary>
/// Brings customer groups into the café: each group comes in by a spawn locator, takes free seats
/// at one table, gets a dish of an unlocked food at each seat the table has a dish spot for, and
/// leaves together after a while.
/// </summary>
public class CustomerManager : MonoBehaviour
{
    private const int AreaId = 1;

    [SerializeField]
    private float SpawnInterval = 20;

    [SerializeField]
    private float StayDuration = 30;

    [SerializeField]
    private int MaxGroupCount = 2;

    [Inject]
    private CustomerGroupManager customerGroupManager;

    [Inject]
    private SeatingManager seatingManager;

    [Inject]
    private CharacterManager characterManager;

    [Inject]
    private LocatorLoader locatorLoader;

    private int _groupCount;
    private int _customerCount;

    /// <summary>
    /// A group is offered now and then every SpawnInterval seconds.
    /// </summary>
    public void StartWorking()
    {
        StartCoroutine(Work());
    }

    private IEnumerator Work()
    {
        while (true)
        {
            yield return Spawn(false);
            yield return new WaitForSeconds(SpawnInterval);
        }
    }

    /// <summary>
    /// Brings the next group as soon as the customer data is ready and a table has room for it;
    /// ignoreLimit lets it come even when MaxGroupCount groups are in.
    /// </summary>
    public void ForceSpawnCustomerGroup(bool ignoreLimit)
    {
        StartCoroutine(Spawn(ignoreLimit));
    }

    private IEnumerator Spawn(bool ignoreLimit)
    {
        yield return BaseManager<CustomerGroupManager>.WaitForActivation();
        yield return BaseManager<FoodManager>.WaitForActivation();

        if (!ignoreLimit && _groupCount >= MaxGroupCount)
            yield break;

        CustomerGroup group = customerGroupManager.GetNextGroup();
        TableData table = seatingManager.FindTable(AreaId, group.Customers.Count);
        if (table == null)
        {
            Debug.Log("CustomerManager: no table has room for " + group.Customers.Count + " customers.");
            yield break;
        }

        StartCoroutine(Visit(group, table));
    }

    private IEnumerator Visit(CustomerGroup group, TableData table)
    {
        _groupCount++;

        List<MapLocatorGroupComponent> seats = seatingManager.GetFreeSeats(table);
        Transform entrance = GetDoor();
        var customers = new List<CustomerAI>();
        foreach (string prefabName in group.Customers)
        {
            _customerCount++;
            CharacterControl character = characterManager.CreateCharacter("Customer" + _customerCount, prefabName).SetPosition(entrance.position, Vector3.zero);
            CustomerAI customer = character.GetComponent<CustomerAI>();
            customer.GoToSeat(seats[customers.Count]);
            customers.Add(customer);
        }

        yield return new WaitUntil(() => customers.TrueForAll(c => c.IsSeated));

        List<ItemDishLocator> dishes = seatingManager.GetDishLocators(table);
        if (dishes.Count > customers.Count)
            dishes.RemoveRange(customers.Count, dishes.Count - customers.Count);
        if (!HasUnlockedFood())
            dishes.Clear();
        for (int i = 0; i < dishes.Count; i++)
            dishes[i].Reserve(customers[i].GetComponent<CharacterControl>());

        yield return new WaitForSeconds(StayDuration);

        dishes.ForEach(d => d.Relase());
        customers.ForEach(c => c.Leave(GetDoor()));
        _groupCount--;
    }

    private Transform GetDoor()
    {
        return locatorLoader.GetLocatorGroupList(AreaId, LocatorTypeDefinitions.LocatorGroupTypes.AISpawnLocators).GetRandomElement().transform;
    }

    private bool HasUnlockedFood()
    {
        FoodManager foodManager = SingletonComponent<FoodManager>.Instance;
        return foodManager.GetFoods().Exists(f => foodManager.IsUnlocked(f.Id));
    }
}
