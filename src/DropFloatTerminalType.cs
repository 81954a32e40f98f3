/// <summary>
/// The places on screen that flying rewards leave from or land on.
/// </summary>
public enum DropFloatTerminalType
{
    Star
}
