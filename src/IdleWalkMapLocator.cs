/// <summary>
/// Subclass of ReservableMapLocator that adds no members of its own.
/// </summary>
public class IdleWalkMapLocator : ReservableMapLocator
{
}
