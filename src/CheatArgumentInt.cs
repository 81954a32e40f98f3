/// <summary>
/// Whole-number argument; null when the text typed for it is not a number.
/// </summary>
public class CheatArgumentInt : CheatArgument
{
    public int? Value;
}
