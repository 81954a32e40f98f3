namespace com.calnero.managers.exchangeManager
{
    /// <summary>
    /// Applies the exchanges of one type for ExchangeManager. Rollback gets the inverse of what was
    /// applied.
    /// </summary>
    public interface IExchangeHandler
    {
        ExchangeType Type { get; }

        bool IsReady();

        ExchangeResult CheckExchangeValidity(ExchangeData exchange, int reasonId, int reasonItemId = 0);

        bool OnProcessExchange(ExchangeData exchange, int reasonId, int reasonItemId = 0);

        bool OnRollbackExchange(ExchangeData exchange, int reasonId, int reasonItemId = 0);
    }
}
