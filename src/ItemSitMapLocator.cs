/// <summary>
/// Locator type that ItemCreator adds to active locator children named "Sit".
/// </summary>
public class ItemSitMapLocator : ReservableMapLocator
{
}
