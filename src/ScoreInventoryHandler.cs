/*
 * Inventory rule set for score exchanges. It refuses changes that would drive a count below zero,
 * caps stars at five and maps score subtypes to their own diff types. The extension lets callers
 * look up a score value by ScoreType.
 */
using UnityEngine;
using Zenject;
using com.calnero.managers.inventoryManager;
using com.calnero.managers.exchangeManager;

internal class ScoreInventoryHandler : IInventoryHandler
{
    public ExchangeType Type { get { return ExchangeType.Score; } }

    public bool IsValid(int amount, ExchangeData exchange, int reasonId, int reasonItemId)
    {
        // For example, a count of 1 with a change of -2 gives -1, so the exchange is refused.
        if (amount + exchange.Value < 0)
            return false;
        return true;
    }

    public int Clamp(int amount, ExchangeData exchange, int reasonId, int reasonItemId)
    {
        int result = 0;
        switch ((ScoreType)exchange.SubType)
        {
            case ScoreType.Star:
                // Stars stay within 0 to 5, so 4 plus 3 stores 5; other subtypes are added without
                // bounds.
                result = Mathf.Clamp(amount + exchange.Value, 0, 5);
                break;
            default:
                result = amount + exchange.Value;
                break;
        }
        return result;
    }

    public int GetDiffType(int subType)
    {
        // Matches raw subtype numbers rather than ScoreType members: 1, 2 and 3 get dedicated diff
        // types, and anything else, including 0, falls to the ordinary one.
        switch (subType)
        {
            case 1: return (int)ExchangeDiffType.StarInventory;
            case 2: return (int)ExchangeDiffType.LifeInventory;
            case 3: return (int)ExchangeDiffType.MoveInventory;
            default: return (int)ExchangeDiffType.OrdinaryInventory;
        }
    }
    public void OnProcessed(int amount, ExchangeData exchange, int reasonId, int reasonItemId)
    {
        Debug.Log("OnProcessed Score : subType : " + exchange.SubType + " value : " + amount);
    }

}

public static class InventoryManagerScoreExtension
{
    public static int GetValue(this InventoryManager inventoryManager, ExchangeType type, ScoreType subType)
    {
        return inventoryManager.GetValue(type, (int)subType);
    }

}
