/// <summary>
/// Locator type that ItemCreator adds to active locator children named "PreSit".
/// </summary>
public class ItemPreSitMapLocator : ReservableMapLocator
{
}
