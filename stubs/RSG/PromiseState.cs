// Stand-in for the RSG promise library (RSG.Promise).
namespace RSG
{
    /// <summary>Where a promise is in its life: waiting, or settled one way or the other.</summary>
    public enum PromiseState
    {
        Pending,
        Rejected,
        Resolved
    }
}
