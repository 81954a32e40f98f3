/*
 * Adapts score exchanges to the injected InventoryManager in the same way as
 * BoosterExchangeHandler. Readiness, processing and rollback are passed to that manager. Validity
 * is decided by the inventory handler for the exchange's type, checked against the current value
 * for its type and subtype.
 */
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using Zenject;

public class ScoreExchangeHandler : IExchangeHandler
{
    [Inject] private InventoryManager _inventoryManager;

    public ExchangeType Type { get { return ExchangeType.SCORE; } }

    public bool IsReady()
    {
        return _inventoryManager.IsReady();
    }

    public ExchangeResult CheckExchangeValidity(ExchangeData exchange, int reasonId, int reasonItemId = 0)
    {
        ExchangeResult result = new ExchangeResult();
        IInventoryHandler handler = _inventoryManager.GetHandler(exchange.Type);
        // Only isValid is set on the returned result.
        result.isValid = handler.IsValid(_inventoryManager.GetValue(exchange.Type, exchange.SubType), exchange, reasonId, reasonItemId);
        return result;
    }

    public bool OnProcessExchange(ExchangeData exchange, int reasonId, int reasonItemId = 0)
    {
        return _inventoryManager.Process(exchange, reasonId, reasonItemId, null);
    }

    public bool OnRollbackExchange(ExchangeData exchange, int reasonId, int reasonItemId = 0)
    {
        return _inventoryManager.Process(exchange, reasonId, reasonItemId, null);
    }
}
