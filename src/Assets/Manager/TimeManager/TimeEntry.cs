using System;

namespace Assets.Manager.TimeManager
{
    /// <summary>
    /// A timed entry of TimeManager: the name of its object and its key, when it began and how
    /// long it lasts.
    /// </summary>
    public class TimeEntry
    {
        public string objectName;
        public string key;
        public DateTime beginDate;
        public double durationSeconds;
        public bool isRepeating;

        public DateTime GetEndDate()
        {
            return beginDate.AddSeconds(durationSeconds);
        }
    }
}
