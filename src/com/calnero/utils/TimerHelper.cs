using System.Collections.Generic;
using System.Diagnostics;

namespace com.calnero.utils
{
    public static class TimerHelper
    {
        private static readonly Dictionary<string, Stopwatch> Timers = new Dictionary<string, Stopwatch>();

        /// <summary>Milliseconds since the last call with this key (or since the first use), then restarts.</summary>
        public static long GetElapsedTime(string key)
        {
            Stopwatch timer;
            if (!Timers.TryGetValue(key, out timer))
            {
                timer = Timers[key] = Stopwatch.StartNew();
            }
            long elapsed = timer.ElapsedMilliseconds;
            timer.Restart();
            return elapsed;
        }
    }
}
