/// <summary>
/// Decimal argument; null when the text typed for it is not a number.
/// </summary>
public class CheatArgumentFloat : CheatArgument
{
    public float? Value;
}
