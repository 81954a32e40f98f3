/// <summary>
/// Base of the flux data kept under a key by DataManager and in the remote save.
/// </summary>
public abstract class SerializableData
{
}
