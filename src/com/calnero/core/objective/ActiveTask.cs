using System;

namespace com.calnero.core.objective
{
    /// <summary>
    /// A task of an active quest with the player's progress on it.
    /// </summary>
    [Serializable]
    public class ActiveTask
    {
        public TaskInfo TaskInfo;
        public TaskState State;

        public int TaskId
        {
            get { return TaskInfo.Id; }
        }

        public ActiveTask(TaskInfo taskInfo, TaskState state)
        {
            TaskInfo = taskInfo;
            State = state;
        }

        public override string ToString()
        {
            return "Task " + TaskId + " (" + State + ")";
        }
    }
}
