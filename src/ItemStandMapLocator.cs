/// <summary>
/// Locator type that ItemCreator adds to active locator children named "Stand".
/// </summary>
public class ItemStandMapLocator : ReservableMapLocator
{
}
