/// <summary>
/// Something that registers itself with a manager's delegates and takes itself off again.
/// </summary>
public interface ISubscriber
{
    void Subscribe();
    void CancelSubscription();
}
