namespace com.calnero.managers.inventoryManager
{
    /// <summary>
    /// Categories of inventory changes, as the inventory handlers report them.
    /// </summary>
    public enum ExchangeDiffType
    {
        OrdinaryInventory,
        StarInventory,
        LifeInventory,
        MoveInventory,
        BoosterInventory
    }
}
