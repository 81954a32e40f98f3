/// <summary>
/// Told by SpinManager when the daily wheel becomes available (true) or is used (false).
/// </summary>
public interface ISpinSubscriber : ISubscriber
{
    void OnSpinStateChange(bool isSpinReady);
}
