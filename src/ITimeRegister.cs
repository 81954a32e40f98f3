/// <summary>
/// A component told by TimeManager when a time entry of its object is up.
/// </summary>
public interface ITimeRegister
{
    /// <summary>callTimes: how many periods have passed, for a repeating entry.</summary>
    void onTimeFinish(string subscribeKey, int callTimes = 1);
}
