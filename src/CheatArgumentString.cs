/// <summary>
/// Text argument.
/// </summary>
public class CheatArgumentString : CheatArgument
{
    public string Value;
}
