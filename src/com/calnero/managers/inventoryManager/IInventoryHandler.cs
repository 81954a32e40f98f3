using com.calnero.managers.exchangeManager;

namespace com.calnero.managers.inventoryManager
{
    /// <summary>
    /// The rules of one store for InventoryManager; amount is the stored value before the change.
    /// </summary>
    public interface IInventoryHandler
    {
        ExchangeType Type { get; }

        /// <summary>Whether the exchange may be applied to the amount.</summary>
        bool IsValid(int amount, ExchangeData exchange, int reasonId, int reasonItemId);

        /// <summary>The value to store once the exchange is applied to the amount.</summary>
        int Clamp(int amount, ExchangeData exchange, int reasonId, int reasonItemId);

        /// <summary>Called with the stored value after the change.</summary>
        void OnProcessed(int amount, ExchangeData exchange, int reasonId, int reasonItemId);
    }
}
