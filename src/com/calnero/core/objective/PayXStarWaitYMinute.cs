using System.Globalization;

namespace com.calnero.core.objective
{
    /// <summary>
    /// The timed task type (2): pay X stars, then wait Y minutes, the task's Y parameter, before
    /// the task can be claimed.
    /// </summary>
    public static class PayXStarWaitYMinute
    {
        public const int TaskType = 2;

        public static string YParameterName = "Y";

        public static float GetWaitMinutes(TaskInfo taskInfo)
        {
            return float.Parse(taskInfo.GetParameter(YParameterName), CultureInfo.InvariantCulture);
        }
    }
}
