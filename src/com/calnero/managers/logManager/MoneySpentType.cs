namespace com.calnero.managers.logManager
{
    /// <summary>
    /// What in-game currency was spent on; the reason and analytics action id of the payment.
    /// </summary>
    public enum MoneySpentType
    {
        LIFE = 200500
    }
}
