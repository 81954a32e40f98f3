/*
 * Adapts booster exchanges to the InventoryManager that Zenject injects. Readiness, processing and
 * rollback are passed to that manager. Validity is decided by the inventory handler registered for
 * the exchange's type, checked against the current stored value for its type and subtype.
 */
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using Zenject;

public class BoosterExchangeHandler : IExchangeHandler
{
    [Inject] private InventoryManager _inventoryManager;

    public ExchangeType Type { get { return ExchangeType.Booster; } }

    public bool IsReady()
    {
        return _inventoryManager.IsReady();
    }

    public bool OnProcessExchange(ExchangeData exchange, int reasonId, int reasonItemId = 0)
    {
        return _inventoryManager.Process(exchange, reasonId, reasonItemId, null);
    }

    public bool OnRollbackExchange(ExchangeData exchange, int reasonId, int reasonItemId = 0)
    {
        return _inventoryManager.Process(exchange, reasonId, reasonItemId, null);
    }

    public ExchangeResult CheckExchangeValidity(ExchangeData exchange, int reasonId, int reasonItemId = 0)
    {
        ExchangeResult result = new ExchangeResult();
        IInventoryHandler handler = _inventoryManager.GetHandler(exchange.Type);
        // The handler gets the current inventory value first, then the exchange and reason ids.
        // Only isValid is set on the returned result; its other fields keep their defaults.
        result.isValid = handler.IsValid(_inventoryManager.GetValue(exchange.Type, exchange.SubType), exchange, reasonId, reasonItemId);
        return result;
    }
}
