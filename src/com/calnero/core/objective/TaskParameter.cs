using System;

namespace com.calnero.core.objective
{
    /// <summary>
    /// A named value of a task, such as the task command group it runs or the minutes it waits.
    /// </summary>
    [Serializable]
    public class TaskParameter
    {
        public string Key;
        public string Value;
    }
}
