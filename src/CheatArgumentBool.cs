/// <summary>
/// On/off argument.
/// </summary>
public class CheatArgumentBool : CheatArgument
{
    public bool Value;
}
