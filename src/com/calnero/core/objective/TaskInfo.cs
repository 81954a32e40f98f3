using System;
using System.Collections.Generic;
using com.calnero.managers.exchangeManager;

namespace com.calnero.core.objective
{
    /// <summary>
    /// A task of a quest as the quest data gives it: its id, its type (1 pay stars, 2 pay stars and
    /// wait), its place among the quest's tasks, its price and its parameters.
    /// </summary>
    [Serializable]
    public class TaskInfo
    {
        public int Id;
        public int Type;
        public int Order;
        public ExchangeData Price;
        public List<TaskParameter> TaskParameters = new List<TaskParameter>();

        /// <summary>The value of the parameter of that key, or null when the task has none.</summary>
        public string GetParameter(string key)
        {
            TaskParameter parameter = TaskParameters.Find(p => p.Key == key);
            return parameter != null ? parameter.Value : null;
        }
    }
}
