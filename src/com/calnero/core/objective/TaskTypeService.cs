using com.calnero.managers;

namespace com.calnero.core.objective
{
    /// <summary>
    /// Knows what the task types ask of the player: type 1 pays stars, type 2
    /// (PayXStarWaitYMinute) pays stars and then waits.
    /// </summary>
    public class TaskTypeService : BaseManager<TaskTypeService>
    {
        protected override bool IsUseAssetLoader { get { return false; } }

        public bool IsTimed(TaskInfo taskInfo)
        {
            return taskInfo.Type == PayXStarWaitYMinute.TaskType;
        }

        /// <summary>How long a timed task waits once paid, in seconds.</summary>
        public float GetWaitSeconds(TaskInfo taskInfo)
        {
            return PayXStarWaitYMinute.GetWaitMinutes(taskInfo) * 60f;
        }

        public override void AddDelegate(ISubscriber subscriber)
        {
        }

        public override void RemoveDelegate(ISubscriber subscriber)
        {
        }
    }
}
