/*
 * Priority levels that LogManager writes in brackets before an error.
 */
namespace FluxCore
{
    public enum LogPriority
    {
        Error,
        High,
        Urgent,
        CRITICAL
    }
}
