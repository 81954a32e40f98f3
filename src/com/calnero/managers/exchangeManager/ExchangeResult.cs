namespace com.calnero.managers.exchangeManager
{
    /// <summary>
    /// Whether an exchange can be applied now; not valid unless its handler says so.
    /// </summary>
    public class ExchangeResult
    {
        public bool isValid;
    }
}
