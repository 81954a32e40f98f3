/// <summary>
/// One argument of a cheat, shown as a widget in CheatView; Key is the name shown beside it.
/// </summary>
public abstract class CheatArgument
{
    public string Key;
}
