/*
 * Inventory rule set for booster exchanges. It rejects a change that would push a count below
 * zero, caps the three named booster kinds at maxCount and reports every booster under one diff
 * type. The InventoryManager extension lets callers pass a BoosterType directly instead of its int
 * subtype.
 */
using UnityEngine;
using com.calnero.managers.inventoryManager;
using com.calnero.managers.exchangeManager; using Match3;

internal class BoosterInventoryHandler : IInventoryHandler
{
    #region IInventoryHandler

    public ExchangeType Type { get { return ExchangeType.Booster; } }
    /// <summary>
    /// Upper bound that Clamp applies to the named booster kinds.
    /// </summary>
    int maxCount = 99;

    public bool IsValid(int amount, ExchangeData exchange, int reasonId, int reasonItemId)
    {
        // amount is the current count and exchange.Value is the signed change; for example, 2 and
        // -3 give -1, so the exchange is refused.
        if (amount + exchange.Value < 0)
            return false;
        return true;
    }

    public int Clamp(int amount, ExchangeData exchange, int reasonId, int reasonItemId)
    {
        int result = 0;
        // Each named booster is clamped to the range 0 to maxCount, so 98 plus 5 stores 99; any
        // other subtype adds the change with no limit.
        switch ((BoosterType)exchange.SubType)
        {
            case BoosterType.BombAndFirework:
                result = Mathf.Clamp(amount + exchange.Value, 0, maxCount);
                break;
            case BoosterType.DoublePlanes:
                result = Mathf.Clamp(amount + exchange.Value, 0, maxCount);
                break;
            case BoosterType.Rainbow:
                result = Mathf.Clamp(amount + exchange.Value, 0, maxCount);
                break;
            default:
                result = amount + exchange.Value;
                break;
        }
        return result;
    }

    /// <summary>
    /// subType is ignored because all boosters share one diff type.
    /// </summary>
    public int GetDiffType(int subType)
    {
        return (int)ExchangeDiffType.BoosterInventory;
    }

    public void OnProcessed(int amount, ExchangeData exchange, int reasonId, int reasonItemId)
    {
        Debug.Log("OnProcessed Booster : subType : " + exchange.SubType + " value : " + amount);
    }

    #endregion IInventoryHandler
}

public static class InventoryManagerBoosterExtension
{
    public static int GetValue(this InventoryManager im, ExchangeType type, BoosterType subType)
    {
        return im.GetValue(type, (int)subType);
    }
}
